namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// A project made from DITA maps and topics.
	/// </summary>
	public class DitaLingoProject : LingoProject {
		/// <summary>DITA maps and topics.</summary>
		public static new string TranslationCandidateExtensions { get { return "ditamap;dita"; } }
	}
}
