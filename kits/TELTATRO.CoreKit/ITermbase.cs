using System;
using System.Collections.Generic;

namespace TELTATRO.CoreKit {
	/// <summary>A termbase file.</summary>
	public interface ITermbase : IDisposable {
		/// <summary>The termbase's name (its file name without extension).</summary>
		string Name { get; }

		/// <summary>The termbase file.</summary>
		IUrl SourceUrl { get; }

		/// <summary>Whether lookups use the termbase.</summary>
		bool IsActive { get; set; }

		/// <summary>Whether new terms go to the termbase.</summary>
		bool IsWritable { get; set; }

		/// <summary>Where the file lives: "Local" or "TeamServer".</summary>
		string Location { get; }

		/// <summary>Whether there are unsaved changes.</summary>
		bool HasChanges { get; }

		/// <summary>Saves the changes; false when there were none.</summary>
		bool Save();

		/// <summary>The termbase's concepts.</summary>
		System.Collections.IEnumerable Concepts { get; }

		/// <summary>Adds a term pair as a new concept, unless a concept holds both.</summary>
		UploadStatus Add(ITermbaseTerm source, ITermbaseTerm target);

		/// <summary>The entries of the terms in sourceLanguage that occur in query, each with the term found.</summary>
		IEnumerable<KeyValuePair<string, ITermbaseEntry>> Lookup(string sourceLanguage, string targetLanguage, string query);
	}
}
