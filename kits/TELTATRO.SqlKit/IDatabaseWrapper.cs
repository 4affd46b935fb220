using System;
using System.Xml;

namespace TELTATRO.CoreKit {
	/// <summary>A database opened by an editor: connected once, searched with a wildcard filter.</summary>
	public interface IDatabaseWrapper : IDisposable {
		/// <summary>What the database reports to.</summary>
		ExecContext ExecContext { get; set; }

		/// <summary>Whether searches count every match (see <see cref="LastFullCount"/>), not only the ones returned.</summary>
		bool ComputeFullCount { get; set; }

		/// <summary>The number of matches of the last search.</summary>
		int LastFullCount { get; }

		/// <summary>Opens the database; does nothing when it is open.</summary>
		void Connect();

		/// <summary>The entries whose text matches the wildcard filter (* and ?), as an XML document.</summary>
		XmlDocument Search(string filter);
	}
}
