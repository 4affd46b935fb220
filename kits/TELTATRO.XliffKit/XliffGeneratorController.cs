using System.Collections.Generic;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.XmlKit;

namespace TELTATRO.XliffKit {
	/// <summary>
	/// Makes the internal XLIFF files (see <see cref="XliffFile.GetXliff(IUrl, string, string)"/>) of the files to translate
	/// in a folder: the files of the translation candidate types (XML, DITA, XLIFF, Contributor, Wordfast and Mimic), text, Word,
	/// PowerPoint and MIF documents (a MIF book has none: its chapters do), and the property files the filters name.
	/// </summary>
	public class XliffGeneratorController : Controller {
		readonly IUrl mFolder;
		readonly string mSourceLanguage;
		readonly string mTargetLanguage;
		readonly string mFilters;

		/// <summary>A generator for the files in folder, segmented for sourceLanguage; filters are more name patterns (";"-separated).</summary>
		public XliffGeneratorController(IUrl folder, string sourceLanguage, string targetLanguage, string filters) {
			mFolder = folder;
			mSourceLanguage = sourceLanguage;
			mTargetLanguage = targetLanguage;
			mFilters = filters;
		}

		/// <summary>Each file given an XLIFF (a property file's owner when it exists), with its number of units.</summary>
		public IDictionary<IUrl, int> XliffsWithCounts { get; } = new Dictionary<IUrl, int>();

		/// <summary>Files in the folder that are not to be translated.</summary>
		public UrlList SkippedFiles { get; } = new UrlList();

		/// <summary>The extensions of the files to translate.</summary>
		private static readonly string smExtensions = LingoProject.TranslationCandidateExtensions + ";" + DitaLingoProject.TranslationCandidateExtensions + ";" +
			MimicLingoProject.TranslationCandidateExtensions + ";" + XliffFile.ExtensionList + ";mcdoc;txml;" + XliffFile.DocumentExtensionList;

		/// <summary>Whether a file of url's type is translated: its extension is one of the list, and it is no internal XLIFF and no MIF book.</summary>
		public static bool IsToTranslate(IUrl url) {
			return url.HasExtensionIn(smExtensions) && !url.IsInternalXliff() && !url.IsMifBook();
		}

		/// <summary>Makes the XLIFF files (in sub folders too if recursive); files whose XML does not parse are logged and listed without units, to be fixed.</summary>
		public void Generate(bool recursive) {
			string patterns = Url.ExtensionListToPatternList(smExtensions) + (string.IsNullOrEmpty(mFilters) ? "" : ";" + mFilters);
			foreach (Url url in FileSystem.Shared.CollectFiles(mFolder, patterns, recursive ? FileTreeOperation.Recursive : FileTreeOperation.SingleLevel)) {
				ExecContext.ThrowOnAborted();
				if (url.IsInternalXliff() || SkippedFiles.Contains(url) || !(IsToTranslate(url) || XmlDocumentWrapper.IsXmlFile(url)))
					continue;
				IUrl file = url.HasExtensionIn(FileSystem.PropertyFileExtension) && url.RemoveExtension().DoesFileExist() ? url.RemoveExtension() : url;
				ExecContext.SetStatus2(file.Name);
				try {
					XliffsWithCounts[file] = XliffFile.GetXliff(url, mSourceLanguage, mTargetLanguage).Count;
				} catch (XmlException e) {
					ExecContext.LogException("{0}: {1}", url.ToUIString(), e.Message);
					XliffsWithCounts[file] = 0;
				}
			}
		}
	}
}
