using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TELTATRO.AppKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;

namespace TELTATRO.LingoControlsKit {
	/// <summary>
	/// The concordance search (WPF): looks a phrase up in the source (or target) text of the project's translation memories
	/// and lists the units holding it.
	/// </summary>
	public class ConcordanceSearch : UserControl {
		private ITranslationMemoryController mController;
		private readonly TextBox mPhrase = new TextBox();
		private readonly CheckBox mInTarget = new CheckBox();
		private readonly ListView mResults = new ListView();

		/// <summary>A search over the memories of controller.</summary>
		public ConcordanceSearch(ITranslationMemoryController controller, IMTController mtController) {
			mController = controller;
			mPhrase.MinWidth = 150;
			mPhrase.KeyDown += delegate(object sender, KeyEventArgs e) {
				if (e.Key == Key.Enter)
					Search();
			};
			mInTarget.Content = "Search target";
			mInTarget.Margin = new Thickness(4, 0, 4, 0);
			mInTarget.VerticalAlignment = VerticalAlignment.Center;
			Button search = new Button();
			search.Content = "Search";
			search.Click += delegate { Search(); };

			DockPanel top = new DockPanel();
			DockPanel.SetDock(search, Dock.Right);
			DockPanel.SetDock(mInTarget, Dock.Right);
			top.Children.Add(search);
			top.Children.Add(mInTarget);
			top.Children.Add(mPhrase);

			GridView columns = new GridView();
			columns.Columns.Add(new GridViewColumn { Header = "Source", DisplayMemberBinding = new System.Windows.Data.Binding("Source"), Width = 200 });
			columns.Columns.Add(new GridViewColumn { Header = "Target", DisplayMemberBinding = new System.Windows.Data.Binding("Target"), Width = 200 });
			columns.Columns.Add(new GridViewColumn { Header = "Memory", DisplayMemberBinding = new System.Windows.Data.Binding("Memory"), Width = 100 });
			mResults.View = columns;

			DockPanel main = new DockPanel();
			DockPanel.SetDock(top, Dock.Top);
			main.Children.Add(top);
			main.Children.Add(mResults);
			Content = main;
		}

		/// <summary>Uses other memories (those of the project now open).</summary>
		public void UpdateControllers(ITranslationMemoryController controller, IMTController mtController) {
			mController = controller;
		}

		/// <summary>Looks highlighted up in the sources (searchSource) or the targets.</summary>
		public void LookupHighlighted(string highlighted, bool searchSource) {
			mPhrase.Text = highlighted;
			mInTarget.IsChecked = !searchSource;
			Search();
		}

		/// <summary>Puts the keyboard focus in the phrase box.</summary>
		public void SelectPrimary() {
			mPhrase.Focus();
		}

		void Search() {
			string phrase = mPhrase.Text.Trim();
			if (mController == null || phrase.Length == 0) {
				mResults.ItemsSource = null;
				return;
			}
			IList<ITranslationSuggestion> found = mController.Concordance(phrase, null, null, mInTarget.IsChecked != true);
			mResults.ItemsSource = found.Select(s => new {
				Source = s.SourceSegment.DisplayString,
				Target = s.TargetSegment.DisplayString,
				Memory = s.TMSourceUrl != null ? s.TMSourceUrl.GetFileNameAndExtension() : s.TmSource
			}).ToList();
		}
	}
}
