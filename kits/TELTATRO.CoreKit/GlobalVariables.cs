using System;

namespace TELTATRO.CoreKit {
	/// <summary>Program-wide settings and state.</summary>
	public static class GlobalVariables {
		/// <summary>Registry path (in Registry.SharedTorbeTra) of the list of translation memory connections.</summary>
		public const string TranslationMemoryProvidersKey = "TM/Providers";

		/// <summary>Registry path (in Registry.SharedTorbeTra) of the current translation memory connection.</summary>
		public const string TranslationMemoryConnectionKey = "TM/Connection";

		static bool mInTrial = true;

		/// <summary>Whether the program runs as a trial; true until the licence code finds a licence.</summary>
		public static bool InTrial {
			get { return mInTrial; }
			set { mInTrial = value; }
		}

		/// <summary>Hides the debugging menus and titles.</summary>
		public static bool DisableDebugUI { get; set; }

		/// <summary>Whether the program edits DITA content.</summary>
		public static bool IsDitaEditingSupported { get; set; }

		/// <summary>When the running version was released.</summary>
		public static DateTime ApplicationReleaseDate { get; set; }

		/// <summary>The program's title, e.g. "TorbeTra Lingo V8".</summary>
		public static string ProgramTitle { get; set; }

		/// <summary>The program's version, e.g. "V8".</summary>
		public static string ProgramVersion { get; set; }

		/// <summary>The running program's release status.</summary>
		public static ReleaseStatus ReleaseStatus { get; set; }

		/// <summary>Whether SQL Server Compact (which the termbases need) can be loaded.</summary>
		public static bool CheckSqlServerCompactAvailable() {
			return Type.GetType("System.Data.SqlServerCe.SqlCeConnection, System.Data.SqlServerCe", false) != null;
		}
	}
}
