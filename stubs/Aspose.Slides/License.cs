// Stand-in for Aspose.Slides.License.
namespace Aspose.Slides {
	/// <summary>Aspose's licence. The stand-in has no evaluation mode, so a licence file changes nothing.</summary>
	public class License {
		/// <summary>Names the licence file.</summary>
		public void SetLicense(string fileName) {
		}
	}
}
