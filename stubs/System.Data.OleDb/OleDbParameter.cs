// Stand-in for System.Data.OleDb (Mono has no OleDb: its classes throw "OleDb is not implemented").
// It hands the SQL to SQLite through Mono.Data.Sqlite. Compiled into the main assembly, so this type
// wins over System.Data's of the same name (CS0436).
using System;
using System.Data;
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// A positional parameter. DbType and OleDbType are two views of one type; while neither is
    /// set, the type follows the value, and SQLite binds the value by its own type.
    /// </summary>
    public sealed class OleDbParameter : DbParameter
    {
        private OleDbType? oleDbType;
        private object value;

        public OleDbParameter()
        {
        }

        public OleDbParameter(string name, object value)
        {
            this.ParameterName = name;
            this.Value = value;
        }

        public override string ParameterName { get; set; }

        public override object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public OleDbType OleDbType
        {
            get { return this.oleDbType ?? ToOleDbType(InferDbType(this.value)); }
            set { this.oleDbType = value; }
        }

        public override DbType DbType
        {
            get { return this.oleDbType.HasValue ? ToDbType(this.oleDbType.Value) : InferDbType(this.value); }
            set { this.oleDbType = ToOleDbType(value); }
        }

        /// <summary>
        /// True when DbType or OleDbType has been set, so the value is converted to that type.
        /// </summary>
        internal bool HasType
        {
            get { return this.oleDbType.HasValue; }
        }

        /// <summary>
        /// Kept for the caller; SQLite columns have no fixed width, so it does not cut the value.
        /// </summary>
        public override int Size { get; set; }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        // Set by OleDbCommandBuilder and read by OleDbDataAdapter.Update to take the value from a row.
        public override string SourceColumn { get; set; } = string.Empty;

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public override void ResetDbType()
        {
            this.oleDbType = null;
        }

        private static DbType InferDbType(object value)
        {
            if (value == null || value is DBNull)
            {
                return DbType.Object;
            }

            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Byte: return DbType.Byte;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Decimal: return DbType.Decimal;
                case TypeCode.DateTime: return DbType.DateTime;
                case TypeCode.String: return DbType.String;
            }

            if (value is byte[]) return DbType.Binary;
            if (value is Guid) return DbType.Guid;
            return DbType.Object;
        }

        private static OleDbType ToOleDbType(DbType type)
        {
            switch (type)
            {
                case DbType.AnsiString: return OleDbType.VarChar;
                case DbType.AnsiStringFixedLength: return OleDbType.Char;
                case DbType.String: return OleDbType.VarWChar;
                case DbType.StringFixedLength: return OleDbType.WChar;
                case DbType.Boolean: return OleDbType.Boolean;
                case DbType.Byte: return OleDbType.UnsignedTinyInt;
                case DbType.Int16: return OleDbType.SmallInt;
                case DbType.Int32: return OleDbType.Integer;
                case DbType.Int64: return OleDbType.BigInt;
                case DbType.Single: return OleDbType.Single;
                case DbType.Double: return OleDbType.Double;
                case DbType.Decimal: return OleDbType.Decimal;
                case DbType.Currency: return OleDbType.Currency;
                case DbType.Date: return OleDbType.DBDate;
                case DbType.Time: return OleDbType.DBTime;
                case DbType.DateTime: return OleDbType.DBTimeStamp;
                case DbType.Binary: return OleDbType.VarBinary;
                case DbType.Guid: return OleDbType.Guid;
            }

            return OleDbType.Variant;
        }

        private static DbType ToDbType(OleDbType type)
        {
            switch (type)
            {
                case OleDbType.Char: return DbType.AnsiStringFixedLength;
                case OleDbType.VarChar: case OleDbType.LongVarChar: return DbType.AnsiString;
                case OleDbType.WChar: return DbType.StringFixedLength;
                case OleDbType.VarWChar: case OleDbType.LongVarWChar: case OleDbType.BSTR: return DbType.String;
                case OleDbType.Boolean: return DbType.Boolean;
                case OleDbType.TinyInt: case OleDbType.UnsignedTinyInt: return DbType.Byte;
                case OleDbType.SmallInt: return DbType.Int16;
                case OleDbType.Integer: return DbType.Int32;
                case OleDbType.BigInt: return DbType.Int64;
                case OleDbType.Single: return DbType.Single;
                case OleDbType.Double: return DbType.Double;
                case OleDbType.Decimal: case OleDbType.Numeric: return DbType.Decimal;
                case OleDbType.Currency: return DbType.Currency;
                case OleDbType.DBDate: return DbType.Date;
                case OleDbType.DBTime: return DbType.Time;
                case OleDbType.Date: case OleDbType.DBTimeStamp: return DbType.DateTime;
                case OleDbType.Binary: case OleDbType.VarBinary: case OleDbType.LongVarBinary: return DbType.Binary;
                case OleDbType.Guid: return DbType.Guid;
            }

            return DbType.Object;
        }
    }
}
