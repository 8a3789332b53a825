/*
 * Maps rows of the mcmd_Module table (ModuleId, Name, XSAttributes) to objects and back. The keyed
 * and reader constructors and the List overloads fill each object through Load, while the
 * no-argument constructor starts a new row marked Added. The setters move an Unchanged row to
 * Modified, and Update uses that state to choose between an SQL update, an insert that stores the
 * new key, or nothing. Delete removes the record by key; the static GetReader, GetTable and
 * GetTotalCount helpers reach the same table without building row objects.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
  using System;
  using System.Data;
  using System.Globalization;
  using System.Resources;
  using System.Collections;
  using Mediachase.BusinessFoundation.Data.Sql;
  using Microsoft.Data.SqlClient;

  public class mcmd_ModuleRow
  {
    public  const string ColumnModuleId = "ModuleId";
    public  const string ColumnName = "Name";
    public  const string ColumnXSAttributes = "XSAttributes";
    
    private int? _ModuleId = null;
    private System.String _Name = null;
    private System.String _XSAttributes = null;
    /// <summary>
    /// Tracks whether Update must insert, update or skip the row; Load resets it to Unchanged and
    /// the Name and XSAttributes setters raise it to Modified.
    /// </summary>
    private DataRowState _state = DataRowState.Unchanged;
    
    public mcmd_ModuleRow()
    {
      // Added makes the first Update call insert; the key stays null until then.
      _state = DataRowState.Added;
			_XSAttributes = null;
    }
    
    public mcmd_ModuleRow(int primaryKeyId)
    {
      using (IDataReader reader = DataHelper.Select("mcmd_Module", ColumnModuleId, SqlDbType.Int, primaryKeyId))
      {
        // Only the first record is loaded; an empty result throws ArgumentException naming the
        // table, column and key.
        if (reader.Read()) Load(reader);
        else throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "mcmd_Module", ColumnModuleId, primaryKeyId), "primaryKeyId");
      }
    }
    
    /// <summary>
    /// The caller owns the reader and must already have advanced it to a record, because no Read
    /// call happens here.
    /// </summary>
    public mcmd_ModuleRow(IDataReader reader)
    {
      Load(reader);
    }
    
    protected void Load(IDataReader reader)
    {
      _state = DataRowState.Unchanged;
      _ModuleId = (System.Int32) SqlHelper.DBNull2Null(reader[ColumnModuleId]);
      _Name = (System.String) SqlHelper.DBNull2Null(reader[ColumnName]);
      _XSAttributes = (System.String) SqlHelper.DBNull2Null(reader[ColumnXSAttributes]);
      
      // Runs after the base columns are set, so derived classes can read further columns from the
      // same record.
      OnLoad(reader);
    }
    
    protected virtual void OnLoad(IDataReader reader)
    {
    }
    
    public virtual int? PrimaryKeyId
    {
      get { return _ModuleId; }
      // Setting the key leaves _state as it is, so a changed key alone does not make Update write
      // anything.
      set { _ModuleId = value; }
    }
    
    public virtual  int ModuleId
    {
      // Throws InvalidOperationException while the key is null, as on a new row before Update has
      // inserted it.
      get { return _ModuleId.Value; }
    }
    
    public virtual  System.String Name
    {
      get { return _Name; }
      set 
      { 
        _Name = value;
        // An Added row stays Added, so Update still inserts it instead of updating.
        if (_state == DataRowState.Unchanged) _state = DataRowState.Modified; 
      }
    }
    
    public virtual  System.String XSAttributes
    {
      get { return _XSAttributes; }
      set 
      { 
        _XSAttributes = value;
        if (_state == DataRowState.Unchanged) _state = DataRowState.Modified; 
      }
    }
    public static mcmd_ModuleRow[] List()
    {
      ArrayList list = new ArrayList();
      using (IDataReader reader = GetReader())
        while (reader.Read()) list.Add(new mcmd_ModuleRow(reader));
      return (mcmd_ModuleRow[])list.ToArray(typeof(mcmd_ModuleRow));
    }

    public static mcmd_ModuleRow[] List(params SortingElement[] sorting)
    {
      ArrayList list = new ArrayList();
      using (IDataReader reader = DataHelper.List("mcmd_Module", sorting))
        while (reader.Read()) list.Add(new mcmd_ModuleRow(reader));
      return (mcmd_ModuleRow[])list.ToArray(typeof(mcmd_ModuleRow));
    }

    public static mcmd_ModuleRow[] List(params FilterElement[] filters)
    {
      ArrayList list = new ArrayList();
      using (IDataReader reader = GetReader(filters))
        while (reader.Read()) list.Add(new mcmd_ModuleRow(reader));
      return (mcmd_ModuleRow[])list.ToArray(typeof(mcmd_ModuleRow));
    }

    public static mcmd_ModuleRow[] List(FilterElementCollection filters, SortingElementCollection sorting)
    {
      ArrayList list = new ArrayList();
      using (IDataReader reader = GetReader(filters, sorting))
        while (reader.Read()) list.Add(new mcmd_ModuleRow(reader));
      return (mcmd_ModuleRow[])list.ToArray(typeof(mcmd_ModuleRow));
    }
    /// <summary>
    /// Paging happens on the client: the reader returns all matching rows, the first start rows are
    /// skipped and the next count rows are kept; for start 2 and count 3 the third to fifth rows
    /// are returned, fewer if the reader runs out.
    /// </summary>
    public static mcmd_ModuleRow[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
    {
      ArrayList list = new ArrayList();
      using (IDataReader reader = GetReader(filters, sorting))
        while (reader.Read() && count > 0)
        {
          if (start == 0)
          {
            list.Add(new mcmd_ModuleRow(reader));
            count--;
          }
          else
          {
            start--;
          }
        }
      return (mcmd_ModuleRow[])list.ToArray(typeof(mcmd_ModuleRow));
    }

    public static mcmd_ModuleRow[] List(SortingElementCollection sorting, int start, int count)
    {
      ArrayList list = new ArrayList();
      // Same paging as the filtered overload, over the whole table in the given sort order.
      using (IDataReader reader = DataHelper.List("mcmd_Module", sorting.ToArray()))
        while (reader.Read() && count > 0)
        {
          if (start == 0)
          {
            list.Add(new mcmd_ModuleRow(reader));
            count--;
          }
          else
          {
            start--;
          }
        }
      return (mcmd_ModuleRow[])list.ToArray(typeof(mcmd_ModuleRow));
    }
    public static int GetTotalCount(params FilterElement[] filters)
    {
      // Counts matching records in the database without loading them.
      return DataHelper.GetTotalCount("mcmd_Module", filters);
    }

    public static IDataReader GetReader()
    {
      return DataHelper.List("mcmd_Module");
    }
    
    public static IDataReader GetReader(params FilterElement[] filters)
    {
      return DataHelper.List("mcmd_Module", filters);
    }

    public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting)
    {
      return DataHelper.List("mcmd_Module", filters, sorting);
    }
    
    public static DataTable GetTable()
    {
      return DataHelper.GetDataTable("mcmd_Module");
    }
    
    public static DataTable GetTable(params FilterElement[] filters)
    {
      return DataHelper.GetDataTable("mcmd_Module", filters);
    }

    public virtual void Update()
    {
      // Unchanged and Deleted rows are skipped. Name is sent as NVarChar with size 50. After an
      // update the state stays Modified, so each later call writes the row again.
      if (_state == DataRowState.Modified)
      {
        DataHelper.Update("mcmd_Module", new SqlParameter[] {
          SqlHelper.SqlParameter("@ModuleId", SqlDbType.Int, _ModuleId),
          SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50, _Name),
          SqlHelper.SqlParameter("@XSAttributes", SqlDbType.NText, _XSAttributes)
        });
      }
      else if (_state == DataRowState.Added)
      {
        // The value returned by Insert is cast to int and becomes the row's key.
        int result = (int) DataHelper.Insert("mcmd_Module", ColumnModuleId, new SqlParameter[] {
          SqlHelper.SqlParameter("@ModuleId", SqlDbType.Int, _ModuleId),
          SqlHelper.SqlParameter("@Name", SqlDbType.NVarChar, 50, _Name),
          SqlHelper.SqlParameter("@XSAttributes", SqlDbType.NText, _XSAttributes)
        });
        // The state is reset after the insert, so another Update call does not insert again.
        _ModuleId = result;
        _state = DataRowState.Unchanged;
      }
    }

    public virtual void Delete()
    {
      // The state is set before the delete runs, and ModuleId throws if the row has no key yet.
      _state = DataRowState.Deleted;
      Delete(ModuleId);
    }

    public static void Delete(int primaryKeyId)
    {
      // Deletes by key without loading the row first.
      DataHelper.Delete("mcmd_Module", ColumnModuleId, SqlDbType.Int, primaryKeyId);
    }
  }
}
