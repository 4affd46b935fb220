using System;
using System.Globalization;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// Reads loosely typed values (boxed numbers, text, settings) as a given type, with a default when they can't be read.
	/// </summary>
	public static class Value {
		/// <summary>value as an integer, or defaultValue.</summary>
		public static int GetIntValue(object value, int defaultValue) {
			return Get(value, defaultValue);
		}

		/// <summary>value as a decimal, or defaultValue.</summary>
		public static decimal GetDecimalValue(object value, decimal defaultValue) {
			return Get(value, defaultValue);
		}

		/// <summary>value as a boolean ("True"/"False" or a bool), or defaultValue.</summary>
		public static bool GetBooleanValue(object value, bool defaultValue = false) {
			return Get(value, defaultValue);
		}

		/// <summary>value as text: its invariant string form, or empty for null.</summary>
		public static string GetStringValue(object value) {
			return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		static T Get<T>(object value, T defaultValue) {
			if (value is T)
				return (T)value;
			if (value == null)
				return defaultValue;
			try {
				return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			} catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) {
				return defaultValue;
			}
		}
	}
}
