namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Hands out Flare's compiler for a target.
	/// </summary>
	public static class TargetCompilerLoaderClient {
		/// <summary>A compiler that builds target's output.</summary>
		public static TargetCompiler CreateCompiler(CatapultTargetFile target) {
			return new TargetCompiler(target);
		}
	}
}
