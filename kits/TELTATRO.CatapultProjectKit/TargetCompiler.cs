using System;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Builds a Flare target's output (in its <see cref="CatapultTargetFile.OutputFolder"/>) through Flare's compiler.
	/// </summary>
	public class TargetCompiler : IDisposable {
		private readonly CatapultTargetFile mTarget;

		/// <summary>A compiler of target.</summary>
		public TargetCompiler(CatapultTargetFile target) {
			mTarget = target;
		}

		/// <summary>Where the compiler logs.</summary>
		public ExecContext ExecContext { get; set; }

		/// <summary>Why the last compile failed.</summary>
		public string LastExceptionString { get; private set; }

		/// <summary>Builds the target; false (with <see cref="LastExceptionString"/>) when it failed or was stopped.</summary>
		public bool TryCompile() {
			try {
				CatapultCompiler.TargetBuilder.Build(mTarget.SourceUrl.ToFileSystemPath(), mTarget.OutputFolder.ToFileSystemPath(),
					line => { ExecContext.ThrowOnAborted(); ExecContext.LogStandard("{0}", line); });
				return true;
			} catch (Exception e) {
				LastExceptionString = e.Message;
				return false;
			}
		}

		/// <summary>Frees the compiler.</summary>
		public void Dispose() {
		}
	}
}
