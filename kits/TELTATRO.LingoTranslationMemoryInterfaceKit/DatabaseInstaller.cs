using System;
using System.Data.Common;
using TELTATRO.CoreKit;
using TELTATRO.SqlKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Creates a server translation memory: a PostgreSQL database with the memory's table.</summary>
	public class DatabaseInstaller : IDisposable {
		/// <summary>What the installation reports to.</summary>
		public ExecContext ExecContext { get; set; }

		/// <summary>The server ("host" or "host:port"); null: the configured one.</summary>
		public string ServerName { get; set; }

		/// <summary>The name of the memory.</summary>
		public string DatabaseName { get; set; }

		/// <summary>The folder of the memory's files, where the database keeps them; null: the default.</summary>
		public string DatabaseLocation { get; set; }

		/// <summary>Whether the configured login is used rather than <see cref="Username"/> and <see cref="Password"/>.</summary>
		public bool TrustedAuthentication { get; set; }

		/// <summary>The login on the server.</summary>
		public string Username { get; set; }

		/// <summary>The password of <see cref="Username"/>.</summary>
		public string Password { get; set; }

		/// <summary>The url of the memory.</summary>
		public virtual IUrl ConnectionUrl {
			get { return LingoTranslationMemoryConnection.CreateUrl(ServerName, DatabaseName, TrustedAuthentication ? null : Username, Password); }
		}

		/// <summary>Creates the database unless it is there, and its table; a refusal of the server is a <see cref="SqlKitException"/>.</summary>
		public virtual void SetupDatabase() {
			var c = new LingoTranslationMemoryConnection(ConnectionUrl);
			try {
				if (ExecContext != null)
					ExecContext.SetStatus("Creating the translation memory " + DatabaseName + "...");
				SqlHelpers.CreateDatabase(c.ServerName, DatabaseName, c.Username, c.Password);
			} catch (DbException e) {
				throw new SqlKitException(e.Message, e);
			}
			Install(c);
		}

		/// <summary>Makes the memory's table in the new database of c.</summary>
		protected void Install(TranslationMemoryConnection c) {
			using (c)
				c.Connect(ExecContext);
		}

		/// <summary>Nothing is kept open.</summary>
		public void Dispose() {
		}
	}
}
