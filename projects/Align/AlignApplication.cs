/*
 * Sets up the Align desktop application on top of the shared application base. Read-only overrides
 * supply the registry root, window title, about and splash images, release status and WPF hosting.
 * The constructor sets the startup flags, branding and icon. InitShared then adds the wizard icon,
 * release date and web addresses over the base defaults, and RegisterFileExtensions declares the
 * project file type.
 */
using System;
using TELTATRO.AppKit;
using TELTATRO.AlignMdiEditorApi;
using TELTATRO.CoreKit;

namespace App.Align
{
    public class AlignApplication : Application
    {        
        public override string RegistryRoot
        {
            get
            {
                return "Align";
            }
        }        
        
        public override string Title
        {
            get
            {
                // ReleaseStatus below returns Stable, so as this class is written the condition
                // holds and the title never gets the Beta suffix, whatever the debug flag says.
                return GlobalVariables.DisableDebugUI || this.ReleaseStatus == ReleaseStatus.Stable
                    ? "TorbeTra Align"
                    : "TorbeTra Align (Beta)";
            }
        }

        public override string AboutImageFile
        {
            get
            {
                return "resources:Images/Align-About.png";
            }
        }

        public override string SplashImageFile
        {
            get
            {
                return "resources:Images/Align-Splash.png";
            }
        }

        public override ReleaseStatus ReleaseStatus
        {
            get
            {
                return ReleaseStatus.Stable;
            }
        }

        public override bool WpfHosted
        {
            get
            {
                return true;
            }
        }

        public AlignApplication()
            : base()
        {
            this.RunSplash = true;
            this.SupportsLocalization = true;
            this.SupportsLocalizationEditor = true;
            this.SqlServerCompactDependency = Dependency.Bundled;
            Branding.Name = Brand.Align;

            if (this.ReleaseStatus != ReleaseStatus.Stable) 
                ExpiresOn = new DateTime(2014, 5, 15);

            GlobalVariables.IsDitaEditingSupported = true;
            
            Icon = ApplicationResources.Shared.GetSharedIcon(typeof(TELTATRO.AlignMdiEditorApi.Resources), "Application.Icon");
        }

        protected override void RegisterFileExtensions()
        {
            // Links the lialign extension to the two project type identifiers passed here.
            RegisterFileExtension("lialign", "B3.AlignProject", "AlignProject");
        }

        protected override void InitShared()
        {
            // The base setup runs first, so the icons, release date and addresses assigned below
            // replace any values it set.
            base.InitShared();
            this.WizardIcon = new Url("resources:Images/AlignWizard.ico");
            this.Icon = ApplicationResources.Shared.GetSharedIcon(typeof(TELTATRO.AlignMdiEditorApi.Resources), "Application.Icon");
            GlobalVariables.ApplicationReleaseDate = new DateTime(2014, 3, 21);
            this.UserForumsUrl = new Url("http://forums.vendor.example/");
            this.DebugReportUrl = new Url("http://www.vendor.example/bugs/submit.aspx?p=Align&v=8.0");
            this.StartPageUrl = new Url("http://register.vendor.example/StartPage/Align/RTM_8.0/TorbeTraAlign.xml");
        }
    }
}
