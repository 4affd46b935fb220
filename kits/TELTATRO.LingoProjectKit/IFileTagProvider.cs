using TELTATRO.CoreKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// A project whose files can carry file tags, defined in tag set files grouped by tag type.
	/// </summary>
	public interface IFileTagProvider {
		/// <summary>The tag types.</summary>
		StringList GetFileTagTypes();

		/// <summary>The tag set files of the type.</summary>
		UrlList CollectFileTagSets(string type);

		/// <summary>The long tags (see <see cref="FileTagSetFile.FormatLongFileTag"/>) defined in the tag set setName of the type.</summary>
		StringList CollectFileTagNames(string type, string setName);
	}
}
