using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>The outcome of uploading one segment.</summary>
	public interface IUploadInfo {
		/// <summary>What became of the segment.</summary>
		UploadStatus Status { get; }

		/// <summary>The memory's translation that was replaced, kept or matched; null for a new unit.</summary>
		ITokenizedString TranslationMemorySegment { get; }
	}
}
