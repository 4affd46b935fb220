using TELTATRO.CoreKit;

namespace TELTATRO.CommonInterfacesKit {
	/// <summary>
	/// Answers the properties that the files of the open project inherit from it.
	/// </summary>
	public interface IFilePropertyProvider {
		/// <summary>The value of prop that file inherits, or null.</summary>
		object LookupInheritedFileProperty(IUrl file, string prop);

		/// <summary>The settings of the open project, or null when none is open.</summary>
		Registry GetProjectRegistry();
	}
}
