using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>A translation memory used by a project: where it is and how it is reached.</summary>
	public interface ITranslationMemoryConnection {
		/// <summary>The memory's url: a local file, or lingo://[user:password@]server/database.</summary>
		IUrl ConnectionUrl { get; }

		/// <summary>Whether nothing is uploaded to the memory.</summary>
		bool IsReadOnly { get; }

		/// <summary>The memory's name: the file name without extension, or the server database.</summary>
		string DatabaseName { get; }

		/// <summary>The server ("host" or "host:port"); null for a local memory.</summary>
		string ServerName { get; }

		/// <summary>The login on the server; null for the configured one.</summary>
		string Username { get; }

		/// <summary>The password of <see cref="Username"/>.</summary>
		string Password { get; }

		/// <summary>The open database, or null before a successful <see cref="TryConnect"/>.</summary>
		ILingoTranslationMemoryDatabaseWrapper DatabaseWrapper { get; }

		/// <summary>Opens the database unless it is open; false, logged to context (if any), when it cannot be opened.</summary>
		bool TryConnect(ExecContext context);
	}
}
