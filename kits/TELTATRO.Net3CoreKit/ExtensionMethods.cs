using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;

using TELTATRO.CoreKit;

namespace TELTATRO.Net3CoreKit {
	public static class ExtensionMethods {
		/// <summary>
		/// The backslash-escaped T and Z are literal characters, so the Z is written and required
		/// verbatim; no time-zone conversion happens here.
		/// </summary>
		private const string TMX_FORMAT = "yyyyMMdd\\THHmmss\\Z";

		/// <summary>
		/// Joins together (C).Join(s), as in 'aa|bb|cc' (in this case j = "|").
		/// </summary>
		/// <param name="j">Insert j between each item.</param>
		/// <returns></returns>
		public static string Join(this System.Collections.IEnumerable e, string j) {
			StringBuilder sb = new StringBuilder();
			foreach(var item in e) {
				// The separator goes only between items, e.g. a, b, c with "|" gives "a|b|c". An
				// empty sequence gives an empty string, and a null item throws at ToString.
				if (sb.Length>0) sb.Append(j);
				sb.Append(item.ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Rounds a Date value to the nearest hundredth of a second.
		/// </summary>
		/// <param name="datetime">Date to round.</param>
		/// <returns>The rounded date.</returns>
		public static DateTime ToCompact(this DateTime datetime) {
			// 100000 ticks is 10 ms. For example, 123456789 ticks gives 1234.56789, which rounds
			// to 1235, so 123500000. Math.Round sends midpoints to the even value, and the new
			// DateTime has Unspecified kind.
			var rounded = (long)Math.Round(datetime.Ticks / 100000.0) * 100000;
			return new DateTime(rounded);
		}

		/// <summary>
		/// Convert a Date value to TMX8601 form.
		/// There is a loss of precision (Date is always accurate to the millisecond,
		/// while TMX8601 is always accurate to the second).
		/// The value is formatted as given and marked with a Z suffix.
		/// </summary>
		/// <param name="datetime">Date to convert to TMX8601 form.</param>
		/// <returns>String containing the time in TMX8601 form.</returns>
		public static string ToIso8601Basic(this DateTime datetime) {
			return datetime.ToString(TMX_FORMAT, DateTimeFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Converts a TMX 8601 string into a .NET Date.
		/// </summary>
		/// <param name="iso8601">a date in TMX 8601 format.</param>
		/// <returns>the date as a .NET standard DateTime.</returns>
		public static DateTime? FromTmx8601(this string iso8601) {
			if (String.IsNullOrEmpty(iso8601)) return null;

			try {
				// Any parse failure yields null rather than an exception.
				return DateTime.ParseExact(iso8601, TMX_FORMAT, DateTimeFormatInfo.InvariantInfo);
			} catch(Exception) {
				return null;
			}
		}

		public static string Fmt(this string s, params object[] args) {
			return String.Format(s, args);
		}

		/// <summary>
		/// Trims off slashes at the end of input.
		/// </summary>
		/// <param name="input">String to be trimmed.</param>
		/// <returns>Trimmed input.</returns>
		public static string TrimEndSlashes(this string input) {
			return input.TrimEnd('/', '\\');
		}

		/// <summary>
		/// Converts all multiple-whitespace sequences in a string to a single space
		/// and then trims the result.
		/// </summary>
		/// <param name="s">String to shrink</param>
		/// <returns>Trimmed string</returns>
		[DebuggerStepThrough]
		public static string ShrinkWhitespace(this string s) {
			Regex re = new Regex(@"(\s+)", RegexOptions.Compiled);
			return re.Replace(s, " ").Trim();
		}

		public static bool IsNullOrEmpty(this string s) {
			return String.IsNullOrEmpty(s);
		}

		/// <summary>
		/// Special form of Contains that checks if an enum flag contains other enum flags.
		/// e.g. flag.Contains(SomeFlag.A)
		/// </summary>
		/// <typeparam name="T">Any Enum.</typeparam>
		/// <param name="flagToCheck">Value to Check.</param>
		/// <param name="enumInstance">Value to Check for.</param>
		/// <returns>Whether the Enum Value exists.</returns>
		public static bool Contains<T>(this T flagToCheck, T enumInstance)
			where T : struct, IConvertible {
			if (!typeof (T).IsEnum) {
				return false;
			}
			// True when any bit is shared, not only when all are. A zero enumInstance always gives
			// false.
			return (flagToCheck.ToInt32(null) & enumInstance.ToInt32(null)) != 0;
		}

		public static string[] ToSegments(this IUrl url) {
			var resource = new Url(url.ToNoScheme());
			return resource.ToRelativeSegments(null);
		}
	}
}
