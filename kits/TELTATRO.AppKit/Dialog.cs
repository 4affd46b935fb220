using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The base of the program's dialogs and of the pages of wizards and properties dialogs.
	/// Controls named sync_&lt;path&gt; (sync_attribute_Name is the path attribute/Name) are loaded from the root dialog's
	/// PropertyBag (else its PropertyHolder, else GetDefaultValue) and saved back by SaveToPropertyBag.
	/// Clicks, selections and value changes of the controls come to OnControlClicked, OnSelectedIndexChanged and OnValueChanged,
	/// then OnUpdateUI runs over the dialog tree. The AcceptButton validates (OnValidateInput) and accepts (OnAcceptInput).
	/// With EnableBackgroundThread, OnDoBackgroundThreadTask runs on a worker thread once the dialog shows; the dialog is
	/// the host of its ExecContext (log, status lines, abort).
	/// </summary>
	public class Dialog : Form, IExecContextHost, IResponder {
		const string SyncPrefix = "sync_";
		static readonly object smMissing = new object();
		static readonly object smAsIs = new object();

		readonly List<Dialog> mPages = new List<Dialog>();
		readonly HashSet<Control> mHooked = new HashSet<Control>();
		readonly HashSet<Control> mRestored = new HashSet<Control>();
		readonly Dictionary<Control, Dictionary<string, object>> mControlProperties = new Dictionary<Control, Dictionary<string, object>>();
		readonly Dictionary<Control, object> mLoadedValues = new Dictionary<Control, object>();
		readonly Dictionary<Control, object> mAppliedValues = new Dictionary<Control, object>();
		readonly UserAssistent mUA = new UserAssistent();
		Dialog mParentDialog;
		Control mCaller;
		Registry mRegistry;
		ExecContext mExecContext;
		System.Windows.Forms.Timer mRunningTimer;
		Exception mThreadException;
		volatile bool mUserAborted;
		volatile bool mThreadRunning;
		readonly Dictionary<Control, DialogResult> mButtonResults = new Dictionary<Control, DialogResult>();
		DialogResult? mClickResult;
		bool mInitialized;
		bool mVisibleRaised;
		bool mInUpdateUI;
		bool mClosed;

		/// <summary>A dialog centred on its owner.</summary>
		public Dialog() {
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ReportBackgroundThreadExceptions = true;
		}

		#region Structure and state

		/// <summary>The control the dialog was run for (a page answers its parent's; an embedded dialog its parent control).</summary>
		public Control Caller {
			get {
				if (mCaller != null)
					return mCaller;
				if (mParentDialog != null)
					return mParentDialog.Caller;
				return TopLevel ? Owner : Parent;
			}
			set { mCaller = value; }
		}

		/// <summary>Whether this dialog is not a page of another.</summary>
		public bool IsRootDialog {
			get { return mParentDialog == null; }
		}

		/// <summary>The dialog at the top of the page tree (this one when it is no page).</summary>
		public Dialog RootDialog {
			get {
				Dialog d = this;
				while (d.mParentDialog != null)
					d = d.mParentDialog;
				return d;
			}
		}

		/// <summary>The wizard this dialog is a page of (or is), else null.</summary>
		public WizardDialog WizardDialog {
			get { return RootDialog as WizardDialog; }
		}

		/// <summary>The values of the sync_ controls of the dialog tree (set on the root).</summary>
		public PropertyBag PropertyBag { get; set; }

		/// <summary>The bag the values are saved to when the dialog is accepted (set on the root), or null.</summary>
		public PropertyBag AcceptPropertyBag { get; set; }

		/// <summary>Whether only the values that changed are saved to the AcceptPropertyBag.</summary>
		public bool MinimizeAcceptPropertyBag { get; set; }

		/// <summary>
		/// The object whose properties the sync_ controls show (set on the root), e.g. an editor.
		/// Without an AcceptPropertyBag, each change is applied to it at once (as an undoable operation when it is an IOperationOriginator).
		/// </summary>
		public IPropertyHolder PropertyHolder { get; set; }

		/// <summary>Above 0 while controls are set by the program; their events are then ignored.</summary>
		public int InSetControl { get; set; }

		/// <summary>Whether the dialog is only previewed (shown without its data).</summary>
		public bool PreviewMode { get; set; }

		/// <summary>The help topic of the dialog.</summary>
		public string HelpSystemCSHID { get; set; }

		/// <summary>Tells and asks the user.</summary>
		public UserAssistent UA {
			get { return mUA; }
		}

		/// <summary>The settings of this kind of dialog (Dialogs/&lt;type name&gt; in the program's settings).</summary>
		protected Registry Registry {
			get {
				if (mRegistry == null)
					mRegistry = new Registry(TELTATRO.CoreKit.Registry.Shared, "Dialogs/" + GetType().Name);
				return mRegistry;
			}
		}

		/// <summary>The editor the dialog was run for, or null.</summary>
		public Editor FindCallerEditor() {
			return CommandRouter.FindEditor(Caller);
		}

		internal bool IsInitialized {
			get { return mInitialized; }
		}

		/// <summary>Makes page a page of this dialog, hosted inside it.</summary>
		internal void AttachPage(Dialog page) {
			page.mParentDialog = this;
			mPages.Add(page);
			page.TopLevel = false;
			page.FormBorderStyle = FormBorderStyle.None;
			page.Dock = DockStyle.Fill;
			page.AutoSize = false;
			page.MinimumSize = Size.Empty;
			page.MaximumSize = Size.Empty;
		}

		/// <summary>Shows this page: initialises it the first time, then raises OnDialogVisible (once) and OnDialogActivated.</summary>
		internal void ActivateAsPage() {
			EnsureInit();
			Visible = true;
			if (!mVisibleRaised) {
				mVisibleRaised = true;
				OnDialogVisible(EventArgs.Empty);
			}
			OnDialogActivated(EventArgs.Empty);
			if (EnableBackgroundThread && BackgroundThread == null)
				StartBackgroundThread();
		}

		/// <summary>Runs OnValidateInput of this page.</summary>
		internal void ValidateAsPage(CancelEventArgs e) {
			OnValidateInput(e);
		}

		/// <summary>The pages checked by OnValidateInput when the dialog is accepted.</summary>
		internal virtual IEnumerable<Dialog> ValidatedPages {
			get { return mPages.Where(p => p.mInitialized); }
		}

		/// <summary>Runs after the root dialog's OnDialogInit (hosts show their first page).</summary>
		internal virtual void AfterInit() {
		}

		#endregion
		#region Running and closing

		/// <summary>Shows the dialog modally for caller (its form owns it); rethrows the background exception when <see cref="RethrowExceptions"/>.</summary>
		public DialogResult Run(Control caller) {
			Caller = caller;
			Form owner = caller == null ? null : caller.FindForm();
			while (owner != null && !owner.TopLevel)
				owner = owner.ParentForm;
			if (owner != null && owner.MdiParent != null)
				owner = owner.MdiParent;
			if (owner == null || owner == this)
				owner = Form.ActiveForm == this ? null : Form.ActiveForm;
			DialogResult result = owner == null ? ShowDialog() : ShowDialog(owner);
			if (owner != null)
				owner.Activate(); // gives the keyboard back to the owner's active editor: Mono leaves that to a window manager
			if (RethrowExceptions && mThreadException != null)
				ExceptionDispatchInfo.Capture(mThreadException).Throw();
			return result;
		}

		/// <summary>
		/// The result of the dialog. While the click of one of its buttons that has a result is handled, the result the dialog closes
		/// with once the click is done (the button's own until the click sets another, None to stay open), as on .NET; Mono closes a
		/// modal form as soon as its result is set.
		/// </summary>
		public new DialogResult DialogResult {
			get { return mClickResult ?? base.DialogResult; }
			set {
				if (mClickResult.HasValue)
					mClickResult = value;
				else
					base.DialogResult = value;
			}
		}

		/// <summary>Closes the root dialog with OK.</summary>
		public void CloseDialog() {
			CloseDialog(DialogResult.OK);
		}

		/// <summary>Closes the root dialog with result.</summary>
		public void CloseDialog(DialogResult result) {
			Dialog root = RootDialog;
			if (root != this) {
				root.CloseDialog(result);
				return;
			}
			if (InvokeRequired) {
				OnUIThread(() => CloseDialog(result));
				return;
			}
			if (IsDisposed)
				return;
			if (Modal) {
				if (DialogResult != result)
					DialogResult = result;
			} else if (TopLevel) {
				Close();
			}
		}

		/// <summary>Initialises the dialog tree the first time it loads.</summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			EnsureInit();
			if (IsRootDialog && !TopLevel)
				RaiseVisible();
		}

		/// <summary>Raises OnDialogVisible and OnDialogActivated, then starts the background thread.</summary>
		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			if (IsRootDialog)
				RaiseVisible();
		}

		/// <summary>While background work runs, closing only asks it to stop.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			if (IsWorking && (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)) {
				RequestAbort();
				e.Cancel = true;
			}
			base.OnFormClosing(e);
		}

		/// <summary>Marks the dialog closed: work ending later is not reported any more.</summary>
		protected override void OnFormClosed(FormClosedEventArgs e) {
			mClosed = true;
			base.OnFormClosed(e);
		}

		/// <summary>Releases the timer and the settings key.</summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (mRunningTimer != null)
					mRunningTimer.Dispose();
				if (mRegistry != null)
					mRegistry.Dispose();
			}
			base.Dispose(disposing);
		}

		void EnsureInit() {
			if (mInitialized)
				return;
			mInitialized = true;
			InSetControl++;
			try {
				LoadSettings();
				LoadValues();
			} finally {
				InSetControl--;
			}
			OnDialogInit(EventArgs.Empty);
			HookControl(this);
			AfterInit();
		}

		void RaiseVisible() {
			if (mVisibleRaised)
				return;
			mVisibleRaised = true;
			OnDialogVisible(EventArgs.Empty);
			OnDialogActivated(EventArgs.Empty);
			UpdateUITree(null);
			if (EnableBackgroundThread && BackgroundThread == null)
				StartBackgroundThread();
		}

		#endregion
		#region Overridables

		/// <summary>Called once before the dialog first shows, after its values are loaded.</summary>
		protected virtual void OnDialogInit(EventArgs e) {
		}

		/// <summary>Called once when the dialog (or page) first shows.</summary>
		protected virtual void OnDialogVisible(EventArgs e) {
		}

		/// <summary>Called when the dialog shows, and each time a page is selected.</summary>
		protected virtual void OnDialogActivated(EventArgs e) {
		}

		/// <summary>A button or check box was clicked; true when handled.</summary>
		protected virtual bool OnControlClicked(Control c) {
			return false;
		}

		/// <summary>The selection of a list, combo box or grid changed; by default a value change.</summary>
		protected virtual void OnSelectedIndexChanged(Control c) {
			OnValueChanged(c);
		}

		/// <summary>The value of c changed; a sync_ control's value goes to the PropertyHolder at once when there is no AcceptPropertyBag.</summary>
		protected virtual void OnValueChanged(Control c) {
			Dialog root = RootDialog;
			if (root.AcceptPropertyBag == null && root.PropertyHolder != null)
				RunOperation(c);
		}

		/// <summary>Refreshes the state of the controls after c (or null: anything) changed.</summary>
		protected virtual void OnUpdateUI(Control c) {
		}

		/// <summary>Checks the input when the dialog is accepted; set e.Cancel to refuse.</summary>
		protected virtual void OnValidateInput(CancelEventArgs e) {
		}

		/// <summary>Accepts the input: saves the values to the AcceptPropertyBag and the settings, and closes the root with OK.</summary>
		protected virtual void OnAcceptInput(EventArgs e) {
			if (IsRootDialog && AcceptPropertyBag != null)
				SaveToPropertyBag(AcceptPropertyBag);
			SaveSettings();
			if (IsRootDialog)
				CloseDialog(DialogResult.OK);
		}

		/// <summary>The value a sync_ control gets when neither the bag nor the settings have one; null leaves it as designed.</summary>
		public virtual object GetDefaultValue(Control c) {
			return null;
		}

		/// <summary>The value val arrives for path; shows it in the sync_ control of path.</summary>
		protected virtual void OnSetPath(PropertyPath path, object val) {
			foreach (Control c in SyncControls()) {
				if (SyncPathOf(c).Tokens.SequenceEqual(path.Tokens)) {
					SetControl(c, val);
					return;
				}
			}
		}

		/// <summary>Restores the saved values and item lists of the controls marked savevalue / saveitems.</summary>
		protected virtual void LoadSettings() {
			foreach (Control c in AllControls(this)) {
				if (Flag(c, "saveitems") && (c is ComboBox || c is ListBox)) {
					string items = Registry.GetString(c.Name + ".Items", null);
					if (items != null) {
						IList list = ItemsOf(c);
						list.Clear();
						foreach (string s in items.Split('\n'))
							if (s.Length > 0)
								list.Add(s);
					}
				}
				if (Flag(c, "savevalue")) {
					string value = Registry.GetString(c.Name, null);
					if (value != null) {
						SetControl(c, value);
						mRestored.Add(c);
					}
				}
			}
		}

		/// <summary>Saves the values and item lists of the controls marked savevalue / saveitems.</summary>
		protected virtual void SaveSettings() {
			foreach (Control c in AllControls(this)) {
				if (!Flag(c, "savevalue") && !Flag(c, "saveitems"))
					continue;
				string value = GetControlString(c);
				if (Flag(c, "savevalue"))
					Registry.Set(c.Name, value);
				if (Flag(c, "saveitems") && (c is ComboBox || c is ListBox)) {
					StringList items = new StringList();
					if (!string.IsNullOrEmpty(value))
						items.Add(value);
					foreach (string s in GetList(c))
						items.AddUnique(s);
					items.TrimToCount(10);
					Registry.Set(c.Name + ".Items", string.Join("\n", items));
				}
			}
		}

		/// <summary>Files changed outside the program; passed on to the pages.</summary>
		public virtual void OnFileSystemChangedOutside(FileSystemEventArgs e) {
			foreach (Dialog page in mPages)
				page.OnFileSystemChangedOutside(e);
			if (IsRootDialog)
				UpdateUITree(null);
		}

		#endregion
		#region Update

		/// <summary>Runs OnUpdateUI over the whole dialog tree.</summary>
		public void UpdateUI() {
			RootDialog.UpdateUITree(null);
		}

		/// <summary>Runs OnUpdateUI(c) on this dialog and its initialised pages.</summary>
		public void UpdateUITree(Control c) {
			if (mInUpdateUI || IsDisposed)
				return;
			mInUpdateUI = true;
			try {
				OnUpdateUI(c);
				foreach (Dialog page in mPages)
					if (page.mInitialized)
						page.UpdateUITree(c);
			} finally {
				mInUpdateUI = false;
			}
		}

		#endregion
		#region Control values

		/// <summary>The value of c (see <see cref="GetControl1"/>).</summary>
		public object GetControl(Control c) {
			return GetControl1(c);
		}

		/// <summary>
		/// The value of c: Checked for check boxes, the selected item's value for lists and combo boxes (else a combo box's text),
		/// the row values joined for a grid marked valueList, else the text.
		/// </summary>
		public virtual object GetControl1(Control c) {
			CheckBox check = c as CheckBox;
			if (check != null)
				return check.Checked;
			RadioButton radio = c as RadioButton;
			if (radio != null)
				return radio.Checked;
			NumericUpDown number = c as NumericUpDown;
			if (number != null)
				return number.Value;
			ComboBox combo = c as ComboBox;
			if (combo != null) {
				if (combo.DropDownStyle == ComboBoxStyle.DropDownList)
					return ValueOf(combo.SelectedItem);
				DialogItem item = combo.SelectedItem as DialogItem;
				return item != null && item.Label == combo.Text ? item.Value : combo.Text;
			}
			ListBox list = c as ListBox;
			if (list != null)
				return ValueOf(list.SelectedItem);
			DataGridView grid = c as DataGridView;
			if (grid != null) {
				if (Flag(grid, "valuelist"))
					return string.Join(Delimiter(grid), GetList(grid));
				return grid.SelectedRows.Count == 0 ? null : RowValue(grid, grid.SelectedRows[0]);
			}
			return c.Text;
		}

		/// <summary>The value of c as text; null when it has none.</summary>
		public string GetControlString(Control c) {
			object value = GetControl(c);
			if (value == null || value == smAsIs)
				return null;
			return value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>The value of c as a boolean, or defaultValue.</summary>
		public bool GetControlBool(Control c, bool defaultValue) {
			return Value.GetBooleanValue(GetControl(c), defaultValue);
		}

		/// <summary>The value of c as a url; null when empty.</summary>
		public IUrl GetControlUrl(Control c) {
			object value = GetControl(c);
			IUrl url = value as IUrl;
			if (url != null)
				return url;
			string s = value as string;
			return string.IsNullOrEmpty(s) ? null : new Url(s);
		}

		/// <summary>Shows value in c (see <see cref="SetControl1"/>) without raising the dialog's events.</summary>
		public void SetControl(Control c, object value) {
			InSetControl++;
			try {
				SetControl1(c, value);
			} finally {
				InSetControl--;
			}
		}

		/// <summary>Shows value in c: checks, selects the list entry with that value (else sets the text), fills a valueList grid.</summary>
		public virtual void SetControl1(Control c, object value) {
			if (c is CheckBox) {
				((CheckBox)c).Checked = Value.GetBooleanValue(value, false);
			} else if (c is RadioButton) {
				((RadioButton)c).Checked = Value.GetBooleanValue(value, false);
			} else if (c is NumericUpDown) {
				NumericUpDown number = (NumericUpDown)c;
				number.Value = Math.Max(number.Minimum, Math.Min(number.Maximum, Value.GetDecimalValue(value, number.Value)));
			} else if (c is ComboBox) {
				ComboBox combo = (ComboBox)c;
				int index = ItemIndex(combo.Items, value);
				combo.SelectedIndex = index;
				if (index < 0 && combo.DropDownStyle != ComboBoxStyle.DropDownList)
					combo.Text = TextOf(value);
			} else if (c is ListBox) {
				ListBox list = (ListBox)c;
				list.SelectedIndex = ItemIndex(list.Items, value);
			} else if (c is DataGridView && Flag(c, "valuelist")) {
				DataGridView grid = (DataGridView)c;
				grid.Rows.Clear();
				foreach (string s in TextOf(value).Split(new[] { Delimiter(grid) }, StringSplitOptions.RemoveEmptyEntries))
					AddRow(grid, s);
			} else {
				c.Text = TextOf(value);
			}
		}

		/// <summary>Sets a property of c: savevalue / saveitems (remember value / list entries), valueList, delimiter, valueColumn (grids).</summary>
		public void SetControlProperty(Control c, string name, object value) {
			Dictionary<string, object> properties;
			if (!mControlProperties.TryGetValue(c, out properties))
				mControlProperties[c] = properties = new Dictionary<string, object>();
			properties[name.ToLowerInvariant()] = value;
		}

		/// <summary>Sets property of c.</summary>
		public void SetControlProperty(Control c, ControlProperties property, object value) {
			SetControlProperty(c, property.ToString(), value);
		}

		/// <summary>Saves the values of the sync_ controls of this dialog and its initialised pages to bag.</summary>
		public void SaveToPropertyBag(PropertyBag bag) {
			if (bag == null || !mInitialized)
				return;
			foreach (Control c in SyncControls()) {
				object value = GetControl(c);
				if (value != smAsIs)
					SaveToBag(c, bag, SyncPathOf(c), value);
			}
			foreach (Dialog page in mPages)
				page.SaveToPropertyBag(bag);
		}

		/// <summary>Puts the value of c at path in bag (skipped for an unchanged value when the root minimises its AcceptPropertyBag).</summary>
		public void SaveToBag(Control c, PropertyBag bag, PropertyPath path, object value) {
			Dialog root = RootDialog;
			object loaded;
			if (root.MinimizeAcceptPropertyBag && bag == root.AcceptPropertyBag && mLoadedValues.TryGetValue(c, out loaded) && Equals(loaded, value))
				return;
			bag[path] = value;
		}

		/// <summary>Applies the value of the sync_ control c: to the root's AcceptPropertyBag, else to its PropertyHolder (as an operation).</summary>
		public void RunOperation(Control c) {
			PropertyPath path = SyncPathOf(c);
			if (path == null)
				return;
			object value = GetControl(c);
			object applied;
			if (value == smAsIs || (mAppliedValues.TryGetValue(c, out applied) && Equals(applied, value)))
				return;
			mAppliedValues[c] = value;
			Dialog root = RootDialog;
			if (root.AcceptPropertyBag != null) {
				SaveToBag(c, root.AcceptPropertyBag, path, value);
				return;
			}
			IPropertyHolder holder = root.PropertyHolder;
			if (holder == null)
				return;
			IOperationOriginator originator = holder as IOperationOriginator;
			if (originator == null) {
				holder.SetProperty(path, value);
				return;
			}
			PropertyBag bag = new PropertyBag(DialogPropertyPath.Delimiter);
			bag[path] = value;
			Operation operation = originator.StartOperation("Change " + path.Last);
			operation.AddChange(new PropertyChange(holder, bag));
			operation.TryRunWithUI();
		}

		void LoadValues() {
			Dialog root = RootDialog;
			foreach (Control c in SyncControls()) {
				PropertyPath path = SyncPathOf(c);
				object value = root.PropertyBag == null ? smMissing : root.PropertyBag.TryGetProperty(path, smMissing);
				if (value == smMissing && root.PropertyHolder != null)
					value = root.PropertyHolder.TryGetProperty(path, smMissing);
				if (value == smMissing && !mRestored.Contains(c))
					value = GetDefaultValue(c) ?? smMissing;
				if (value != smMissing)
					OnSetPath(path, value);
				mLoadedValues[c] = mAppliedValues[c] = GetControl(c);
			}
		}

		IEnumerable<Control> SyncControls() {
			return AllControls(this).Where(c => SyncPathOf(c) != null);
		}

		static PropertyPath SyncPathOf(Control c) {
			string name = c.Name;
			if (name == null || !name.StartsWith(SyncPrefix, StringComparison.Ordinal))
				return null;
			return new PropertyPath(name.Substring(SyncPrefix.Length).Split(DialogPropertyPath.Delimiter));
		}

		static IEnumerable<Control> AllControls(Control parent) {
			foreach (Control c in parent.Controls) {
				yield return c;
				if (IsContainer(c))
					foreach (Control child in AllControls(c))
						yield return child;
			}
		}

		static bool IsContainer(Control c) {
			return !(c is Dialog) && !(c is IOutputControl) && (c is Panel || c is GroupBox || c is TabControl || c is SplitContainer);
		}

		bool Flag(Control c, string name) {
			return Value.GetBooleanValue(ControlProperty(c, name), false);
		}

		object ControlProperty(Control c, string name) {
			Dictionary<string, object> properties;
			object value;
			return mControlProperties.TryGetValue(c, out properties) && properties.TryGetValue(name, out value) ? value : null;
		}

		string Delimiter(Control c) {
			return Convert.ToString(ControlProperty(c, "delimiter") ?? ";");
		}

		object RowValue(DataGridView grid, DataGridViewRow row) {
			string column = ControlProperty(grid, "valuecolumn") as string;
			if (column == "rowTag")
				return row.Tag;
			return column != null ? row.Cells[column].Value : row.Cells[0].Value;
		}

		static object ValueOf(object item) {
			DialogItem di = item as DialogItem;
			return di != null ? di.Value : item;
		}

		static int ItemIndex(IList items, object value) {
			for (int i = 0; i < items.Count; i++) {
				DialogItem di = items[i] as DialogItem;
				if (di != null ? Equals(di.Value, value) : Equals(items[i], value))
					return i;
			}
			return -1;
		}

		static string TextOf(object value) {
			IUrl url = value as IUrl;
			if (url != null)
				return url.ToUIString();
			return value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		#endregion
		#region Lists and grids

		/// <summary>Empties the list of a combo box, list box or grid.</summary>
		public void ClearList(Control c) {
			DataGridView grid = c as DataGridView;
			if (grid != null)
				grid.Rows.Clear();
			else
				ItemsOf(c).Clear();
		}

		/// <summary>Adds items to the list of c, emptying it first when clear.</summary>
		public void AddList(Control c, IEnumerable<DialogItem> items, bool clear) {
			DialogItem[] array = items.ToArray();
			IList list = ItemsOf(c);
			if (clear)
				list.Clear();
			foreach (DialogItem item in array)
				list.Add(item);
		}

		/// <summary>Adds the entry value shown as label to the list of c.</summary>
		public void AddList(Control c, object value, string label) {
			ItemsOf(c).Add(new DialogItem(value, label));
		}

		/// <summary>Adds item to the list of c, as an entry (<see cref="DialogItem"/>) showing it unless it is one.</summary>
		public void AddList(Control c, object item) {
			ItemsOf(c).Add(item as DialogItem ?? new DialogItem(item, item.ToString()));
		}

		/// <summary>Adds the entry value shown as label unless the list of c has that value.</summary>
		public void AddUniqueList(Control c, object value, string label) {
			if (ItemIndex(ItemsOf(c), value) < 0)
				AddList(c, value, label);
		}

		/// <summary>Adds the entry "(as is)", which leaves the property unchanged (for several selected objects).</summary>
		public void AddAsIsList(Control c) {
			AddList(c, smAsIs, "(as is)");
		}

		/// <summary>The values of the entries of a list or combo box, or of the rows of a grid, as text.</summary>
		public StringList GetList(Control c) {
			StringList result = new StringList();
			DataGridView grid = c as DataGridView;
			IEnumerable values = grid != null ? grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => RowValue(grid, r)) : ItemsOf(c).Cast<object>().Select(ValueOf);
			foreach (object value in values)
				if (value != null && value != smAsIs)
					result.Add(value as string ?? value.ToString());
			return result;
		}

		/// <summary>Adds a row showing value (and tagged with it) to grid.</summary>
		public DataGridViewRow AddRow(DataGridView grid, object value) {
			DataGridViewRow row = grid.Rows[grid.Rows.Add()];
			row.Cells[0].Value = value is IUrl ? ((IUrl)value).ToUIString() : value;
			row.Tag = value;
			return row;
		}

		/// <summary>The value of cell as T, or T's default.</summary>
		public T GetCell<T>(DataGridViewCell cell) {
			return cell.Value is T ? (T)cell.Value : default(T);
		}

		/// <summary>Sets the value of cell.</summary>
		public void SetCell(DataGridViewCell cell, object value) {
			cell.Value = value;
		}

		/// <summary>Sets a combo box cell to the entry with value (added when missing; null is the empty entry).</summary>
		public void SetDialogItemCell(DataGridViewCell cell, object value) {
			object v = value ?? string.Empty;
			DataGridViewComboBoxCell combo = cell as DataGridViewComboBoxCell;
			if (combo != null && ItemIndex(combo.Items, v) < 0)
				combo.Items.Add(new DialogItem(v, v.ToString()));
			cell.Value = v;
		}

		static IList ItemsOf(Control c) {
			ComboBox combo = c as ComboBox;
			if (combo != null)
				return combo.Items;
			ListBox list = c as ListBox;
			if (list != null)
				return list.Items;
			throw new ArgumentException(c.Name + " has no list of entries.");
		}

		#endregion
		#region Validation

		/// <summary>Whether c has a value; if not, the user is told.</summary>
		public bool ValidateNonEmpty(Control c, string label) {
			if ((GetControlString(c) ?? "").Trim().Length > 0)
				return true;
			UA.ReportException(string.Format("{0}: please enter a value.", label));
			ShowValidationError(c);
			return false;
		}

		/// <summary>Whether c holds a valid path; if not, the user is told.</summary>
		public bool ValidatePath(Control c, string label, bool allowEmpty = false) {
			return Validate(c, new PathValidator(label, allowEmpty));
		}

		/// <summary>Whether c holds a valid full path; if not, the user is told.</summary>
		public bool ValidateAbsolutePath(Control c, string label, bool allowEmpty = false) {
			return Validate(c, new PathValidator(label, allowEmpty) { CheckAbsolute = true });
		}

		/// <summary>Whether c holds a valid file name; if not, the user is told.</summary>
		public bool ValidateFileName(Control c, string label, bool allowEmpty = false) {
			return Validate(c, new PathValidator(label, allowEmpty) { IsFileName = true });
		}

		/// <summary>Puts the focus on c, selecting its text.</summary>
		public void ShowValidationError(Control c) {
			c.Focus();
			if (c is TextBoxBase)
				((TextBoxBase)c).SelectAll();
			else if (c is ComboBox)
				((ComboBox)c).SelectAll();
		}

		bool Validate(Control c, PathValidator validator) {
			if (validator.TryValidateWithUI(GetControlString(c)))
				return true;
			ShowValidationError(c);
			return false;
		}

		#endregion
		#region Files and folders

		/// <summary>Adds the filter "All Files".</summary>
		public static void AddFilterAll(FileDialog dlg) {
			AddFilter(dlg, "All Files (*.*)|*.*");
		}

		/// <summary>Adds a filter titled title for files with extension.</summary>
		public static void AddFilterExtension(FileDialog dlg, string title, string extension) {
			AddFilterExtensionList(dlg, title, extension);
		}

		/// <summary>Adds a filter titled title for the ';'-separated extensionList.</summary>
		public static void AddFilterExtensionList(FileDialog dlg, string title, string extensionList) {
			string patterns = Url.ExtensionListToPatternList(extensionList);
			if (patterns.Length > 0)
				AddFilter(dlg, string.Format("{0} ({1})|{1}", title, patterns));
		}

		/// <summary>Opens dlg in the folder last used under name.</summary>
		public static void RestoreFileDialog(FileDialog dlg, string name) {
			string folder = TELTATRO.CoreKit.Registry.Shared.GetString("FileDialogs/" + name + "/Folder", null);
			if (folder != null && Directory.Exists(folder))
				dlg.InitialDirectory = folder;
		}

		/// <summary>Remembers the folder of dlg's file under name.</summary>
		public static void StoreFileDialog(FileDialog dlg, string name) {
			if (!string.IsNullOrEmpty(dlg.FileName))
				TELTATRO.CoreKit.Registry.Shared.Set("FileDialogs/" + name + "/Folder", Path.GetDirectoryName(dlg.FileName));
		}

		/// <summary>Opens dlg in the folder, and with the file name, last used under name.</summary>
		public static void RestoreNamedFileDialog(FileDialog dlg, string name) {
			RestoreFileDialog(dlg, name);
			string file = TELTATRO.CoreKit.Registry.Shared.GetString("FileDialogs/" + name + "/File", null);
			if (file != null)
				dlg.FileName = Path.GetFileName(file);
		}

		/// <summary>Remembers the folder and file name of dlg under name.</summary>
		public static void StoreNamedFileDialog(FileDialog dlg, string name) {
			StoreFileDialog(dlg, name);
			if (!string.IsNullOrEmpty(dlg.FileName))
				TELTATRO.CoreKit.Registry.Shared.Set("FileDialogs/" + name + "/File", dlg.FileName);
		}

		/// <summary>Lets the user pick a folder; null when cancelled.</summary>
		public static IUrl SelectFolder(IWin32Window owner, string description) {
			using (FolderBrowserDialog dlg = new FolderBrowserDialog { Description = description }) {
				if (dlg.ShowDialog(owner) != DialogResult.OK)
					return null;
				return new Url(dlg.SelectedPath) { KnownFolder = true };
			}
		}

		/// <summary>Appends text to box, as lines.</summary>
		public static void AddText(TextBoxBase box, string text) {
			box.AppendText((text ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n"));
		}

		/// <summary>Makes the name in nameControl unique in folder (appending " 2", " 3", ... to the folder name.extension); returns that folder.</summary>
		public IUrl GenerateAndSetUniqueFolder(Control nameControl, IUrl folder, string extension) {
			return GenerateUnique(nameControl, n => {
				IUrl url = folder.AddFolder(n);
				return string.IsNullOrEmpty(extension) ? url : url.ToExtension(extension);
			});
		}

		/// <summary>Makes the name in nameControl unique as a file in folder (or the folder in folderControl).</summary>
		public void GenerateAndSetUniqueFile(Control nameControl, Control folderControl, IUrl folder) {
			IUrl parent = folder ?? new Url(GetControlString(folderControl)) { KnownFolder = true };
			GenerateUnique(nameControl, parent.AddFile);
		}

		IUrl GenerateUnique(Control nameControl, Func<string, IUrl> candidate) {
			string baseName = GetControlString(nameControl) ?? "";
			string name = baseName;
			IUrl url = candidate(name);
			for (int i = 2; baseName.Length > 0 && url.DoesExist(); i++) {
				name = baseName + " " + i.ToString(CultureInfo.InvariantCulture);
				url = candidate(name);
			}
			if (name != baseName)
				SetControl(nameControl, name);
			return url;
		}

		static void AddFilter(FileDialog dlg, string filter) {
			dlg.Filter = string.IsNullOrEmpty(dlg.Filter) ? filter : dlg.Filter + "|" + filter;
		}

		#endregion
		#region Layout helpers

		/// <summary>Puts replacement where old was (bounds, anchoring, tab order) and disposes old.</summary>
		public void ReplaceControl(Control old, Control replacement) {
			Control parent = old.Parent;
			replacement.Dock = old.Dock;
			if (old.Dock == DockStyle.None)
				replacement.Anchor = old.Anchor;
			replacement.Bounds = old.Bounds;
			replacement.TabIndex = old.TabIndex;
			int index = parent.Controls.GetChildIndex(old);
			parent.Controls.Add(replacement);
			parent.Controls.SetChildIndex(replacement, index);
			parent.Controls.Remove(old);
			old.Dispose();
			if (mInitialized)
				HookControl(replacement);
		}

		/// <summary>Puts left and right side by side in a split container taking their place.</summary>
		public void WrapInVerticalSplitter(Control left, Control right) {
			WrapInSplitter(left, right, Orientation.Vertical);
		}

		/// <summary>Puts top above bottom in a split container taking their place.</summary>
		public void WrapInHorizontalSplitter(Control top, Control bottom) {
			WrapInSplitter(top, bottom, Orientation.Horizontal);
		}

		/// <summary>Adds a quick help button next to c (on its side: left or right).</summary>
		public QuickHelpFlatButton CreateQuickHelpButton(Control c, AnchorStyles side, string helpText) {
			QuickHelpFlatButton button = new QuickHelpFlatButton { HelpText = helpText, Anchor = c.Anchor };
			int width = c.AutoSize ? c.PreferredSize.Width : c.Width;
			int x = side == AnchorStyles.Left ? c.Left - button.Width - 2 : c.Left + width + 2;
			button.Location = new Point(x, c.Top + (c.Height - button.Height) / 2);
			c.Parent.Controls.Add(button);
			button.BringToFront();
			return button;
		}

		void WrapInSplitter(Control first, Control second, Orientation orientation) {
			Control parent = first.Parent;
			Rectangle bounds = Rectangle.Union(first.Bounds, second.Bounds);
			int distance = orientation == Orientation.Vertical ? first.Width : first.Height;
			SplitContainer split = new SplitContainer { Orientation = orientation, Bounds = bounds, Anchor = first.Anchor | second.Anchor, TabIndex = first.TabIndex };
			parent.Controls.Remove(first);
			parent.Controls.Remove(second);
			first.Dock = DockStyle.Fill;
			second.Dock = DockStyle.Fill;
			split.Panel1.Controls.Add(first);
			split.Panel2.Controls.Add(second);
			parent.Controls.Add(split);
			int size = orientation == Orientation.Vertical ? split.Width : split.Height;
			if (distance > split.Panel1MinSize && distance < size - split.Panel2MinSize - split.SplitterWidth)
				split.SplitterDistance = distance;
		}

		#endregion
		#region Buttons

		/// <summary>Turns the root's cancel button into a Close button.</summary>
		public void MakeCancelButtonCloseButton() {
			SetButtonText(RootDialog.CancelButton, "Close");
		}

		/// <summary>Turns the root's cancel button back into a Cancel button.</summary>
		public void MakeCancelButtonCancelButton() {
			SetButtonText(RootDialog.CancelButton, "Cancel");
		}

		/// <summary>Enables or disables the root's cancel button.</summary>
		public void EnableCancelButton(bool enable) {
			Control button = RootDialog.CancelButton as Control;
			if (button != null)
				button.Enabled = enable;
		}

		/// <summary>Enables or disables the root's accept button.</summary>
		public void EnableOkButton(bool enable) {
			Control button = RootDialog.AcceptButton as Control;
			if (button != null)
				button.Enabled = enable;
		}

		static void SetButtonText(IButtonControl button, string text) {
			Control c = button as Control;
			if (c != null)
				c.Text = text;
		}

		#endregion
		#region Events of the controls

		void HookControl(Control c) {
			if (c != this) {
				if (c is Dialog || !mHooked.Add(c))
					return;
				if (c is ButtonBase)
					c.Click += ControlClicked;
				IButtonControl button = c as IButtonControl;
				if (button != null && IsRootDialog && button.DialogResult != DialogResult.None) {
					// given once the click is handled (ControlClicked): Mono closes a modal form as soon as a button sets its result, before Click runs
					mButtonResults[c] = button.DialogResult;
					button.DialogResult = DialogResult.None;
				}
				if (c is CheckBox)
					((CheckBox)c).CheckedChanged += ControlValueChanged;
				else if (c is RadioButton)
					((RadioButton)c).CheckedChanged += ControlValueChanged;
				else if (c is ComboBox) {
					ComboBox combo = (ComboBox)c;
					combo.SelectedIndexChanged += ControlSelectionChanged;
					if (combo.DropDownStyle != ComboBoxStyle.DropDownList)
						combo.TextChanged += ControlValueChanged;
				} else if (c is ListBox)
					((ListBox)c).SelectedIndexChanged += ControlSelectionChanged;
				else if (c is DataGridView) {
					((DataGridView)c).SelectionChanged += ControlSelectionChanged;
					((DataGridView)c).CellValueChanged += ControlValueChanged;
				} else if (c is TextBoxBase)
					c.TextChanged += ControlValueChanged;
				else if (c is NumericUpDown)
					((NumericUpDown)c).ValueChanged += ControlValueChanged;
				if (!IsContainer(c))
					return;
			}
			foreach (Control child in c.Controls)
				HookControl(child);
		}

		void ControlClicked(object sender, EventArgs e) {
			if (InSetControl > 0)
				return;
			Control c = (Control)sender;
			DialogResult result;
			bool gives = mButtonResults.TryGetValue(c, out result);
			if (gives)
				mClickResult = result; // the button's result, which the click may change
			try {
				if (!OnControlClicked(c) && IsRootDialog) {
					bool accept = c == AcceptButton as Control;
					bool cancel = c == CancelButton as Control;
					if ((accept || cancel) && IsWorking) {
						RequestAbort();
						DialogResult = DialogResult.None;
					} else if (accept)
						AcceptInput();
					else if (cancel && !gives)
						CloseDialog(DialogResult.Cancel);
				}
			} finally {
				if (gives) {
					result = mClickResult.Value;
					mClickResult = null;
					if (result != DialogResult.None && !IsDisposed && base.DialogResult == DialogResult.None)
						base.DialogResult = result; // closes a modal dialog, as .NET does after the click
				}
			}
			RootDialog.UpdateUITree(c);
		}

		void ControlSelectionChanged(object sender, EventArgs e) {
			if (InSetControl > 0)
				return;
			OnSelectedIndexChanged((Control)sender);
			RootDialog.UpdateUITree((Control)sender);
		}

		void ControlValueChanged(object sender, EventArgs e) {
			if (InSetControl > 0)
				return;
			OnValueChanged((Control)sender);
			RootDialog.UpdateUITree((Control)sender);
		}

		void AcceptInput() {
			CancelEventArgs ce = new CancelEventArgs();
			foreach (Dialog page in ValidatedPages.ToList()) {
				page.OnValidateInput(ce);
				if (ce.Cancel)
					break;
			}
			if (!ce.Cancel)
				OnValidateInput(ce);
			if (ce.Cancel) {
				if (Modal && DialogResult != DialogResult.None)
					DialogResult = DialogResult.None;
				return;
			}
			foreach (Dialog page in mPages.ToList())
				if (page.mInitialized)
					page.OnAcceptInput(EventArgs.Empty);
			OnAcceptInput(EventArgs.Empty);
		}

		#endregion
		#region Background thread

		/// <summary>Whether OnDoBackgroundThreadTask runs on a worker thread once the dialog (or page) shows.</summary>
		public bool EnableBackgroundThread { get; set; }

		/// <summary>Whether cancelling aborts the worker thread instead of only asking it to stop.</summary>
		public bool AbortBackgroundThreadOnCancel { get; set; }

		/// <summary>Whether OnWhileBackgroundThreadRunning is called periodically while the thread runs.</summary>
		public bool EnableWhileBackgroundThreadRunningTimer { get; set; }

		/// <summary>Whether an exception of the thread is shown to the user (the default).</summary>
		public bool ReportBackgroundThreadExceptions { get; set; }

		/// <summary>Whether <see cref="Run"/> rethrows the exception of the thread.</summary>
		public bool RethrowExceptions { get; set; }

		/// <summary>The worker thread, once started.</summary>
		public Thread BackgroundThread { get; set; }

		/// <summary>Whether the background work stopped before its end (aborted, cancelled or failed).</summary>
		public bool Aborted { get; protected set; }

		/// <summary>Whether the background work ended with an exception.</summary>
		public bool Failed { get; protected set; }

		/// <summary>Whether the user asked to stop (shared by the dialog tree).</summary>
		public bool UserAborted {
			get { return RootDialog.mUserAborted; }
			set { RootDialog.mUserAborted = value; }
		}

		/// <summary>Whether the work stopped early or the user asked to stop.</summary>
		public bool CheckAborted() {
			return Aborted || UserAborted;
		}

		/// <summary>The context the work reports to; by default one reporting to this dialog.</summary>
		public ExecContext ExecContext {
			get { return mExecContext ?? (mExecContext = new ExecContext(this)); }
			set { mExecContext = value; }
		}

		/// <summary>The work, run on the worker thread.</summary>
		protected virtual void OnDoBackgroundThreadTask(EventArgs e) {
		}

		/// <summary>Called on the dialog's thread when the work has ended.</summary>
		protected virtual void OnBackgroundThreadFinished(EventArgs e) {
		}

		/// <summary>Called periodically while the work runs (with the timer enabled); refreshes the controls.</summary>
		protected virtual void OnWhileBackgroundThreadRunning() {
			UpdateUI();
		}

		/// <summary>Called on the worker thread when it was aborted.</summary>
		protected virtual void OnThreadAbortException(ThreadAbortException ex) {
		}

		bool IsWorking {
			get { return (mThreadRunning && BackgroundThread != null) || mPages.Any(p => p.IsWorking); }
		}

		void RequestAbort() {
			UserAborted = true;
			EnableCancelButton(false);
			foreach (Dialog d in new[] { this }.Concat(mPages))
				if (d.mThreadRunning && d.AbortBackgroundThreadOnCancel && d.BackgroundThread != null)
					d.BackgroundThread.Abort();
		}

		void StartBackgroundThread() {
			mThreadRunning = true;
			Aborted = Failed = false;
			mThreadException = null;
			if (EnableWhileBackgroundThreadRunningTimer) {
				mRunningTimer = new System.Windows.Forms.Timer { Interval = 250 };
				mRunningTimer.Tick += (sender, e) => OnWhileBackgroundThreadRunning();
				mRunningTimer.Start();
			}
			BackgroundThread = new Thread(RunBackgroundThread) { IsBackground = true, Name = GetType().Name };
			BackgroundThread.SetApartmentState(ApartmentState.STA);
			BackgroundThread.Start();
		}

		void RunBackgroundThread() {
			try {
				OnDoBackgroundThreadTask(EventArgs.Empty);
			} catch (ThreadAbortException ex) {
				Thread.ResetAbort();
				Aborted = true;
				OnThreadAbortException(ex);
			} catch (OperationCanceledException) {
				Aborted = true;
			} catch (Exception ex) {
				Aborted = Failed = true;
				mThreadException = ex;
				ExecContext.LastException = ex;
				LogEntryException le = ex as LogEntryException;
				ExecContext.LogException(le != null ? le.LogEntry : new LogEntry { Message = ex.Message });
			} finally {
				OnUIThread(FinishBackgroundThread);
			}
		}

		void FinishBackgroundThread() {
			mThreadRunning = false;
			if (mRunningTimer != null) {
				mRunningTimer.Dispose();
				mRunningTimer = null;
			}
			if (IsDisposed || RootDialog.mClosed)
				return;
			EnableCancelButton(true);
			if (Failed && ReportBackgroundThreadExceptions)
				UA.ReportException(mThreadException.Message);
			OnBackgroundThreadFinished(EventArgs.Empty);
			if (!IsDisposed)
				UpdateUI();
		}

		void OnUIThread(MethodInvoker action) {
			if (!InvokeRequired) {
				action();
				return;
			}
			try {
				BeginInvoke(action);
			} catch (InvalidOperationException) {
				// the dialog is gone
			}
		}

		#endregion
		#region Log, status and progress

		/// <summary>Where the log is shown, or null.</summary>
		public virtual IOutputControl OutputControl {
			get { return null; }
		}

		/// <summary>Where the log is shown when there is no OutputControl, or null.</summary>
		public virtual TextBox LogBox {
			get { return null; }
		}

		/// <summary>Shows the first status line, or null.</summary>
		public virtual Control StatusBox {
			get { return null; }
		}

		/// <summary>Shows the second status line, or null.</summary>
		public virtual Control StatusBox2 {
			get { return null; }
		}

		/// <summary>The first progress bar, or null.</summary>
		public virtual ProgressBar ProgressBar {
			get { return null; }
		}

		/// <summary>The second progress bar, or null.</summary>
		public virtual ProgressBar ProgressBar2 {
			get { return null; }
		}

		/// <summary>The output the first status line is also logged to ("Output"), or null.</summary>
		public virtual string CopyStatusMessagesToLog {
			get { return "Output"; }
		}

		/// <summary>The output the second status line is also logged to ("Output"), or null.</summary>
		public virtual string CopyStatus2MessagesToLog {
			get { return "Output"; }
		}

		/// <summary>Shows entry in the output pod ("Output", "erroroutput", ...); callable from any thread.</summary>
		public void Log(string pod, LogEntry entry) {
			OnUIThread(() => {
				if (OutputControl != null)
					OutputControl.Log(pod, entry);
				else if (LogBox != null)
					AddText(LogBox, (pod == "erroroutput" ? "Error: " : "") + entry + "\n");
			});
		}

		/// <summary>Shows text in the output pod.</summary>
		public void Log(string pod, string text) {
			Log(pod, new LogEntry { Message = text });
		}

		/// <summary>Shows text on status line 0 or 1 (and in the log, see CopyStatusMessagesToLog); callable from any thread.</summary>
		public void SetStatus(int line, string text) {
			OnUIThread(() => {
				Control box = line == 0 ? StatusBox : StatusBox2;
				if (box != null)
					box.Text = text;
			});
			string pod = line == 0 ? CopyStatusMessagesToLog : CopyStatus2MessagesToLog;
			if (pod != null && !string.IsNullOrEmpty(text))
				Log(pod, text);
		}

		/// <summary>Shows text on the second status line.</summary>
		public void SetStatus2(string text) {
			SetStatus(1, text);
		}

		/// <summary>Sets the first progress bar to value of maximum (0 of 0 empties it).</summary>
		public void SetProgress(int value, int maximum) {
			OnUIThread(() => SetBar(ProgressBar, value, maximum));
		}

		/// <summary>Sets the second progress bar to value of maximum.</summary>
		public void SetProgress2(int value, int maximum) {
			OnUIThread(() => SetBar(ProgressBar2, value, maximum));
		}

		/// <summary>Advances the first progress bar by delta.</summary>
		public void IncProgress(int delta) {
			OnUIThread(() => {
				ProgressBar bar = ProgressBar;
				if (bar != null)
					SetBar(bar, bar.Value + delta, bar.Maximum);
			});
		}

		static void SetBar(ProgressBar bar, int value, int maximum) {
			if (bar == null)
				return;
			if (maximum > 0 && bar.Style == ProgressBarStyle.Marquee)
				bar.Style = ProgressBarStyle.Continuous;
			bar.Maximum = Math.Max(0, maximum);
			bar.Value = Math.Max(0, Math.Min(value, bar.Maximum));
		}

		#endregion
		#region Responder

		/// <summary>Handles a command sent to the dialog; none by default.</summary>
		public virtual bool OnCommand(CommandContext cc) {
			return false;
		}

		/// <summary>The dialog itself.</summary>
		public IResponder GetFirstResponder() {
			return this;
		}

		/// <summary>The parent dialog of a page, else the responder of the caller.</summary>
		public IResponder GetNextResponder() {
			Control next = mParentDialog ?? Caller;
			return next == null ? null : CommandRouter.FindResponder(next);
		}

		#endregion
	}
}
