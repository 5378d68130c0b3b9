/*
 * Holds one mapping entry that ties an Excel column, sheet or fixed value to up to four optional
 * numeric levels, M1 to M4, along with a title, a selection flag, a row number and an error text.
 * Each property setter except Error raises PropertyChanged through FirePropertyChanged, so a bound
 * view can refresh. Whole lists of entries are written to and read back from XML files by the two
 * static methods. Equality, hashing, ordering and Key depend only on M1 to M4, and Validate
 * reports which required values are missing before an entry is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.IO;

namespace RegisterVACommon.DataTypes
{
    public class MappingSettingItem : INotifyPropertyChanged, IComparer<MappingSettingItem>
    {
        #region Private members

        /// <summary>
        /// Backing fields for the notifying properties below; a null level or column means it has
        /// not been chosen.
        /// </summary>
        private Guid guid;
        private int? excelColumn;
        private int? m1;
        private int? m2;
        private int? m3;
        private int? m4;

        private string title;
        private string excelSheet;
        private string excelFixedvalue;

        private bool selected;
        private int? rowNumber;

        #endregion Private members

        #region Properties

        
        /// <summary>
        /// Like the other notifying setters, this one raises PropertyChanged on every assignment,
        /// even when the value does not change.
        /// </summary>
        public Guid Guid
        {
            get { return guid; }
            set 
            {
                guid = value;
                FirePropertyChanged("Guid");
            }
        }

        public int? ExcelColumn
        {
            get { return excelColumn; }
            set 
            {
                excelColumn = value;
                FirePropertyChanged("ExcelColumn");
            }
        }

        public int? M1
        {
            get { return m1; }
            set 
            {
                m1 = value;
                FirePropertyChanged("M1");
            }
        }

        public int? M2
        {
            get { return m2; }
            set 
            {
                m2 = value;
                FirePropertyChanged("M2");
            }
        }

        public int? M3
        {
            get { return m3; }
            set 
            {
                m3 = value;
                FirePropertyChanged("M3");
            }
        }

        public int? M4
        {
            get { return m4; }
            set 
            {
                m4 = value;
                FirePropertyChanged("M4");
            }
        }

        public string Title
        {
            get { return title; }
            set 
            {
                title = value;
                FirePropertyChanged("Title");
            }
        }

        public string ExcelSheet
        {
            get { return excelSheet; }
            set 
            {
                excelSheet = value;
                FirePropertyChanged("ExcelSheet");
            }
        }

        public string ExcelFixedValue
        {
            get { return excelFixedvalue; }
            set
            {
                excelFixedvalue = value;
                FirePropertyChanged("ExcelFixedValue");
            }
        }

        /// <summary>
        /// Plain auto-property that raises no change notification, unlike the properties around it.
        /// </summary>
        public string Error { get; set; }
        
        public bool Selected
        {
            get { return selected; }
            set 
            {
                selected = value;
                FirePropertyChanged("Selected");
            }
        }

        public int? RowNumber
        {
            get { return rowNumber; }
            set 
            { 
                rowNumber = value;
                FirePropertyChanged("RowNumber");
            }
        }

        #endregion Properties

        /// <summary>
        /// Constructor
        /// </summary>
        public MappingSettingItem()
        {
            // create guid
            this.Guid = Guid.NewGuid();
        }

        /// <summary>
        /// INotifyPropertyChanged-implementation 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// XML serialization
        /// </summary>
        public static void SerializeToXML(List<MappingSettingItem> items, string filename)
        {
            // XmlSerializer writes only public read/write members, so Error is saved but the
            // get-only Key and the event are not.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<MappingSettingItem>));
            
            // StreamWriter replaces any existing file with this name rather than appending to it.
            using (TextWriter textWriter = new StreamWriter(filename))
            {
                xmlSerializer.Serialize(textWriter, items);
            }
        }

        /// <summary>
        /// XML deserialization.
        /// </summary>
        public static List<MappingSettingItem> DeserializeFromXML(string filename)
        {
            // During deserialization the parameterless constructor runs first and creates a new
            // Guid. A Guid element in the file then overwrites it.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<MappingSettingItem>));

            using (TextReader textReader = new StreamReader(filename))
            {
                return (List<MappingSettingItem>)xmlSerializer.Deserialize(textReader);
            }
        }

        /// <summary>
        /// Fire on property changed
        /// </summary>
        public void FirePropertyChanged(string prop)
        {
            // The null check covers the case where nothing has subscribed, which includes the Guid
            // assignment made in the constructor.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        public override string ToString()
        {
            // Unset nullable values are formatted as empty text.
            return string.Format("Guid: {0}, Excel: {1}, M1 {2}, M2 {3}, M3 {4}, M4{5}", Guid, ExcelColumn, M1, M2, M3, M4);
        }

        /// <summary>
        /// Check that M1 and excelcolumns are set.
        /// </summary>
        public string Validate()
        {
            // Collects every failed check, so the caller receives all problems at once rather than
            // only the first.
            List<string> reasons = new List<string>();
            
            if (!excelColumn.HasValue)
            {
                reasons.Add("Excel-kolumnen måste ha ett värde");
            }

            // M1 is required and must not be negative. M2 is optional and is only rejected when it
            // is set to a negative value.
            if (!m1.HasValue || (m1.HasValue && m1.Value<0))
            {
                reasons.Add("Du måste välja ett register");
            }

            if (m2.HasValue && m2.Value<0)
            {
                reasons.Add("Du måste välja ett underregister");
            }

            // Returns null when the entry is valid. For example, a missing Excel column together
            // with M1 = -1 yields both messages joined by ", ".
            if (reasons.Count > 0)
                return string.Join(", ", reasons);
            else
                return null;
        }

        /// <summary>
        /// Create a key based on *numeric* values.
        /// </summary>
        public string Key
        {
            get
            {
                // Unset levels are skipped rather than given a placeholder, so M1=3, M3=7 and
                // M1=3, M2=7 both produce "3_7".
                List<int> list=new List<int>();
                
                if (M1.HasValue)
                    list.Add(M1.Value);

                if (M2.HasValue)
                    list.Add(M2.Value);

                if (M3.HasValue)
                    list.Add(M3.Value);

                if (M4.HasValue)
                    list.Add(M4.Value);
                
                return string.Join("_", list);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            MappingSettingItem item = obj as MappingSettingItem;
            if ((System.Object)item == null)
            {
                return false;
            }

            // Compares only the four levels. Guid, Excel column, sheet and title do not affect
            // equality.
            return (item.m1==m1) && (item.m2==m2) && (item.m3==m3) && (item.m4==m4);
        }

        /// <summary>
        /// Returns 0 when Equals holds; otherwise orders by M1 to M4, an unset level before a set one.
        /// </summary>
        public int Compare(MappingSettingItem x, MappingSettingItem y)
        {
            // Equal items short-circuit to 0, which matches the result the level-by-level
            // comparison below would also give.
            if (x.Equals(y))
            {
                return 0;
            }

            // Nullable.Compare treats null as smaller than any value. Each later level is
            // consulted only while all earlier levels tie.
            int result = Nullable.Compare(x.m1, y.m1);
            if (result == 0) result = Nullable.Compare(x.m2, y.m2);
            if (result == 0) result = Nullable.Compare(x.m3, y.m3);
            if (result == 0) result = Nullable.Compare(x.m4, y.m4);
            return result;
        }

        public override int GetHashCode()
        {
            // XOR of the set levels keeps the hash consistent with Equals, because equal items
            // have the same M1 to M4. Example: M1=5 and M2=3 give 5^3 = 6.
            int hash = 0;
            if (m1.HasValue)
                hash ^= m1.Value;
            
            if (m2.HasValue)
                hash ^= m2.Value;

            if (m3.HasValue)
                hash ^= m3.Value;

            if (m4.HasValue)
                hash ^= m4.Value;

            return hash;
        }
    }
}
