using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.XmlTextKit {
	/// <summary>
	/// Picks characters to insert: a grid of the symbols of <see cref="CurrentFont"/>, searched by the character,
	/// its code (such as 00E9) or its Unicode category (such as currency). Insert (or a double click) raises
	/// <see cref="InsertChar"/> and remembers the character as recently used; it can also become a favourite or the quick character.
	/// </summary>
	public class CharacterMapDialog : Dialog {
		const string NoResults = "No results found.";
		static readonly int[][] smRanges = { new[] { 0x00A1, 0x024F }, new[] { 0x0370, 0x052F }, new[] { 0x2010, 0x2BFF } };
		readonly TextBox mSearch;
		readonly ListBox mCharacters;
		readonly Button mInsert;
		readonly Button mFavorite;
		readonly Button mQuick;
		readonly Label mCode;

		/// <summary>A dialog with a search box, the character grid and its buttons.</summary>
		public CharacterMapDialog() {
			Text = "Insert Character";
			ClientSize = new Size(520, 380);
			MinimumSize = new Size(360, 260);
			AnchorStyles wide = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Label search = new Label { Text = "Search:", AutoSize = true, Location = new Point(12, 15) };
			mSearch = new TextBox { Location = new Point(70, 12), Size = new Size(438, 20), Anchor = wide };
			mCharacters = new ListBox { Location = new Point(12, 40), Size = new Size(496, 264), Anchor = wide | AnchorStyles.Bottom, MultiColumn = true, ColumnWidth = 34, IntegralHeight = false };
			mCode = new Label { Location = new Point(12, 312), Size = new Size(496, 20), Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
			mInsert = NewButton("&Insert", 12);
			mFavorite = NewButton("Add to &Favorites", 118);
			mQuick = NewButton("Set as &Quick Character", 224);
			Button close = NewButton("Close", 433);
			close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			close.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { search, mSearch, mCharacters, mCode, mInsert, mFavorite, mQuick, close });
			CancelButton = close;
			mCharacters.DoubleClick += delegate { InsertSelected(); };
		}

		static Button NewButton(string text, int x) {
			return new Button { Text = text, Location = new Point(x, 342), Size = new Size(x == 433 ? 75 : 100, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
		}

		/// <summary>The name of the font the characters are shown in.</summary>
		public string CurrentFont { get; set; }

		/// <summary>Raised for each character to insert.</summary>
		public event EventHandler<CharacterInsertArgs> InsertChar;

		/// <summary>Shows the characters in the current font.</summary>
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			if (!string.IsNullOrEmpty(CurrentFont))
				mCharacters.Font = new Font(CurrentFont, 14f);
			mCharacters.ItemHeight = mCharacters.Font.Height + 6;
			Fill();
		}

		/// <summary>Inserts, adds to the favourites or sets the quick character.</summary>
		protected override bool OnControlClicked(Control c) {
			string selected = Selected;
			if (c == mInsert) {
				InsertSelected();
			} else if (c == mFavorite && selected != null) {
				XmlTextViewModel.AddFavoriteCharacter(selected);
				XmlTextViewModel.UpdateFavoriteCharacters();
			} else if (c == mQuick && selected != null) {
				XmlTextViewModel.SetQuickCharacter(selected);
				XmlTextViewModel.UpdateQuickCharacter();
			} else {
				return base.OnControlClicked(c);
			}
			return true;
		}

		/// <summary>Searches again when the search text changes; shows the code of the selected character.</summary>
		protected override void OnValueChanged(Control c) {
			if (c == mSearch)
				Fill();
			else if (c == mCharacters)
				mCode.Text = Selected == null ? "" : string.Format("U+{0:X4}  {1}", (int)Selected[0], CharUnicodeInfo.GetUnicodeCategory(Selected[0]));
			else
				base.OnValueChanged(c);
		}

		/// <summary>Enables the buttons that need a character.</summary>
		protected override void OnUpdateUI(Control c) {
			base.OnUpdateUI(c);
			mInsert.Enabled = mFavorite.Enabled = mQuick.Enabled = Selected != null;
		}

		string Selected {
			get {
				string s = mCharacters.SelectedItem as string;
				return s == null || s == NoResults ? null : s;
			}
		}

		void InsertSelected() {
			string selected = Selected;
			if (selected == null)
				return;
			XmlTextViewModel.AddRecentCharacter(selected);
			XmlTextViewModel.UpdateRecentlyUsedCharacters();
			if (InsertChar != null)
				InsertChar(this, new CharacterInsertArgs(selected));
		}

		void Fill() {
			string filter = mSearch.Text.Trim();
			List<object> items = new List<object>();
			foreach (int[] range in smRanges) {
				for (int code = range[0]; code <= range[1]; code++) {
					char c = (char)code;
					UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory(c);
					if (category != UnicodeCategory.OtherNotAssigned && category != UnicodeCategory.Control && category != UnicodeCategory.Format
						&& category != UnicodeCategory.NonSpacingMark && Matches(c, category, filter))
						items.Add(c.ToString());
				}
			}
			if (items.Count == 0)
				items.Add(NoResults);
			mCharacters.BeginUpdate();
			mCharacters.Items.Clear();
			mCharacters.Items.AddRange(items.ToArray());
			mCharacters.EndUpdate();
		}

		static bool Matches(char c, UnicodeCategory category, string filter) {
			if (filter.Length == 0)
				return true;
			if (filter.Length == 1)
				return string.Compare(c.ToString(), filter, StringComparison.CurrentCultureIgnoreCase) == 0;
			string code = ((int)c).ToString("X4");
			string hex = filter.StartsWith("U+", StringComparison.OrdinalIgnoreCase) ? filter.Substring(2) : filter;
			return code.StartsWith(hex, StringComparison.OrdinalIgnoreCase) || category.ToString().IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
