/*
 * A WPF user control that hands one Term to each of its child editing controls, so all of them
 * edit the same object; Phrase reads through to that term.
 */
using System.Windows.Controls;
using System.Windows;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using TELTATRO.SqlKit;


namespace TELTATRO.LingoTermbaseKit
{
	/// <summary>
	/// Interaction logic for LingoTermbaseTermSpecificContentControl.xaml
	/// </summary>
	public partial class LingoTermbaseTermSpecificContentControl : UserControl
	{
		private Term mTerm;
		public Term Term
		{
			get { return mTerm; }
			set
			{
				// The child controls get the term only through this setter; the blank Term made in
				// the constructor is never passed to them.
				mTerm = value;
				mExampleTextBox.Term = value;
				mUsageComboBox.Term = value;
				mTermSourceComboBox.Term = value;
				mProjectComboBox.Term = value;
				mCustomerComboBox.Term = value;
				mGenderComboBox.Term = value;
				mLocationComboBox.Term = value;
				mTypeComboBox.Term = value;
				mGeographicalUsageComboBox.Term = value;
			}
		}

		public string Phrase
		{
			get { return mTerm.Phrase; }
		}

		public LingoTermbaseTermSpecificContentControl() 
		{
			// Creating a blank Term first keeps Phrase from reading through a null field before
			// any Term is assigned.
			mTerm = new Term();
			InitializeComponent();
		}
	}
}
