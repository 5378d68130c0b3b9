/*
 * Holds an extended field with its raw value and offers typed readers that return a default when
 * the value is null and otherwise use System.Convert, which throws when the value cannot be
 * converted.
 */
using BELNOLIO.Adk;
using System;

namespace RegisterVAExcelPad.Models.Visma
{
	public class ExtendedFieldValue
	{
		public ExtendedField Field { get; set; }
		public object Value { get; set; }

		public bool ValueAsBool
		{
			get
			{
				if (Value == null)
				{
					return false;
				}
				return Convert.ToBoolean(Value);
			}
		}


		public int ValueAsInt
		{
			get
			{
				if (Value == null)
				{
					return 0;
				}
				return Convert.ToInt32(Value);
			}
		}

		public DateTime ValueAsDateTime
		{
			get
			{
				if (Value == null)
				{
					// DateTime.MinValue stands for a null value, so callers cannot tell it apart
					// from a stored minimum date.
					return DateTime.MinValue;
				}
				return Convert.ToDateTime(Value);
			}
		}

		public double ValueAsDouble
		{
			get
			{
				if (Value == null)
				{
					return 0;
				}
				return Convert.ToDouble(Value);
			}
		}
		public string ValueAsString
		{
			get
			{
				if (Value == null)
				{
					return string.Empty;
				}
				return Convert.ToString(Value);
			}
		}
	}
}
