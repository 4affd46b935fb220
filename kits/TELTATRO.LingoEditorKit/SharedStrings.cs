namespace TELTATRO.LingoEditorKit
{
	/// <summary>
	/// Texts shared by the editor's controls.
	/// </summary>
	public static class SharedStrings
	{
		/// <summary>The inline style list entry standing for plain text (no inline style).</summary>
		public const string DefaultText = "(text)";
	}
}
