using System.Collections;
using System.IO;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CustomInstallerKit {
	/// <summary>
	/// The base of a TorbeTra program's installer actions: each Installer step runs, then hands on to its Do* step.
	/// </summary>
	public abstract class CustomInstaller : System.Configuration.Install.Installer {
		private readonly UserAssistent mUA = new UserAssistent();

		/// <summary>The installer's title, the caption of what it shows.</summary>
		public abstract string Title { get; }

		/// <summary>The installer's own registry key.</summary>
		public abstract string RegistryRoot { get; }

		/// <summary>The installed program's registry key (below Software\TorbeTra), e.g. "Lingo".</summary>
		public abstract string ProductRegistryRoot { get; }

		/// <summary>The installed program's executable file name, e.g. "Lingo.exe".</summary>
		public abstract string ApplicationExecutable { get; }

		/// <summary>Whether each logged line is also shown to the user.</summary>
		public bool Verbose { get; set; }

		/// <summary>Talks to the user.</summary>
		public UserAssistent UA {
			get { return mUA; }
		}

		#region Installer steps

		/// <summary>Installs, then runs <see cref="DoInstall"/>.</summary>
		public override void Install(IDictionary stateSaver) {
			base.Install(stateSaver);
			DoInstall(stateSaver);
		}

		/// <summary>Commits, then runs <see cref="DoCommit"/>.</summary>
		public override void Commit(IDictionary savedState) {
			base.Commit(savedState);
			DoCommit(savedState);
		}

		/// <summary>Rolls back, then runs <see cref="DoRollback"/>.</summary>
		public override void Rollback(IDictionary savedState) {
			base.Rollback(savedState);
			DoRollback(savedState);
		}

		/// <summary>Uninstalls, runs <see cref="DoUninstall"/> and forgets where the program was.</summary>
		public override void Uninstall(IDictionary savedState) {
			base.Uninstall(savedState);
			DoUninstall(savedState);
			using (Registry product = new Registry(Registry.SharedTorbeTra, ProductRegistryRoot))
				product.Set("ApplicationPath", null);
		}

		protected abstract void DoInstall(IDictionary savedState);
		protected abstract void DoCommit(IDictionary savedState);
		protected abstract void DoRollback(IDictionary savedState);
		protected abstract void DoUninstall(IDictionary savedState);

		#endregion

		/// <summary>Writes line to the install log (and shows it when <see cref="Verbose"/>).</summary>
		protected void LogLine(string line) {
			Context.LogMessage(line);
			if (Verbose)
				UA.ConfirmOK(line, Title);
		}

		/// <summary>
		/// Records where the program is installed (ApplicationPath under its product key), through which the other
		/// TorbeTra programs reach it to hand it files (see Registry.GetTorbeTraApplicationPath).
		/// </summary>
		protected void ConfigureInstantMessaging() {
			string folder = Path.GetDirectoryName(Context.Parameters["assemblypath"]);
			using (Registry product = new Registry(Registry.SharedTorbeTra, ProductRegistryRoot))
				product.Set("ApplicationPath", Path.Combine(folder, ApplicationExecutable));
		}
	}
}
