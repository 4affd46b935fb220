using System.Linq;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// How far the translation of a project file has come; kept in the project by its <see cref="Code"/>.
	/// There is one instance of each status.
	/// </summary>
	public class FileTranslationStatus {
		#region Statuses

		/// <summary>Not started (the default).</summary>
		public static readonly FileTranslationStatus Untranslated = new FileTranslationStatus("untranslated", "Untranslated");
		/// <summary>Being translated.</summary>
		public static readonly FileTranslationStatus InProgress = new FileTranslationStatus("in-progress", "In Progress");
		/// <summary>Translated.</summary>
		public static readonly FileTranslationStatus Completed = new FileTranslationStatus("completed", "Completed");
		/// <summary>In a bundle sent to a translator.</summary>
		public static readonly FileTranslationStatus SentForTranslation = new FileTranslationStatus("bundled", "Sent for Translation");

		private static readonly FileTranslationStatus[] smAll = {
			Untranslated, InProgress, Completed,
			new FileTranslationStatus("reviewed", "Reviewed"),
			new FileTranslationStatus("approved", "Approved"),
			SentForTranslation
		};

		/// <summary>The status with code; any other code ("$default$", null) is <see cref="Untranslated"/>.</summary>
		public static FileTranslationStatus StatusWithCode(string code) {
			return smAll.FirstOrDefault(s => s.Code == code) ?? Untranslated;
		}

		#endregion

		private FileTranslationStatus(string code, string display) {
			Code = code;
			Display = display;
		}

		/// <summary>The code kept in the project ("untranslated", "in-progress", "completed", "reviewed", "approved", "bundled").</summary>
		public string Code { get; private set; }

		/// <summary>The name shown to the user.</summary>
		public string Display { get; private set; }

		/// <summary>The name shown to the user.</summary>
		public override string ToString() {
			return Display;
		}
	}
}
