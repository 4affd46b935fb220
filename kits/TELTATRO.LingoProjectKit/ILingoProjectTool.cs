namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// A view that works on the open project (the file list).
	/// </summary>
	public interface ILingoProjectTool {
		/// <summary>Shows project (null shows none).</summary>
		void Open(LingoProject project);
	}
}
