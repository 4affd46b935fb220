using TELTATRO.CoreKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// A project made from Mimic movies.
	/// </summary>
	public class MimicLingoProject : LingoProject {
		/// <summary>Mimic movies.</summary>
		public static new string TranslationCandidateExtensions { get { return "mcmovie"; } }
		/// <summary><see cref="TranslationCandidateExtensions"/> as file name patterns.</summary>
		public static new string TranslationCandidatePatterns { get { return Url.ExtensionListToPatternList(TranslationCandidateExtensions); } }
	}
}
