/*
 * Lists two login modes, numbered from one so zero matches neither.
 */
namespace OrmCodeGenerator
{
    public enum LoginType
    {
        WindowsAuthentication = 1,
        SQLServerAuthentication = 2
    }
}
