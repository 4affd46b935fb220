#region

using System.Windows;
using B3.AppKit;
using TELTATRO.LingoMdiEditorKit;
using Microsoft.Windows.Controls.Ribbon;

#endregion

namespace App.Lingo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : CustomRibbonWindow
    {
        public MainWindow()
        {
            new LingoApplication().StartUpShared();
            InitializeComponent();
            Initialize<LingoMdiEditor>(B3.AppKit.Application.Shared, mRibbon, mFormsHost);
            CommonViewModel.UpdateRecentProjects();
        }
    }
}
