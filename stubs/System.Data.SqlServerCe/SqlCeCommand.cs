// Stand-in for SQL Server Compact's SqlCeCommand: runs the SQL through System.Data.SQLite and hands back SqlCeDataReader.
using System.Data;
using System.Data.Common;

namespace System.Data.SqlServerCe {
	/// <summary>A command on a <see cref="SqlCeConnection"/> (LINQ to SQL reads its results as <see cref="SqlCeDataReader"/>).</summary>
	public class SqlCeCommand : DbCommand {
		readonly DbCommand mCommand;
		SqlCeConnection mConnection;

		internal SqlCeCommand(SqlCeConnection connection, DbCommand command) {
			mConnection = connection;
			mCommand = command;
		}

		/// <inheritdoc/>
		public override string CommandText {
			get { return mCommand.CommandText; }
			set { mCommand.CommandText = value; }
		}

		/// <inheritdoc/>
		public override int CommandTimeout {
			get { return mCommand.CommandTimeout; }
			set { mCommand.CommandTimeout = value; }
		}

		/// <inheritdoc/>
		public override CommandType CommandType {
			get { return mCommand.CommandType; }
			set { mCommand.CommandType = value; }
		}

		/// <inheritdoc/>
		public override bool DesignTimeVisible { get; set; }

		/// <inheritdoc/>
		public override UpdateRowSource UpdatedRowSource {
			get { return mCommand.UpdatedRowSource; }
			set { mCommand.UpdatedRowSource = value; }
		}

		/// <inheritdoc/>
		protected override DbConnection DbConnection {
			get { return mConnection; }
			set {
				mConnection = (SqlCeConnection)value;
				mCommand.Connection = mConnection == null ? null : mConnection.Inner;
			}
		}

		/// <inheritdoc/>
		protected override DbParameterCollection DbParameterCollection { get { return mCommand.Parameters; } }

		/// <inheritdoc/>
		protected override DbTransaction DbTransaction {
			get { return mCommand.Transaction; }
			set { mCommand.Transaction = value; }
		}

		/// <inheritdoc/>
		public override void Cancel() {
			mCommand.Cancel();
		}

		/// <inheritdoc/>
		public override int ExecuteNonQuery() {
			return mCommand.ExecuteNonQuery();
		}

		/// <inheritdoc/>
		public override object ExecuteScalar() {
			return mCommand.ExecuteScalar();
		}

		/// <inheritdoc/>
		public override void Prepare() {
			mCommand.Prepare();
		}

		/// <inheritdoc/>
		protected override DbParameter CreateDbParameter() {
			return mCommand.CreateParameter();
		}

		/// <inheritdoc/>
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) {
			return new SqlCeDataReader(mCommand.ExecuteReader(behavior));
		}

		/// <inheritdoc/>
		protected override void Dispose(bool disposing) {
			if (disposing)
				mCommand.Dispose();
			base.Dispose(disposing);
		}
	}
}
