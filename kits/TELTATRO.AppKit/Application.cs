using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using B3.CheckForUpdatesKit;
using B3.ExceptionReportingKit;
using TELTATRO.CoreKit;
using TELTATRO.LicensingKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The running program (one a process: <see cref="Shared"/>): its title, settings root, licence, addresses,
	/// and what it sets up before its main window (<see cref="StartUpShared"/>). Lingo and Align derive from it.
	/// </summary>
	public abstract class Application {
		static Application mShared;
		IExceptionController mExceptionController;
		readonly UrlList mHelpGuides = new UrlList();

		#region Program (overridden by the programs)

		/// <summary>The running program; null until its <see cref="StartUpShared"/> ran.</summary>
		public static Application Shared {
			get { return mShared; }
		}

		/// <summary>The program's key in the company's settings, e.g. "Lingo".</summary>
		public abstract string RegistryRoot { get; }

		/// <summary>The program's title, e.g. "TorbeTra Lingo V8".</summary>
		public abstract string Title { get; }

		/// <summary>The picture of the About box (a resources: url), or null.</summary>
		public virtual string AboutImageFile {
			get { return null; }
		}

		/// <summary>The picture shown while the program starts (a resources: url), or null.</summary>
		public virtual string SplashImageFile {
			get { return null; }
		}

		/// <summary>Whether this build is a release or a beta.</summary>
		public virtual ReleaseStatus ReleaseStatus {
			get { return ReleaseStatus.Release; }
		}

		/// <summary>Whether the main window is hosted in a WPF ribbon window.</summary>
		public virtual bool WpfHosted {
			get { return false; }
		}

		/// <summary>The look the program starts with; null for the system's.</summary>
		public virtual string DefaultTheme {
			get { return null; }
		}

		/// <summary>Whether exceptions that no code caught go to <see cref="CreateExceptionController"/>'s controller.</summary>
		public virtual bool UseUnhandledExceptionHandler {
			get { return false; }
		}

		#endregion
		#region Settings (set by the programs)

		/// <summary>Whether <see cref="SplashImageFile"/> is shown while the program starts.</summary>
		public bool RunSplash { get; set; }

		/// <summary>Whether the user interface can be translated.</summary>
		public bool SupportsLocalization { get; set; }

		/// <summary>Whether the program has the editor of its user interface translations.</summary>
		public bool SupportsLocalizationEditor { get; set; }

		/// <summary>How the program depends on SQL Server Compact.</summary>
		public Dependency SqlServerCompactDependency { get; set; }

		/// <summary>The day after which this build refuses to start; null for never.</summary>
		public DateTime? ExpiresOn { get; set; }

		/// <summary>The program's icon.</summary>
		public Icon Icon { get; set; }

		/// <summary>The icon of the program's wizards.</summary>
		public IUrl WizardIcon { get; set; }

		/// <summary>The program's licence; null for a program without one.</summary>
		public LicenseController LicenseController { get; set; }

		/// <summary>Where the program finds out about its updates.</summary>
		public CheckForUpdatesController CheckForUpdatesController { get; set; }

		/// <summary>The page where bugs are reported.</summary>
		public IUrl DebugReportUrl { get; set; }

		/// <summary>The news shown on the start page.</summary>
		public IUrl StartPageUrl { get; set; }

		/// <summary>The getting started guide.</summary>
		public IUrl GettingStartedGuideUrl { get; set; }

		/// <summary>The page listing the guides.</summary>
		public IUrl HelpGuidesUrl { get; set; }

		/// <summary>The video tutorials.</summary>
		public IUrl VideoTutorialsUrl { get; set; }

		/// <summary>The user forums.</summary>
		public IUrl UserForumsUrl { get; set; }

		/// <summary>The guides, each with its title as Tag.</summary>
		public UrlList HelpGuides {
			get { return mHelpGuides; }
		}

		/// <summary>The main window.</summary>
		public MdiEditor PrimaryEditor { get; set; }

		#endregion
		#region Start-up

		/// <summary>
		/// Sets up the program before its main window: <see cref="Shared"/>, <see cref="InitShared"/>, the licence, the file
		/// extensions, the exception handler, the splash. A build past <see cref="ExpiresOn"/>, or a trial that has ended, ends the program.
		/// </summary>
		public void StartUpShared() {
			mShared = this;
			if (ExpiresOn.HasValue && DateTime.Today > ExpiresOn.Value.Date)
				Refuse(string.Format("This version of {0} expired on {1:D}.", Title, ExpiresOn.Value));
			InitShared();
			if (LicenseController != null && LicenseController.CheckTrial() <= 0)
				Refuse(string.Format("The {0}-day trial of {1} has ended.\n\nTo go on using it, buy a licence: {2}", LicenseController.TrialLength, Title, LicenseController.ECommercePage));
			RegisterFileExtensions();
			System.Windows.Forms.Application.ThreadException -= OnThreadException;
			if (UseUnhandledExceptionHandler) {
				mExceptionController = CreateExceptionController();
				System.Windows.Forms.Application.ThreadException += OnThreadException;
			}
			if (RunSplash)
				ShowSplash();
		}

		/// <summary>Sets up the program's shared settings; the base publishes the title, release status and version (the program's major version, e.g. "V8") in <see cref="GlobalVariables"/>.</summary>
		protected virtual void InitShared() {
			GlobalVariables.ProgramTitle = Title;
			GlobalVariables.ReleaseStatus = ReleaseStatus;
			Assembly entry = Assembly.GetEntryAssembly();
			if (entry != null && entry.GetName().Version.Major > 0)
				GlobalVariables.ProgramVersion = "V" + entry.GetName().Version.Major;
		}

		/// <summary>Registers the program's file extensions; the base registers none.</summary>
		protected virtual void RegisterFileExtensions() {
		}

		/// <summary>Registers extension (no dot) as a progId document described as description, opened by this program.</summary>
		protected void RegisterFileExtension(string extension, string progId, string description) {
			Registry.RegisterFileExtension(extension, progId, description);
		}

		/// <summary>The controller of the exceptions no code caught: by default one that shows them in a message box.</summary>
		public virtual IExceptionController CreateExceptionController() {
			return new UIExceptionController();
		}

		void OnThreadException(object sender, ThreadExceptionEventArgs e) {
			mExceptionController.HandleException(e.Exception);
		}

		void Refuse(string message) {
			MessageBox.Show(message, Title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			Environment.Exit(1);
		}

		void ShowSplash() {
			string path = new Url(SplashImageFile).ToFileSystemPath();
			if (!File.Exists(path))
				return;
			Image image = Image.FromFile(path);
			Form splash = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.CenterScreen, ShowInTaskbar = false, TopMost = true, BackgroundImage = image, ClientSize = image.Size };
			EventHandler close = null;
			close = delegate {
				System.Windows.Forms.Application.Idle -= close;
				splash.Close();
			};
			System.Windows.Forms.Application.Idle += close;
			splash.Show();
			splash.Update();
		}

		#endregion
		#region Editors

		/// <summary>
		/// Shows editor in a window of its own; the first main window run becomes <see cref="PrimaryEditor"/>.
		/// Without a running message loop, runs one until editor closes.
		/// </summary>
		public void RunEditor(Editor editor) {
			MdiEditor mdi = editor as MdiEditor;
			if (PrimaryEditor == null)
				PrimaryEditor = mdi;
			editor.EnsureInit();
			if (mdi == null && editor.StartUpUrl != null)
				editor.Open(editor.StartUpUrl);
			if (System.Windows.Forms.Application.MessageLoop)
				editor.Show();
			else
				System.Windows.Forms.Application.Run(editor);
		}

		#endregion
	}
}
