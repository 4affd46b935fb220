using System;
using System.Windows;
using System.Windows.Controls;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.XmlTextKit {
	/// <summary>
	/// What the XML text commands and ribbons share: the quick, favourite and recently used characters
	/// (kept in the program's settings under XmlText/) and the insert table gallery.
	/// </summary>
	public static class XmlTextViewModel {
		const string QuickKey = "XmlText/QuickCharacter";
		const string FavoritesKey = "XmlText/FavoriteCharacters";
		const string RecentKey = "XmlText/RecentCharacters";
		const int MaxRecent = 10;
		static string smQuick;
		static string smFavorites;
		static string smRecent;
		static int smTableRows;
		static int smTableColumns;

		#region Characters

		/// <summary>The character F11 inserts.</summary>
		internal static string QuickCharacter {
			get {
				if (smQuick == null)
					UpdateQuickCharacter();
				return smQuick;
			}
		}

		/// <summary>The favourite characters, most recent first.</summary>
		internal static string FavoriteCharacters {
			get {
				if (smFavorites == null)
					UpdateFavoriteCharacters();
				return smFavorites;
			}
		}

		/// <summary>The characters inserted last, most recent first.</summary>
		internal static string RecentlyUsedCharacters {
			get {
				if (smRecent == null)
					UpdateRecentlyUsedCharacters();
				return smRecent;
			}
		}

		/// <summary>Reads the quick character from the settings (default ©).</summary>
		public static void UpdateQuickCharacter() {
			smQuick = Registry.Shared.GetString(QuickKey, "\u00A9");
		}

		/// <summary>Reads the favourite characters from the settings.</summary>
		public static void UpdateFavoriteCharacters() {
			smFavorites = Registry.Shared.GetString(FavoritesKey, "");
		}

		/// <summary>Reads the recently used characters from the settings.</summary>
		public static void UpdateRecentlyUsedCharacters() {
			smRecent = Registry.Shared.GetString(RecentKey, "");
		}

		internal static void SetQuickCharacter(string c) {
			Registry.Shared.Set(QuickKey, c);
		}

		internal static void AddFavoriteCharacter(string c) {
			Registry.Shared.Set(FavoritesKey, c + FavoriteCharacters.Replace(c, ""));
		}

		internal static void AddRecentCharacter(string c) {
			string recent = c + RecentlyUsedCharacters.Replace(c, "");
			Registry.Shared.Set(RecentKey, recent.Length > MaxRecent ? recent.Substring(0, MaxRecent) : recent);
		}

		#endregion
		#region Insert table gallery

		/// <summary>
		/// Tracks the cell under the mouse in a square gallery of table cells (row by row):
		/// the table to insert has its row and column; the gallery's tool tip says so.
		/// </summary>
		public static void InsertTableGallery_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
			ItemsControl gallery = sender as ItemsControl;
			DependencyObject source = e.OriginalSource as DependencyObject;
			if (gallery == null || source == null || gallery.Items.Count == 0)
				return;
			DependencyObject container = ItemsControl.ContainerFromElement(gallery, source);
			int index = container == null ? -1 : gallery.ItemContainerGenerator.IndexFromContainer(container);
			if (index < 0)
				return;
			int columns = (int)Math.Ceiling(Math.Sqrt(gallery.Items.Count));
			smTableRows = index / columns + 1;
			smTableColumns = index % columns + 1;
			gallery.ToolTip = string.Format("{0} x {1} Table", smTableColumns, smTableRows);
		}

		/// <summary>Inserts the table chosen in the gallery into the focused XML text view.</summary>
		public static void InsertTableGalleryItem_Selected(object sender, RoutedEventArgs e) {
			IResponder responder = CommandRouter.FindResponder();
			BoxViewHostControl host = responder as BoxViewHostControl;
			BoxView view = responder as BoxView ?? (host == null ? null : host.BoxView);
			if (view != null && smTableRows > 0)
				view.InsertTable(smTableRows, smTableColumns);
		}

		#endregion
	}
}
