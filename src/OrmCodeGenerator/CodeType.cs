/*
 * Lists three output languages, numbered from one so the default zero names none.
 */
namespace OrmCodeGenerator
{
    public enum CodeType
    {
        CSharp = 1,
        VBDotNET = 2,
        Java = 3
    }
}
