using System;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// A package file (zip) opened for reading.
	/// </summary>
	public interface IFilePackage : IDisposable {
		/// <summary>Extracts every entry below folder.</summary>
		void Unpack(IUrl folder);
	}
}
