namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// A project made from FrameMaker documents.
	/// </summary>
	public class FrameLingoProject : LingoProject {
		/// <summary>FrameMaker documents, books and MIF files.</summary>
		public static new string TranslationCandidateExtensions { get { return "fm;book;mif"; } }
	}
}
