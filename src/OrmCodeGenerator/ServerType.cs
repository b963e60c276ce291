/*
 * Lists five database server kinds, numbered one to five, so zero is unnamed.
 */
namespace OrmCodeGenerator
{
    public enum ServerType
    {
        Access20002003 = 1,
        MSSQL2000 = 2,
        MSSQL2005 = 3,
        Oracle = 4,
        MYSql = 5
    }
}
