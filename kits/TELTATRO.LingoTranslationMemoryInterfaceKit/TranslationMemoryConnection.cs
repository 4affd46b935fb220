using System;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>A translation memory reached through a database wrapper made by the subclass.</summary>
	public abstract class TranslationMemoryConnection : ITranslationMemoryConnection, IDisposable {
		readonly object mLock = new object();

		/// <summary>The memory at url, read-only or not.</summary>
		protected TranslationMemoryConnection(IUrl url, bool isReadOnly) {
			ConnectionUrl = url;
			IsReadOnly = isReadOnly;
		}

		/// <inheritdoc/>
		public IUrl ConnectionUrl { get; }

		/// <inheritdoc/>
		public bool IsReadOnly { get; set; }

		/// <inheritdoc/>
		public virtual string DatabaseName {
			get { return ConnectionUrl.NameWithoutExtension; }
		}

		/// <inheritdoc/>
		public virtual string ServerName {
			get { return null; }
		}

		/// <inheritdoc/>
		public virtual string Username {
			get { return null; }
		}

		/// <inheritdoc/>
		public virtual string Password {
			get { return null; }
		}

		/// <inheritdoc/>
		public ILingoTranslationMemoryDatabaseWrapper DatabaseWrapper { get; private set; }

		/// <inheritdoc/>
		public bool TryConnect(ExecContext context) {
			try {
				Connect(context);
				return true;
			} catch (Exception e) {
				if (context != null)
					context.LogException("Could not open the translation memory {0}: {1}", TranslationMemoryController.DisplayString(ConnectionUrl), e.Message);
				return false;
			}
		}

		/// <summary>Opens the database unless it is open, reporting to context; throws when it cannot be opened.</summary>
		public void Connect(ExecContext context) {
			lock (mLock) {
				if (DatabaseWrapper != null)
					return;
				ILingoTranslationMemoryDatabaseWrapper wrapper = CreateDatabaseWrapper();
				wrapper.ExecContext = context;
				wrapper.Connect();
				DatabaseWrapper = wrapper;
			}
		}

		/// <summary>Closes the database.</summary>
		public void Dispose() {
			lock (mLock) {
				if (DatabaseWrapper != null)
					DatabaseWrapper.Dispose();
				DatabaseWrapper = null;
			}
		}

		/// <summary>A wrapper of the memory's database, not yet connected.</summary>
		protected abstract ILingoTranslationMemoryDatabaseWrapper CreateDatabaseWrapper();
	}
}
