using System;

namespace TELTATRO.SqlKit {
	/// <summary>A database server refused or failed an operation of the translation memory kits.</summary>
	public class SqlKitException : Exception {
		/// <summary>The failure message, with the database's own exception.</summary>
		public SqlKitException(string message, Exception innerException) : base(message, innerException) {
		}
	}
}
