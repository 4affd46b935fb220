using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.LinqKit;
using TELTATRO.SqlKit;

namespace TELTATRO.SqlServerCompactKit {
	/// <summary>A SQL Server Compact database file reached through a LINQ to SQL context.</summary>
	public abstract class LinqSqlServerCompactDatabaseWrapper : IDatabaseWrapper {
		/// <summary>The assembly-qualified name of SQL Server Compact's connection class.</summary>
		public const string ConnectionTypeName = "System.Data.SqlServerCe.SqlCeConnection, System.Data.SqlServerCe";

		private DbConnection mConnection;
		private SharedDataContext mDataContext;
		private string mName;

		/// <summary>Wraps the database file at url.</summary>
		protected LinqSqlServerCompactDatabaseWrapper(IUrl url) {
			SourceUrl = url;
		}

		/// <summary>The database file.</summary>
		public IUrl SourceUrl { get; private set; }

		/// <summary>The database's display name.</summary>
		public virtual string Name {
			get { return mName ?? SourceUrl?.ToString(); }
			set { mName = value; }
		}

		/// <summary>Whether one context serves every call (else each DataContext read makes a new one).</summary>
		public bool ShareDataContexts { get; set; }

		/// <inheritdoc/>
		public ExecContext ExecContext { get; set; }

		/// <inheritdoc/>
		public bool ComputeFullCount { get; set; }

		/// <inheritdoc/>
		public int LastFullCount { get; protected set; }

		/// <summary>The open connection to the file (opened on first use).</summary>
		public DbConnection Connection {
			get {
				Connect();
				return mConnection;
			}
		}

		/// <summary>The LINQ to SQL context over <see cref="Connection"/>.</summary>
		public SharedDataContext DataContext {
			get {
				if (!ShareDataContexts)
					return CreateDataContext();
				if (mDataContext == null)
					mDataContext = CreateDataContext();
				return mDataContext;
			}
		}

		/// <summary>Makes a context over <see cref="Connection"/>.</summary>
		public abstract SharedDataContext CreateDataContext();

		/// <inheritdoc/>
		public abstract XmlDocument Search(string filter);

		/// <inheritdoc/>
		public void Connect() {
			if (mConnection != null)
				return;
			Type type = Type.GetType(ConnectionTypeName, true);
			var connection = (DbConnection)Activator.CreateInstance(type, "Data Source=" + SourceUrl.ToFileSystemPath());
			connection.Open();
			mConnection = connection;
		}

		/// <summary>Starts a transaction on the connection.</summary>
		public virtual DbTransaction BeginTransaction() {
			return Connection.BeginTransaction();
		}

		/// <summary>Drops the context and closes the connection.</summary>
		public virtual void Close() {
			if (mDataContext != null) {
				mDataContext.Dispose();
				mDataContext = null;
			}
			if (mConnection != null) {
				mConnection.Close();
				mConnection = null;
			}
		}

		/// <inheritdoc/>
		public void Dispose() {
			Close();
		}
	}
}
