using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>The outcome of uploading one segment.</summary>
	public class UploadInfo : IUploadInfo {
		/// <summary>An outcome with the memory's translation involved (or null).</summary>
		public UploadInfo(UploadStatus status, ITokenizedString translationMemorySegment) {
			Status = status;
			TranslationMemorySegment = translationMemorySegment;
		}

		/// <inheritdoc/>
		public UploadStatus Status { get; }

		/// <inheritdoc/>
		public ITokenizedString TranslationMemorySegment { get; }
	}
}
