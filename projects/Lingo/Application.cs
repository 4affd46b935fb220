/*
 * Defines the application's identity and startup settings: fixed strings for registry root, title,
 * images and theme, plus flags set in the constructor. InitShared then builds the license
 * controller with its trial and registration texts, creates the update checker, and fills in the
 * help, start page and bug report locations. ReleaseStatus drives the title, the expiry date, the
 * trial length and which start page and report URLs are chosen. MainWindow creates this object and
 * calls StartUpShared on it before the editor is set up.
 */
#region

using System;
using TELTATRO.AppKit;
using B3.CheckForUpdatesKit;
using TELTATRO.CoreKit;
using B3.ExceptionReportingKit;
using TELTATRO.InstallLingoKit;
using TELTATRO.LicensingKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoMdiEditorKit;

#endregion

namespace App.Lingo
{
    /// <summary>
    /// Supplies its settings by overriding members of the shared Application base class, so each
    /// value here replaces the base default.
    /// </summary>
    public class LingoApplication : Application
    {
        /// <summary>
        /// The same key is passed to CheckForUpdatesController in InitShared, so changing it
        /// changes where update checks keep their settings.
        /// </summary>
        public override string RegistryRoot
        {
            get { return "Lingo"; }
        }

        public override string Title
        {
            get
            {
                // The plain title wins whenever the debug UI is disabled or the build is a
                // release. Beta adds a beta suffix, and any other status falls through to the
                // early-experience suffix. With ReleaseStatus returning Release as shown, the
                // first test holds and the plain title is returned.
                if (GlobalVariables.DisableDebugUI || ReleaseStatus == ReleaseStatus.Release)
                    return "TorbeTra Lingo V8";

                if (ReleaseStatus == ReleaseStatus.Beta)
                    return "TorbeTra Lingo V8 (Beta)";

                return "TorbeTra Lingo V8 (Early Experience)";
            }
        }

        public override string AboutImageFile
        {
            get { return "resources:Images/About.png"; }
        }

        public override string SplashImageFile
        {
            get { return "resources:Images/Splash.png"; }
        }

        /// <summary>
        /// Read by Title, the constructor and InitShared, so this one value switches the title, the
        /// expiry, the trial length and the URLs.
        /// </summary>
        public override ReleaseStatus ReleaseStatus
        {
            get { return ReleaseStatus.Release; }
        }

        public override bool WpfHosted
        {
            get { return true; }
        }

        public override string DefaultTheme
        {
            get { return "Classic"; }
        }

        public override bool UseUnhandledExceptionHandler
        {
            get { return true; }
        }

        #region Constructors

        /// <summary>
        /// Runs before StartUpShared, so these flags and the branding are in place before the
        /// shared setup reads them.
        /// </summary>
        public LingoApplication()
        {
            RunSplash = true;
            SupportsLocalization = true;
            SupportsLocalizationEditor = true;
            SqlServerCompactDependency = Dependency.None;
            Branding.Name = Brand.TorbeTraLingo;

            // An expiry date is set only for non-release builds. A release build leaves ExpiresOn
            // untouched.
            if (ReleaseStatus != ReleaseStatus.Release)
                ExpiresOn = new DateTime(2014, 5, 15);

            GlobalVariables.IsDitaEditingSupported = true;
            // The icon is looked up by name next to the editor API's Resources type, so it comes
            // from that assembly's resources.
            Icon = ApplicationResources.Shared.GetSharedIcon(typeof (TELTATRO.LingoMdiEditorApi.Resources), "Application.Icon");
        }

        #endregion

        #region Overrides

        protected override void RegisterFileExtensions()
        {
            LingoFileExtensions.Install();
        }

