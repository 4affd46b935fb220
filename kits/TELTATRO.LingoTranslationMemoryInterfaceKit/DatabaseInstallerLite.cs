using System.Data.SQLite;
using System.IO;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Creates a local translation memory: an SQLite file named DatabaseName (.db) in DatabaseLocation or the memories' folder.</summary>
	public class DatabaseInstallerLite : DatabaseInstaller {
		/// <summary>The memory's file: DatabaseName itself when it is a full path.</summary>
		public override IUrl ConnectionUrl {
			get {
				string name = Path.HasExtension(DatabaseName) ? DatabaseName : DatabaseName + ".db";
				if (Path.IsPathRooted(name))
					return new Url(name);
				return new Url(DatabaseLocation == null ? LingoTranslationMemoryController.TMLocation : new Url(DatabaseLocation + "/"), name);
			}
		}

		/// <summary>Creates the file and the memory's table; an IOException when the file exists.</summary>
		public override void SetupDatabase() {
			IUrl url = ConnectionUrl;
			string path = url.ToFileSystemPath();
			if (File.Exists(path))
				throw new IOException("A file named " + url.Name + " already exists.");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			SQLiteConnection.CreateFile(path);
			Install(new LingoTranslationMemoryConnectionLite(url));
		}
	}
}
