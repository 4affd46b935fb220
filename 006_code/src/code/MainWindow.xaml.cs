using System.Windows;
using System.Windows.Controls;
using B3.AppKit;
using TELTATRO.AlignMdiEditorKit;
using App.Align;
using Microsoft.Win32;

namespace App.Align
{
    public partial class MainWindow : CustomRibbonWindow
    {
        public MainWindow()
        {
            B3.AppKit.Application application = new AlignApplication();
            application.StartUpShared();

            InitializeComponent();

            this.Initialize<AlignMdiEditor>(B3.AppKit.Application.Shared, mRibbon, mFormsHost);
            CommonViewModel.UpdateRecentProjects();
        }
    }
}
