using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using TELTATRO.XmlTextKit;
using TELTATRO.XmlKit;
using TELTATRO.XliffKit;
using Microsoft.Windows.Controls.Ribbon;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.ControlsKit;
using TELTATRO.XmlTextApi;
using TELTATRO.LingoMdiEditorApi;

namespace TELTATRO.LingoMdiEditorKit
{
	#region Lingo RIBBON (Dynamic ribbon from XML)
	/// <summary>
	/// Interaction logic for LingoRibbon.xaml
	/// </summary>
	public partial class LingoRibbon : Ribbon
	{

		/// <summary>
		/// Stays null until AddTranslationMemoryForEdit runs, so EditDbNames returns null before
		/// then.
		/// </summary>
		private List<string> mEditDbNames;

		/// <summary>
		/// Read the number of translation memory buttons
		/// </summary>
		public int NumTMButtons 
		{
			get 
			{
				// Assumes the first item of EditTranslationMemory is a RibbonMenuButton, or the
				// cast throws; the count reflects the items added by AddTranslationMemoryForEdit.
				return ((RibbonMenuButton)EditTranslationMemory.Items[0]).Items.Count; 
			}
		}

		/// <summary>
		/// Gets a list of TMX file names to edit.
		/// </summary>
		public List<string> EditDbNames { get { return mEditDbNames; } }

		/// <summary>
		/// Default constructor
		/// </summary>
		public LingoRibbon()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Aligns hover of the mouse for inserting tables to the table part
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void InsertTableGallery_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			XmlTextViewModel.InsertTableGallery_PreviewMouseMove(sender,e);
		}

		/// <summary>
		/// Handles selecting the insert table
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void InsertTableGalleryItem_Selected(object sender, RoutedEventArgs e)
		{
			XmlTextViewModel.InsertTableGalleryItem_Selected(sender, e);
		}

		/// <summary>
		/// Process the translation memories in order and add those menu items for the editing TM menu with the
		/// given connection strings
		/// </summary>
		/// <param name="dbNames"></param>
		/// <param name="connections"></param>
		public void AddTranslationMemoryForEdit(List<string> dbNames, List<IUrl> connections)
		{
			((RibbonMenuButton)EditTranslationMemory.Items[0]).Items.Clear();
			// connections is indexed in step with dbNames, so it needs at least as many entries or
			// the lookup throws.
			int cnt = 0;
			foreach (string TMname in dbNames)
			{
				RibbonMenuItem menu = new RibbonMenuItem();
				menu.Header = TMname;
				menu.ToolTipTitle = connections[cnt].ToString();
				// Only the name "TMX" gets a ".db" suffix, so "TMX" connects as "TMX.db"; other
				// names pass through unchanged.
				if (TMname == "TMX") 
				    menu.DataContext = LingoViewModel.EditTranslationMemoryCon(connections[cnt],TMname+".db");
				else 
				    menu.DataContext = LingoViewModel.EditTranslationMemoryCon(connections[cnt],TMname);
				((RibbonMenuButton)EditTranslationMemory.Items[0]).Items.Add(menu);
				++cnt;
			}
			// The same list passed in is kept, so later changes by the caller show through
			// EditDbNames.
			mEditDbNames = dbNames;

		}


	}
	#endregion
}
