// Stand-in for SQL Server Compact's SqlCeConnection: the database file is an SQLite database, reached through System.Data.SQLite.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe {
	/// <summary>A connection to a database file ("Data Source=&lt;file&gt;").</summary>
	public class SqlCeConnection : DbConnection {
		readonly SQLiteConnection mConnection;

		/// <summary>A connection to the database that connectionString names.</summary>
		public SqlCeConnection(string connectionString) {
			mConnection = new SQLiteConnection(connectionString);
		}

		internal SQLiteConnection Inner { get { return mConnection; } }

		/// <inheritdoc/>
		public override string ConnectionString {
			get { return mConnection.ConnectionString; }
			set { mConnection.ConnectionString = value; }
		}

		/// <inheritdoc/>
		public override string Database { get { return mConnection.Database; } }

		/// <inheritdoc/>
		public override string DataSource { get { return mConnection.DataSource; } }

		/// <inheritdoc/>
		public override string ServerVersion { get { return mConnection.ServerVersion; } }

		/// <inheritdoc/>
		public override ConnectionState State { get { return mConnection.State; } }

		/// <inheritdoc/>
		public override void ChangeDatabase(string databaseName) {
			mConnection.ChangeDatabase(databaseName);
		}

		/// <inheritdoc/>
		public override void Open() {
			mConnection.Open();
		}

		/// <inheritdoc/>
		public override void Close() {
			mConnection.Close();
		}

		/// <inheritdoc/>
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) {
			return mConnection.BeginTransaction(isolationLevel);
		}

		/// <inheritdoc/>
		protected override DbCommand CreateDbCommand() {
			return new SqlCeCommand(this, mConnection.CreateCommand());
		}

		/// <inheritdoc/>
		protected override void Dispose(bool disposing) {
			if (disposing)
				mConnection.Dispose();
			base.Dispose(disposing);
		}
	}
}
