/*
 * A List<T> limited to TableDT elements, whose constructors pass straight to the list's empty,
 * copy and capacity constructors.
 */
using System.Collections.Generic;

/// <summary>
/// 字段列表
/// </summary>
/// <typeparam name="T"></typeparam>
public class TableList<T> : List<T> where T : TableDT
{
    public TableList()
        : base()
    {

    }

    public TableList(IEnumerable<T> collection)
        : base(collection)
	{	

    }

    public TableList(int capacity)
        : base(capacity)
	{

    }
}
