/*
 * Lists three database driver kinds, numbered from one, which leaves zero unnamed.
 */
namespace OrmCodeGenerator
{
    public enum DriverType
    {
        ODBC = 1,
        OLEDB = 2,
        SQLNativeClient = 3
    }
}
