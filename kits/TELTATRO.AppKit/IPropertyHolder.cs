using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// An object whose values are read and written by property path.
	/// </summary>
	public interface IPropertyHolder {
		/// <summary>The value at path, or defaultValue.</summary>
		object TryGetProperty(PropertyPath path, object defaultValue);

		/// <summary>Sets the value at path.</summary>
		void SetProperty(PropertyPath path, object value);
	}
}
