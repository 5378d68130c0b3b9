// Stand-in for System.Data.OleDb (Mono has no OleDb: its classes throw "OleDb is not implemented").
// It hands the SQL to SQLite through Mono.Data.Sqlite. Compiled into the main assembly, so this type
// wins over System.Data's of the same name (CS0436).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// The parameters of an OleDbCommand, bound in this order to the "?" in its text.
    /// </summary>
    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        internal OleDbParameterCollection()
        {
        }

        public override int Count
        {
            get { return this.items.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)this.items).SyncRoot; }
        }

        public OleDbParameter Add(OleDbParameter value)
        {
            // Check turns null into an InvalidCastException here, where the OleDb class throws
            // ArgumentNullException; nor does this stub refuse a parameter that is already in this
            // or another collection.
            this.items.Add(Check(value));
            return value;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return this.Add(new OleDbParameter(parameterName, value));
        }

        public void AddRange(OleDbParameter[] values)
        {
            foreach (OleDbParameter value in values)
            {
                this.Add(value);
            }
        }

        public override int Add(object value)
        {
            this.items.Add(Check(value));
            return this.items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                this.Add(value);
            }
        }

        public override void Clear()
        {
            this.items.Clear();
        }

        public override bool Contains(object value)
        {
            return this.items.Contains(value as OleDbParameter);
        }

        public override bool Contains(string value)
        {
            return this.IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)this.items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return this.items.IndexOf(value as OleDbParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return this.items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            this.items.Insert(index, Check(value));
        }

        public override void Remove(object value)
        {
            // This stub quietly ignores a parameter that is not in the list, where the OleDb class
            // throws ArgumentException.
            this.items.Remove(value as OleDbParameter);
        }

        public override void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            this.items.RemoveAt(this.IndexOfExisting(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return this.items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return this.items[this.IndexOfExisting(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            this.items[index] = Check(value);
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            this.items[this.IndexOfExisting(parameterName)] = Check(value);
        }

        private int IndexOfExisting(string parameterName)
        {
            int index = this.IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("No OleDbParameter named " + parameterName + ".");
            }

            return index;
        }

        private static OleDbParameter Check(object value)
        {
            var parameter = value as OleDbParameter;
            if (parameter == null)
            {
                throw new InvalidCastException("Only OleDbParameter objects can be added.");
            }

            return parameter;
        }
    }
}
