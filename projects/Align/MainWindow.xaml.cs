/*
 * Creates and starts the Align application, loads the XAML, hosts the MDI editor in the ribbon
 * window, then refreshes the recent-projects list.
 */
using System.Windows;
using System.Windows.Controls;
using TELTATRO.AppKit;
using TELTATRO.RibbonKit;
using TELTATRO.AlignMdiEditorKit;
using App.Align;
using Microsoft.Win32;

namespace App.Align
{
    public partial class MainWindow : CustomRibbonWindow
    {
        public MainWindow()
        {
            TELTATRO.AppKit.Application application = new AlignApplication();
            application.StartUpShared();

            // This must come before Initialize because the mRibbon and mFormsHost fields are
            // assigned here from the XAML.
            InitializeComponent();

            this.Initialize<AlignMdiEditor>(TELTATRO.AppKit.Application.Shared, mRibbon, mFormsHost);
            CommonViewModel.UpdateRecentProjects();
        }
    }
}
