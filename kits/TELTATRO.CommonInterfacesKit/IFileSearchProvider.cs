using TELTATRO.CoreKit;

namespace TELTATRO.CommonInterfacesKit {
	/// <summary>
	/// Tells where "find in files" searches: the folder and the files of the open project.
	/// </summary>
	public interface IFileSearchProvider {
		/// <summary>The folder searched, or null when there is none.</summary>
		IUrl GetSearchRoot();

		/// <summary>The files searched: those matching patterns below baseFolder (the search root when null).</summary>
		UrlList CollectSearchFiles(string patterns = null, IUrl baseFolder = null, FileTreeOperation fileOp = FileTreeOperation.Collect);
	}
}
