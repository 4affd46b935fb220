using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Windows.Media.Imaging;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Describes a command (title, tool tip, image, keys, control) and places it in menus and tool strips.
	/// Clicking a placed item routes the command through <see cref="CommandRouter"/>; update passes set the item's state.
	/// </summary>
	public class Command {
		/// <summary>
		/// Each placed item maps to its binding without keeping the item alive. An item has at most
		/// one binding, and Bind replaces an earlier one.
		/// </summary>
		static readonly ConditionalWeakTable<ToolStripItem, Binding> smBindings = new ConditionalWeakTable<ToolStripItem, Binding>();
		/// <summary>
		/// Only the keys matter here. A drop-down in this table already has its Opening handler, so
		/// each drop-down gets exactly one.
		/// </summary>
		static readonly ConditionalWeakTable<ToolStripDropDown, object> smHookedDropDowns = new ConditionalWeakTable<ToolStripDropDown, object>();

		/// <summary>What a placed item stands for.</summary>
		class Binding {
			public Command Command;
			public object Responder;
			public object Argument;
			public string Caption;
			/// <summary>
			/// Set on items made by Expand; update passes and the shortcut lookup skip them.
			/// </summary>
			public bool Generated;
			/// <summary>
			/// Set on items that own a drop-down. They get no Click handler, so clicking one only
			/// opens its drop-down.
			/// </summary>
			public bool Owner;
			/// <summary>
			/// True while UpdateItem runs for the item. It blocks nested updates and keeps
			/// selection changes made by UpdateCombo from running the command.
			/// </summary>
			public bool Updating;
			public bool ItemsLoaded;
			/// <summary>
			/// The items Expand inserted last time; they are removed before each new expansion.
			/// </summary>
			public List<ToolStripItem> Expanded = new List<ToolStripItem>();
		}

		/// <summary>The disabled item that lets an empty drop-down open.</summary>
		class Placeholder : ToolStripMenuItem {
			public Placeholder() : base("(none)") {
				Enabled = false;
			}
		}

		#region Description

		/// <summary>The title in menus; by default the type name in words.</summary>
		public virtual string MenuTitle {
			get {
				string name = GetType().Name;
				// Words split only where a lower-case letter meets an upper-case one:
				// "FileSaveAsCommand" gives "File Save As", while "HTMLExport" stays as it is.
				if (name.EndsWith("Command"))
					name = name.Substring(0, name.Length - "Command".Length);
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < name.Length; i++) {
					if (i > 0 && char.IsUpper(name[i]) && char.IsLower(name[i - 1]))
						sb.Append(' ');
					sb.Append(name[i]);
				}
				return sb.ToString();
			}
		}

		/// <summary>The title when the command is checked, or null for <see cref="MenuTitle"/>.</summary>
		public virtual string CheckedMenuTitle { get { return null; } }

		/// <summary>Whether a checked command shows a check mark.</summary>
		public virtual bool HighlightCheckedState { get { return true; } }

		/// <summary>The name of the operation the command runs (shown for undo).</summary>
		public virtual string OperationName {
			// "&Save As..." gives "Save As".
			get { return MenuTitle.Replace("&", "").Replace("...", "").Trim(); }
		}

		/// <summary>The tool tip.</summary>
		public virtual string ToolTipText { get; set; }

		/// <summary>How a tool strip button shows the command.</summary>
		public virtual ToolStripItemDisplayStyle DisplayStyle { get { return ToolStripItemDisplayStyle.Image; } }

		/// <summary>The small image, or null.</summary>
		public virtual Image Image {
			// OpenResource also compares names without their extension, so
			// "Icons/SaveCommand.Image" finds a resource such as
			// "App.Icons.SaveCommand.Image.png".
			get { return LoadImage(GetType(), ImageFolder + GetType().Name + ".Image"); }
		}

		/// <summary>The default shortcut keys.</summary>
		public virtual Keys ShortcutKeys { get { return Keys.None; } }

		/// <summary>The ribbon key tip, or null.</summary>
		public virtual string KeyTip { get { return null; } }

		/// <summary>The resource folder of the command's images.</summary>
		public virtual string ImageFolder { get { return ""; } }

		/// <summary>The label shown before the command's control, or null.</summary>
		public virtual string Label { get { return null; } }

		/// <summary>The width of the command's control; 0 for the default.</summary>
		public virtual int Width { get { return 0; } }

		/// <summary>The kind of control that shows the command.</summary>
		public virtual CommandControlType PrimaryControlType { get { return CommandControlType.Button; } }

		/// <summary>Whether the wait cursor shows while the command runs.</summary>
		public virtual bool AutoWaitCursor { get { return false; } }

		/// <summary>The argument the command runs with when none is given.</summary>
		public object DefaultArgument { get; set; }

		/// <summary>The text shown instead of <see cref="MenuTitle"/>, or null.</summary>
		public string Caption { get; set; }

		/// <summary>Whether the command was enabled at its last update.</summary>
		public bool Enabled { get; set; } = true;

		/// <summary>The router of the dispatch in progress, or null.</summary>
		public CommandRouter Router { get; internal set; }

		/// <summary>The large (ribbon) image, or null. The last virtual member: Mono reads its WPF signature only when a subclass overrides it.</summary>
		public virtual BitmapSource LargeImage {
			get { return LoadImage(ImageFolder + GetType().Name + ".LargeImage.png"); }
		}

		#endregion
		#region Images

		/// <summary>The image resource name (folders separated by '/') of type's assembly, or null when absent.</summary>
		public Image LoadImage(Type type, string name) {
			using (Stream s = OpenResource(type.Assembly, name)) {
				if (s == null)
					return null;
				// GDI+ needs the source stream for the life of an image made from it; copying into
				// a new Bitmap lets the stream close here.
				using (Image image = Image.FromStream(s))
					return new Bitmap(image);
			}
		}

		/// <summary>The image resource name of the command's assembly as a WPF bitmap, or null when absent.</summary>
		public BitmapSource LoadImage(string name) {
			Stream s = OpenResource(GetType().Assembly, name);
			if (s == null)
				return null;
			using (s)
				return BitmapFrame.Create(s, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
		}

		static Stream OpenResource(Assembly assembly, string name) {
			// Manifest resource names use dots for folders. A resource matches exactly, after a
			// dot, or with its last extension dropped, all ignoring case. The first match in the
			// assembly's list wins, so two resources that end alike are ambiguous.
			string key = name.Replace('/', '.').Replace('\\', '.');
			foreach (string r in assembly.GetManifestResourceNames()) {
				string bare = Path.GetFileNameWithoutExtension(r);
				if (r.Equals(key, StringComparison.OrdinalIgnoreCase) || r.EndsWith("." + key, StringComparison.OrdinalIgnoreCase)
					|| bare.Equals(key, StringComparison.OrdinalIgnoreCase) || bare.EndsWith("." + key, StringComparison.OrdinalIgnoreCase))
					return assembly.GetManifestResourceStream(r);
			}
			return null;
		}

		#endregion
		#region Placing

		/// <summary>Adds a button (or the command's control) to strip; in a drop-down or context menu a menu item.</summary>
		public ToolStripItem AddTo(object responder, ToolStrip strip) {
			return AddToWithStyle(responder, strip, DisplayStyle);
		}

		/// <summary>Adds a top-level menu to a menu strip; fill it with commands.</summary>
		public ToolStripMenuItem AddTo(object responder, MenuStrip menuStrip) {
			ToolStripMenuItem item = new ToolStripMenuItem(Caption ?? MenuTitle);
			Bind(item, responder, null, null);
			// A top-level menu gets no Click handler; the placeholder lets it open while it is
			// still empty.
			MakeDropDownOwner(item);
			menuStrip.Items.Add(item);
			return item;
		}

		/// <summary>Adds a menu item (or the command's control) to menu.</summary>
		public ToolStripItem AddTo(object responder, ToolStripDropDownItem menu) {
			ToolStripItem item = NewItem(responder, true, ToolStripItemDisplayStyle.ImageAndText);
			menu.DropDownItems.Add(item);
			HookDropDown(menu.DropDown);
			return item;
		}

		/// <summary>Adds a submenu item to menu; fill it with commands.</summary>
		public ToolStripMenuItem AddMenuTo(object responder, ToolStripDropDownItem menu) {
			ToolStripMenuItem item = new ToolStripMenuItem(Caption ?? MenuTitle, Image);
			item.ToolTipText = ToolTipText;
			Bind(item, responder, null, null);
			MakeDropDownOwner(item);
			menu.DropDownItems.Add(item);
			HookDropDown(menu.DropDown);
			return item;
		}

		/// <summary>Adds the command to strip, a button showing with style.</summary>
		public ToolStripItem AddToWithStyle(object responder, ToolStrip strip, ToolStripItemDisplayStyle style) {
			bool inMenu = strip is ToolStripDropDown;
			ToolStripItem item = NewItem(responder, inMenu, style);
			// The label goes in before the item so it shows to its left. Only combo boxes outside
			// menus get one.
			AddLabel(strip.Items, inMenu);
			strip.Items.Add(item);
			if (inMenu)
				HookDropDown((ToolStripDropDown)strip);
			return item;
		}

		/// <summary>Inserts at index (or appends) a menu item running the command with argument, titled caption.</summary>
		public ToolStripItem InsertAt(int index, object responder, ToolStripItemCollection items, object argument, string caption) {
			ToolStripMenuItem item = new ToolStripMenuItem(caption ?? Caption ?? MenuTitle, Image);
			item.ToolTipText = ToolTipText;
			// Storing caption in the binding keeps update passes from replacing it with the
			// command's own title. Only a caption set by the routed context overrides it.
			Bind(item, responder, argument, caption);
			item.Click += OnItemClick;
			// Any index outside 0..Count appends, so -1 means "at the end".
			if (index < 0 || index > items.Count)
				items.Add(item);
			else
				items.Insert(index, item);
			return item;
		}

		/// <summary>A new drop-down button for the command; add it to a strip and fill its drop-down.</summary>
		public ToolStripDropDownButton GetDropDownButton(object responder) {
			ToolStripDropDownButton button = new ToolStripDropDownButton(Caption ?? MenuTitle, Image);
			button.DisplayStyle = ButtonStyle(DisplayStyle, button.Image);
			button.ToolTipText = ToolTipText;
			Bind(button, responder, null, null);
			MakeDropDownOwner(button);
			return button;
		}

		/// <summary>Adds a separator to strip.</summary>
		public static ToolStripSeparator AddSeparatorTo(ToolStrip strip) {
			ToolStripSeparator separator = new ToolStripSeparator();
			strip.Items.Add(separator);
			return separator;
		}

		/// <summary>Adds a separator to menu.</summary>
		public static ToolStripSeparator AddSeparatorTo(ToolStripDropDownItem menu) {
			ToolStripSeparator separator = new ToolStripSeparator();
			menu.DropDownItems.Add(separator);
			return separator;
		}

		/// <summary>Adds a text label to strip.</summary>
		public static ToolStripLabel AddLabelTo(ToolStrip strip, string text) {
			ToolStripLabel label = new ToolStripLabel(text);
			strip.Items.Add(label);
			return label;
		}

		/// <summary>Adds a text label in a font style to strip.</summary>
		public static ToolStripLabel AddLabelWithStyleTo(ToolStrip strip, string text, FontStyle style) {
			ToolStripLabel label = AddLabelTo(strip, text);
			label.Font = new Font(strip.Font, style);
			return label;
		}

		/// <summary>The drop-down of a placed item (cc.Sender), or null.</summary>
		public static ToolStripDropDown GetDropDownItem(object sender) {
			ToolStripDropDownItem item = sender as ToolStripDropDownItem;
			return item != null ? item.DropDown : sender as ToolStripDropDown;
		}

		/// <summary>The index of the first item of items placed for a command of commandType, or -1.</summary>
		public static int IndexOfCommand(Type commandType, ToolStripItemCollection items) {
			for (int i = 0; i < items.Count; i++) {
				Binding b;
				// IsInstanceOfType also matches commands derived from commandType.
				if (smBindings.TryGetValue(items[i], out b) && commandType.IsInstanceOfType(b.Command))
					return i;
			}
			return -1;
		}

		/// <summary>Removes the items of items placed for commands of commandType.</summary>
		public static void RemoveCommand(Type commandType, ToolStripItemCollection items) {
			int i;
			// The search restarts after each removal because RemoveAt shifts the later indices.
			while ((i = IndexOfCommand(commandType, items)) >= 0)
				items.RemoveAt(i);
		}

		/// <summary>A context menu whose command items update when it opens.</summary>
		public static ContextMenuStrip NewContextMenuStrip(object responder) {
			ContextMenuStrip strip = new ContextMenuStrip();
			HookDropDown(strip);
			return strip;
		}

		ToolStripItem NewItem(object responder, bool inMenu, ToolStripItemDisplayStyle style) {
			ToolStripItem item;
			bool owner = false;
			switch (PrimaryControlType) {
				case CommandControlType.ComboBox:
					ToolStripComboBox combo = new ToolStripComboBox();
					if (Width > 0)
						combo.Width = Width;
					combo.DropDown += delegate { UpdateItem(combo, true); };
					combo.SelectedIndexChanged += OnComboSelected;
					combo.KeyDown += OnComboKeyDown;
					item = combo;
					break;
				case CommandControlType.NumericUpDown:
					LabeledNumericUpDownToolStripHost host = new LabeledNumericUpDownToolStripHost(Label ?? "");
					host.ValueCommitted += delegate { Invoke(host, host.Value); };
					item = host;
					break;
				default:
					// Commands that group others get a submenu item in menus and a drop-down
					// button on strips.
					owner = this is MenuCommand || PrimaryControlType == CommandControlType.GroupBar;
					if (inMenu)
						item = new ToolStripMenuItem();
					else if (owner)
						item = new ToolStripDropDownButton();
					else
						item = new ToolStripButton();
					item.Text = Caption ?? MenuTitle;
					item.Image = Image;
					if (!inMenu)
						item.DisplayStyle = ButtonStyle(style, item.Image);
					ToolStripMenuItem menuItem = item as ToolStripMenuItem;
					// Only the key text is shown. The item gets no ShortcutKeys, and RunShortcut
					// handles the keys; Keys.Control | Keys.S shows as "Ctrl+S".
					if (menuItem != null && ShortcutKeys != Keys.None)
						menuItem.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(ShortcutKeys);
					if (!owner)
						item.Click += OnItemClick;
					break;
			}
			item.ToolTipText = ToolTipText;
			Bind(item, responder, null, null);
			// Must follow Bind: MakeDropDownOwner marks the existing binding, and a Bind after it
			// would replace that binding and lose Owner.
			if (owner)
				MakeDropDownOwner((ToolStripDropDownItem)item);
			return item;
		}

		void AddLabel(ToolStripItemCollection items, bool inMenu) {
			if (!inMenu && Label != null && PrimaryControlType == CommandControlType.ComboBox)
				items.Add(new ToolStripLabel(Label));
		}

		static ToolStripItemDisplayStyle ButtonStyle(ToolStripItemDisplayStyle style, Image image) {
			// An image-only button with no image would be blank, so it shows text instead.
			return style == ToolStripItemDisplayStyle.Image && image == null ? ToolStripItemDisplayStyle.Text : style;
		}

		Binding Bind(ToolStripItem item, object responder, object argument, string caption) {
			Binding b = new Binding { Command = this, Responder = responder, Argument = argument, Caption = caption };
			// ConditionalWeakTable.Add throws when the key exists, so an earlier binding is
			// removed first.
			smBindings.Remove(item);
			smBindings.Add(item, b);
			return b;
		}

		static void MakeDropDownOwner(ToolStripDropDownItem item) {
			// In this class this is only called after Bind; on an unbound item GetOrCreateValue
			// would make a binding with no command.
			smBindings.GetOrCreateValue(item).Owner = true;
			HookDropDown(item.DropDown);
			EnsureOpenable(item);
		}

		static void HookDropDown(ToolStripDropDown dropDown) {
			object hooked;
			// Without this check, each placement in the same drop-down would add another Opening
			// handler and update its items once more.
			if (smHookedDropDowns.TryGetValue(dropDown, out hooked))
				return;
			smHookedDropDowns.Add(dropDown, null);
			// The owner updates first, since its responders may fill the drop-down through Expand.
			// The items update next, and the placeholder is fixed last because those updates can
			// add or remove entries. OwnerItem is null for a context menu.
			dropDown.Opening += delegate {
				ToolStripDropDownItem owner = OwnerOf(dropDown.OwnerItem);
				if (owner != null)
					UpdateItem(owner, false);
				UpdateItems(dropDown.Items);
				if (owner != null)
					EnsureOpenable(owner);
			};
		}

		/// <summary>item when it is a placed drop-down owner, else null.</summary>
		static ToolStripDropDownItem OwnerOf(ToolStripItem item) {
			Binding b;
			return item != null && smBindings.TryGetValue(item, out b) && b.Owner ? (ToolStripDropDownItem)item : null;
		}

		/// <summary>
		/// Keeps exactly one disabled Placeholder while the drop-down has no other item, and none
		/// once it has some, so an empty owner can still open.
		/// </summary>
		static void EnsureOpenable(ToolStripDropDownItem owner) {
			int count = 0;
			ToolStripItem placeholder = null;
			foreach (ToolStripItem i in owner.DropDownItems) {
				if (i is Placeholder)
					placeholder = i;
				else
					count++;
			}
			if (count == 0 && placeholder == null)
				owner.DropDownItems.Add(new Placeholder());
			else if (count > 0 && placeholder != null)
				owner.DropDownItems.Remove(placeholder);
		}

		#endregion
		#region Running

		static void OnItemClick(object sender, EventArgs e) {
			Binding b;
			if (smBindings.TryGetValue((ToolStripItem)sender, out b))
				b.Command.Invoke((ToolStripItem)sender, null);
		}

		static void OnComboSelected(object sender, EventArgs e) {
			ToolStripComboBox combo = (ToolStripComboBox)sender;
			Binding b;
			// A cleared selection (index -1) runs nothing.
			if (smBindings.TryGetValue(combo, out b) && !b.Updating && combo.SelectedIndex >= 0)
				b.Command.Invoke(combo, ValueOf(combo.SelectedItem));
		}

		static void OnComboKeyDown(object sender, KeyEventArgs e) {
			ToolStripComboBox combo = (ToolStripComboBox)sender;
			Binding b;
			// Enter only runs editable combo boxes, with the typed text as argument.
			// SuppressKeyPress keeps the key from reaching the box.
			if (e.KeyCode != Keys.Enter || combo.DropDownStyle != ComboBoxStyle.DropDown || !smBindings.TryGetValue(combo, out b))
				return;
			e.Handled = e.SuppressKeyPress = true;
			b.Command.Invoke(combo, combo.Text);
		}

		void Invoke(ToolStripItem item, object argument) {
			Binding b;
			if (!smBindings.TryGetValue(item, out b))
				return;
			CommandRouter.TryInvoke(b.Responder, item, this, argument ?? b.Argument);
			// After running, the responder's interface updates if it is a control that still
			// exists; the command may have closed it.
			Control control = b.Responder as Control;
			if (control != null && !control.IsDisposed)
				CommandRouter.UpdateUI(control);
		}

		/// <summary>
		/// Runs, as its menu item would, the enabled command that shows keys as its shortcut among the menu items of items and
		/// their submenus; false when there is none.
		/// </summary>
		internal static bool RunShortcut(ToolStripItemCollection items, Keys keys) {
			// This is a snapshot, because running a command can change the menu. Submenus are
			// searched depth first, and a disabled match doesn't stop the search, so a later item
			// with the same keys can still run.
			foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>().ToList()) {
				Binding b;
				if (smBindings.TryGetValue(item, out b) && !b.Owner && !b.Generated && b.Command.ShortcutKeys == keys) {
					// The item is updated first so its Enabled reflects the current state.
					UpdateItem(item, false);
					if (item.Enabled) {
						b.Command.Invoke(item, null);
						return true;
					}
				} else if (item.HasDropDownItems && RunShortcut(item.DropDownItems, keys)) {
					return true;
				}
			}
			return false;
		}

		static object ValueOf(object item) {
			DialogItem dialogItem = item as DialogItem;
			return dialogItem != null ? dialogItem.Value : item;
		}

		#endregion
		#region Updating

		/// <summary>Runs the update pass of the command items among items.</summary>
		internal static void UpdateItems(ToolStripItemCollection items) {
			// Copied first because updates can insert and remove generated items in this same
			// collection.
			ToolStripItem[] all = new ToolStripItem[items.Count];
			items.CopyTo(all, 0);
			foreach (ToolStripItem item in all)
				UpdateItem(item, false);
		}

		static void UpdateItem(ToolStripItem item, bool loadItems) {
			Binding b;
			if (item.IsDisposed || !smBindings.TryGetValue(item, out b) || b.Generated || b.Updating)
				return;
			Command command = b.Command;
			CommandContext cc = new CommandContext(command, item, true, b.Argument ?? command.DefaultArgument);
			ToolStripComboBox combo = item as ToolStripComboBox;
			// Combo boxes ask for entries when their list opens, or until entries have arrived
			// once.
			cc.LoadNewItems = combo != null && (loadItems || !b.ItemsLoaded);
			b.Updating = true;
			try {
				bool handled = CommandRouter.Route(b.Responder, cc);
				ToolStripDropDownItem owner = b.Owner ? (ToolStripDropDownItem)item : null;
				bool container = owner != null && owner.DropDownItems.Cast<ToolStripItem>().Any(i => !(i is Placeholder));
				// An unhandled command is disabled, except an owner whose drop-down has real
				// items: such a submenu stays enabled though no responder knows it.
				cc.Enabled = handled ? cc.Enabled : container;
				command.Enabled = cc.Enabled;
				if (!(item is LabeledNumericUpDownToolStripHost))
					item.Enabled = cc.Enabled;
				bool check = cc.Checked && command.HighlightCheckedState;
				if (item is ToolStripMenuItem)
					((ToolStripMenuItem)item).Checked = check;
				else if (item is ToolStripButton)
					((ToolStripButton)item).Checked = check;
				item.ToolTipText = cc.ToolTipText ?? command.ToolTipText;
				if (combo != null)
					UpdateCombo(combo, cc, b);
				else if (item is LabeledNumericUpDownToolStripHost)
					((LabeledNumericUpDownToolStripHost)item).Update(cc);
				else {
					string title = cc.Checked && command.CheckedMenuTitle != null ? command.CheckedMenuTitle : command.MenuTitle;
					// Text precedence is the routed caption, then the caption given at placement,
					// then the command's Caption, then the checked or plain title.
					item.Text = cc.Caption ?? b.Caption ?? command.Caption ?? title;
					// An owner expands only while its drop-down is closed. Any other item expands
					// only as a menu item already placed, since Expand inserts into
					// item.Owner.Items.
					if (owner != null ? !owner.DropDown.Visible : item is ToolStripMenuItem && item.Owner != null)
						Expand(item, b, cc.Items);
				}
				if (owner != null)
					EnsureOpenable(owner);
			}
			finally {
				// Reset even when a responder throws, or the item would never update again.
				b.Updating = false;
			}
		}

		static void UpdateCombo(ToolStripComboBox combo, CommandContext cc, Binding b) {
			if (cc.Items != null) {
				combo.Items.Clear();
				foreach (object o in cc.Items)
					combo.Items.Add(o);
				b.ItemsLoaded = true;
			}
			// While the user types or picks, selection and text are left alone; only the entries
			// may be replaced.
			if (combo.Focused || combo.DroppedDown)
				return;
			// A string value makes the box editable; any other value makes it a pick list.
			ComboBoxStyle style = cc.Value is string ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			if (combo.DropDownStyle != style)
				combo.DropDownStyle = style;
			int index = -1;
			for (int i = 0; i < combo.Items.Count && index < 0; i++)
				if (Equals(ValueOf(combo.Items[i]), cc.Value))
					index = i;
			if (combo.SelectedIndex != index)
				combo.SelectedIndex = index;
			// An editable box shows a value missing from its list as text; a pick list is left
			// with nothing selected.
			if (index < 0 && style == ComboBoxStyle.DropDown)
				combo.Text = (string)cc.Value;
		}

		/// <summary>
		/// Shows one menu item per entry of entries in place of item (item itself, disabled, when there are none); a submenu
		/// item that owns its drop-down shows them in its drop-down.
		/// </summary>
		static void Expand(ToolStripItem item, Binding b, System.Collections.IEnumerable entries) {
			ToolStripItemCollection items = b.Owner ? ((ToolStripDropDownItem)item).DropDownItems : item.Owner.Items;
			// Previous entries are removed first, so repeated updates don't pile them up.
			foreach (ToolStripItem old in b.Expanded)
				items.Remove(old);
			b.Expanded.Clear();
			// With null entries the item shows as itself; an empty list instead shows it disabled.
			if (entries == null) {
				item.Available = true;
				return;
			}
			// Entries go at the top of an owner's drop-down, or right after item in order: an item
			// at index 3 with two entries puts them at 4 and 5.
			int index = b.Owner ? -1 : items.IndexOf(item);
			foreach (object entry in entries) {
				ToolStripMenuItem generated = new ToolStripMenuItem(entry.ToString());
				// Each entry runs the command with its DialogItem value, or with the entry itself,
				// and shows entry.ToString().
				Binding g = b.Command.Bind(generated, b.Responder, ValueOf(entry), null);
				g.Generated = true;
				generated.Click += OnItemClick;
				items.Insert(++index, generated);
				b.Expanded.Add(generated);
			}
			if (b.Owner)
				return;
			// The item hides while entries stand in for it.
			item.Available = b.Expanded.Count == 0;
			if (item.Available)
				item.Enabled = false;
		}

		#endregion
	}
}
