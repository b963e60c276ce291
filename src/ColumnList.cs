/*
 * A List<T> whose elements must be ColumnDT types, adding only pass-through constructors to
 * List<T>.
 */
using System.Collections.Generic;
using OrmCodeGenerator;

public class ColumnList<T> : List<T>
    where T : ColumnDT
{
    public ColumnList() : base() { }
    public ColumnList(IEnumerable<T> collection) : base(collection) { }
    public ColumnList(int capacity) : base(capacity) { }
}
