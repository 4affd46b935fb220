using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Applies the translation memories to one file of a project.
	/// </summary>
	public class FileSuggestionController : ProjectSuggestionController {
		/// <summary>An applier of tm to file of project.</summary>
		public FileSuggestionController(LingoProject project, ITranslationMemoryController tm, bool onlyExactMatches, IUrl file)
			: base(project, tm, onlyExactMatches) {
			GatheredFiles = new[] { file };
		}
	}
}
