/*
 * Maps a table number and a field number to an optional field name, and notifies listeners through
 * PropertyChanged each time a property setter runs.
 */
using System.ComponentModel;

namespace RegisterVACommon.DataTypes
{
  public class TableFieldMap : INotifyPropertyChanged
  {
    private int table;
    private int field;
    private string fieldname;

    /// <summary>
    /// Table and Field start at -1 rather than 0, and fieldname stays null.
    /// </summary>
    public TableFieldMap()
    {
      table = -1;
      field = -1;
    }

    /// <summary>
    /// This constructor assigns the fields directly, so it raises no PropertyChanged, and FieldName
    /// stays null.
    /// </summary>
    public TableFieldMap(int table, int field)
    {
      this.table = table;
      this.field = field;
    }

    public int Table
    {
      get
      {
        return table;
      }

      set
      {
        // The event fires on every set, even when the value does not change.
        table = value;
        FirePropertyChanged("Table");
      }
    }

    public int Field
    {
      get
      {
        return field;
      }

      set
      {
        field = value;
        FirePropertyChanged("Field");
      }
    }

    public string FieldName
    {
      get
      {
        return fieldname;
      }

      set
      {
        fieldname = value;
        FirePropertyChanged("FieldName");
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void FirePropertyChanged(string propertyName)
    {
      // Without subscribers PropertyChanged is null, and the check keeps the call from throwing
      // NullReferenceException.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
