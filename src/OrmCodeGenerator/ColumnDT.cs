/*
 * The column counterpart of TableDT: the type that ColumnList<T> holds.
 */
namespace OrmCodeGenerator
{
    public class ColumnDT
    {
    }
}
