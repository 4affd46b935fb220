/*
 * Builds the main ribbon window: it starts the shared application, loads the XAML, attaches the
 * MDI editor to the ribbon and forms host, then refreshes the recent projects.
 */
#region

using System.Windows;
using TELTATRO.AppKit;
using TELTATRO.RibbonKit;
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
            // Started first, because Initialize on the next lines reads Application.Shared.
            new LingoApplication().StartUpShared();
            InitializeComponent();
            Initialize<LingoMdiEditor>(TELTATRO.AppKit.Application.Shared, mRibbon, mFormsHost);
            CommonViewModel.UpdateRecentProjects();
        }
    }
}
