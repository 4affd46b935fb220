using System;
using TELTATRO.CoreKit;
using TELTATRO.SqlKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>A server translation memory: a PostgreSQL database named by a lingo://[user:password@]server/database url.</summary>
	public class LingoTranslationMemoryConnection : TranslationMemoryConnection {
		readonly Uri mUri;

		/// <summary>The writable memory at url.</summary>
		public LingoTranslationMemoryConnection(IUrl url) : this(url, false) {
		}

		/// <summary>The memory at url, read-only or not.</summary>
		public LingoTranslationMemoryConnection(IUrl url, bool isReadOnly) : base(url, isReadOnly) {
			mUri = new Uri(url.ToString());
		}

		/// <summary>The url of database on server, logging in as username (null: the configured login).</summary>
		public static IUrl CreateUrl(string server, string database, string username, string password) {
			string login = string.IsNullOrEmpty(username) ? "" : Uri.EscapeDataString(username) + ":" + Uri.EscapeDataString(password ?? "") + "@";
			return new Url("lingo://" + login + (string.IsNullOrEmpty(server) ? SqlHelpers.DetermineLocalServerName() : server) + "/" + Uri.EscapeDataString(database));
		}

		/// <inheritdoc/>
		public override string DatabaseName {
			get { return Uri.UnescapeDataString(mUri.AbsolutePath.Trim('/')); }
		}

		/// <inheritdoc/>
		public override string ServerName {
			get { return mUri.Port < 0 ? mUri.Host : mUri.Host + ":" + mUri.Port; }
		}

		/// <inheritdoc/>
		public override string Username {
			get { return Login(0); }
		}

		/// <inheritdoc/>
		public override string Password {
			get { return Login(1); }
		}

		string Login(int part) {
			string[] login = mUri.UserInfo.Split(new[] { ':' }, 2);
			return login[0].Length == 0 || part >= login.Length ? null : Uri.UnescapeDataString(login[part]);
		}

		/// <inheritdoc/>
		protected override ILingoTranslationMemoryDatabaseWrapper CreateDatabaseWrapper() {
			return new LingoTranslationMemoryDatabaseWrapper(() => SqlHelpers.CreateConnection(ServerName, DatabaseName, Username, Password), true);
		}
	}
}
