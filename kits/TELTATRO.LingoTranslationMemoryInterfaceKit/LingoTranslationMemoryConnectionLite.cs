using System.Data.SQLite;
using System.IO;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>A local translation memory: an SQLite file (.db, .lidb).</summary>
	public class LingoTranslationMemoryConnectionLite : TranslationMemoryConnection {
		/// <summary>The writable memory in the file url.</summary>
		public LingoTranslationMemoryConnectionLite(IUrl url) : this(url, false) {
		}

		/// <summary>The memory in the file url, read-only or not.</summary>
		public LingoTranslationMemoryConnectionLite(IUrl url, bool isReadOnly) : base(url, isReadOnly) {
		}

		/// <summary>The database of the file, which must exist.</summary>
		protected override ILingoTranslationMemoryDatabaseWrapper CreateDatabaseWrapper() {
			string path = ConnectionUrl.ToFileSystemPath();
			if (!File.Exists(path))
				throw new FileNotFoundException("The translation memory file does not exist.", path);
			return new LingoTranslationMemoryDatabaseWrapper(() => new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = path }.ConnectionString), false);
		}
	}
}
