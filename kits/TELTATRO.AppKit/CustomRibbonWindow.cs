using System.ComponentModel;
using System.Windows;
using System.Windows.Forms.Integration;
using Microsoft.Windows.Controls.Ribbon;

namespace TELTATRO.AppKit {
	/// <summary>The WPF main window of a ribbon program: a ribbon above the program's WinForms main window.</summary>
	public class CustomRibbonWindow : RibbonWindow {
		MdiEditor mEditor;
		bool mClosing;

		/// <summary>
		/// Creates the main window T, shows it in host below ribbon (shown only if T can use ribbons)
		/// and makes it application's <see cref="Application.PrimaryEditor"/>.
		/// </summary>
		protected void Initialize<T>(Application application, Ribbon ribbon, WindowsFormsHost host) where T : MdiEditor, new() {
			T editor = new T();
			mEditor = editor;
			application.PrimaryEditor = editor;
			editor.EnsureInit();
			editor.TopLevel = false;
			editor.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			host.Child = editor;
			editor.Show();
			ribbon.Visibility = editor.CanUseRibbons ? Visibility.Visible : Visibility.Collapsed;
			Title = application.Title;
			editor.FormClosed += delegate {
				if (!mClosing)
					Close();
			};
		}

		/// <summary>Closes the main window first; it may cancel (e.g. the user keeps unsaved changes).</summary>
		protected override void OnClosing(CancelEventArgs e) {
			if (mEditor != null && !mEditor.IsDisposed) {
				mClosing = true;
				mEditor.Close();
				mClosing = false;
				e.Cancel = !mEditor.IsDisposed;
			}
			base.OnClosing(e);
		}
	}
}
