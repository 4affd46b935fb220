/*
 * Declares an empty Resources class and LocalizedStrings, whose static getters forward each id and
 * string to StringManager with LocalizedStrings as the type argument.
 */
using System;

using TELTATRO.CoreKit;

namespace TELTATRO.Net3CoreKit {
	public class Resources {}

	internal abstract class LocalizedStrings : StringManager {
		public static String Get(int id, String s) {
			return StringManager.Get(typeof (LocalizedStrings), id, s);
		}

		/// <summary>
		/// Same forwarding as Get(id, s), but also passes a StringList of languages through to
		/// StringManager.
		/// </summary>
		public static String Get(StringList langs, int id, String s) {
			return StringManager.Get(langs, typeof (LocalizedStrings), id, s);
		}

		public static String GetSL(int id, String s) {
			return StringManager.GetSL(typeof (LocalizedStrings), id, s);
		}
	}
}
