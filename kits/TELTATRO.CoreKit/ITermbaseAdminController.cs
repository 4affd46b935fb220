using System.Collections.Generic;

namespace TELTATRO.CoreKit {
	/// <summary>Keeps the list of termbases and which of them are used.</summary>
	public interface ITermbaseAdminController {
		/// <summary>The source language of lookups.</summary>
		string LeftLanguage { get; set; }

		/// <summary>The target language of lookups.</summary>
		string RightLanguage { get; set; }

		/// <summary>All known termbases.</summary>
		IEnumerable<ITermbase> Termbases { get; }

		/// <summary>The termbase that new terms go to.</summary>
		ITermbase WritableTermbase { get; set; }

		/// <summary>The number of termbases.</summary>
		int Count { get; }

		/// <summary>The termbases that lookups use.</summary>
		IEnumerable<ITermbase> ReferenceTermbases { get; set; }

		/// <summary>The entries of the active termbases for the terms found in str.</summary>
		IEnumerable<KeyValuePair<string, ITermbaseEntry>> SearchInTermbases(string str);

		/// <summary>Creates an empty termbase of that name.</summary>
		ITermbase AddTermbaseWithName(string name);

		/// <summary>Forgets a termbase and recycles its file.</summary>
		void RemoveTermbase(ITermbase termbase);

		/// <summary>Renames a termbase's file; returns the renamed termbase.</summary>
		ITermbase RenameTermbase(ITermbase termbase, string newname);
	}
}