        protected override void InitShared()
        {
            // Base setup runs first, and the license and help settings below are then applied on
            // top of it.
            base.InitShared();
            var licenseUrl = new Url("resources:License/License/Public.xml");
            var registrationUrl = new Url("resources:License/Registration/Public.xml");
            var subscriptionUrl = new Url("resources:License/LingoSubscription/Public.xml");
            // Set before the controller below is built, because its initializer copies WizardIcon.
            // Moving this line after it would pass the old value.
            WizardIcon = new Url("resources:Images/LingoWizard.ico");

            var licenseController = new LicenseController
                {
                    PublicKey = licenseUrl,
                    ECommercePage = "https://www.vendor.example/store/addskutocart.aspx?sku=PLIDNEN",
                    WizardIcon = WizardIcon
                };
            LicenseController = licenseController;

            // Each AppendLine ends its line with a newline, so the empty calls give blank lines:
            // an intro line, a blank line, two bullet lines and a trailing blank line.
            var registerBenefits = new System.Text.StringBuilder();
            registerBenefits.AppendLine("Until you register your copy of Lingo, you will be unable to take advantage of the following:");
            registerBenefits.AppendLine("");
            registerBenefits.AppendLine("- Contacting TorbeTra’s technical support team for assistance");
            registerBenefits.AppendLine("- Receiving important notifications about product upgrades");
            registerBenefits.AppendLine("");

            LicenseController.RegisterBenefits = registerBenefits.ToString();

            var trialLimitations = new System.Text.StringBuilder();
            trialLimitations.AppendLine("In Trial mode, translated content will be scrambled by randomly altering letters on export.");

            LicenseController.TrialLimitations = trialLimitations.ToString();
            // For example, Release gives a 30-day trial and any other status gives 40.
            licenseController.TrialLength = ReleaseStatus == ReleaseStatus.Release ? 30 : 40;
            licenseController.TrialVersion = 26;
            licenseController.KeyVersion = "8";
            GlobalVariables.ApplicationReleaseDate = new DateTime(2014, 3, 21);

            CheckForUpdatesController = new CheckForUpdatesController(RegistryRoot);
            // A non-release build gets the beta report and start page addresses. A release build
            // gets the RTM start page and the 8.1 report tag.
            if (ReleaseStatus != ReleaseStatus.Release)
            {
                DebugReportUrl = new Url("http://www.vendor.example/bugs/submit.aspx?p=Lingo&v=8.0%20Beta2");
                StartPageUrl = new Url("http://register.vendor.example/StartPage/Lingo/Beta2_8.0/TorbeTraLingo.xml");
            }
            else
            {
                DebugReportUrl = new Url("http://www.vendor.example/bugs/submit.aspx?p=Lingo&v=8.1");
                StartPageUrl = new Url("http://register.vendor.example/StartPage/Lingo/RTM_8.0/TorbeTraLingo.xml");
            }

            GettingStartedGuideUrl = new Url("resources:Lingo.mchelpf/Content/PDF_Guides/LingoGettingStartedGuide.pdf");
            HelpGuidesUrl = new Url("resources:Lingo.mchelpf/Content/PDF_Guides/PDF_Guides.htm");
            VideoTutorialsUrl = new Url("resources:Lingo.mchelpf/Content/Videos/Videos_Lingo.htm");
            UserForumsUrl = new Url("http://forums.vendor.example/");

            // Each entry pairs a resource path with the title shown for it. The Getting Started
            // PDF is also the GettingStartedGuideUrl above.
            HelpGuides.Add(Url.CreateWithTitle("resources:Lingo.mchelpf/Content/PDF_Guides/LingoQuickGuide.pdf", "Quick Guide"));
            HelpGuides.Add(Url.CreateWithTitle("resources:Lingo.mchelpf/Content/PDF_Guides/LingoGettingStartedGuide.pdf", "Getting Started Guide"));
            HelpGuides.Add(Url.CreateWithTitle("resources:Lingo.mchelpf/Content/PDF_Guides/LingoWhatsNewGuide.pdf", "What’s New Guide"));
            HelpGuides.Add(Url.CreateWithTitle("resources:Lingo.mchelpf/Content/PDF_Guides/LingoKeyFeaturesGuide.pdf", "Key Features Guide"));
            HelpGuides.Add(Url.CreateWithTitle("resources:Lingo.mchelpf/Content/PDF_Guides/LingoShortcuts.pdf", "Shortcuts"));

            // An ARGB hex colour; the leading FF makes it fully opaque.
            LicenseController.WizardColorTheme = "#FFf6861f";
            LicenseController.WizardThemePath = new Url("resources:LicenseUI/");
        }

        public override IExceptionController CreateExceptionController()
        {
            // Pairs with UseUnhandledExceptionHandler returning true, giving errors a UI-based
            // exception controller.
            return new UIExceptionController();
        }

        #endregion
    }
}
