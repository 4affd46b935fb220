/*
 * Sets the global brand and then registers each of eight file extensions under its own identifier
 * and type name, in a fixed order.
 */
using TELTATRO.CoreKit;

namespace TELTATRO.InstallLingoKit
{
	public abstract class LingoFileExtensions
	{
		public static void Install()
		{
			// Changes shared branding state before any registration, and it stays set after
			// Install returns.
			Branding.Name = Brand.Lingo;
			Registry.RegisterFileExtension("liprj", "TELTATRO.LingoProject", "LingoProject");
			Registry.RegisterFileExtension("liprjzip", "TELTATRO.LingoProjectPackage", "LingoProjectPackage");
			Registry.RegisterFileExtension("liindexmap", "TELTATRO.LingoIndexMap", "LingoIndexMap");
			Registry.RegisterFileExtension("liconceptmap", "TELTATRO.LingoConceptMap", "LingoConceptMap");
			Registry.RegisterFileExtension("litdb", "TELTATRO.LingoTermbase", "LingoTermbase");
			Registry.RegisterFileExtension("litdb3", "TELTATRO.LingoTermbaseSL", "LingoTermbaseSL");
			Registry.RegisterFileExtension("lidb", "TELTATRO.LingoDatabase", "LingoDatabase");
			Registry.RegisterFileExtension("mcddb", "TELTATRO.TorbeTraDictionary", "TorbeTraDictionary");
		}
	}
}
