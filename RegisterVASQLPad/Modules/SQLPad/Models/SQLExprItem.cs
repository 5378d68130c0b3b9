/*
 * Represents a SQL query text together with the file it belongs to, in a bindable form. Each
 * setter raises PropertyChanged for its own property.
 */
using System.ComponentModel;
using System.IO;

namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    public class SqlExprItem : INotifyPropertyChanged
    {
        private string fname;
        private string sqlexpr;
        private bool modif;
        public string FileName
        {
            get
            {
                return fname;
            }
            set
            {
                fname = value;
                FirepropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Any assignment marks the item modified, even one with identical text. Code that loads
        /// text from disk must set Modified back to false afterward.
        /// </summary>
        public string Expression
        {
            get
            {
                return sqlexpr;
            }
            set
            {
                sqlexpr = value;
                FirepropertyChanged("Expression");
                Modified = true;
            }
        }

        public bool Modified
        {
            get => modif;
            set
            {
                modif = value;
                FirepropertyChanged("Modified");
            }
        }

        /// <summary>
        /// This is the file name without folder or extension. For example, "C:\q\sales.sql" gives
        /// "sales". A null FileName gives null.
        /// </summary>
        public string Title
        {
            get
            {
                return Path.GetFileNameWithoutExtension(FileName);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void FirepropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
