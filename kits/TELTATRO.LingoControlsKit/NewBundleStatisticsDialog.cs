/*
 * Shows segment and word counts per match category for a new bundle. Categories maps each
 * StatisticsRow to its display label. On activation the designer's placeholder panel is replaced
 * by a BundleStatisticsDataGridView built with this dialog. LoadData fills a grid from the project
 * report, either from its summary table or, when FilesForStatistics is set, by summing the rows of
 * each file's section. The rows shown depend on the TM connections, the exact-only flag and the
 * fuzzy threshold.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.LingoProjectKit;

namespace TELTATRO.LingoControlsKit
{
	public class NewBundleStatisticsDialog : Dialog
	{
		/// <summary>
		/// When true, LoadData adds no fuzzy band rows, whatever the threshold.
		/// </summary>
		private bool			mOnlyExact;
		private IContainer		components;
		private Panel			mPlaceholderPanel;
		private Button			mClose;

		private BundleStatisticsDataGridView	StatisticsTable
				{ get; set; }

		protected LingoProject Project
				  { get; set; }

		/// <summary>
		/// Null means the whole-project summary table is shown; otherwise the counts are summed
		/// over these files only.
		/// </summary>
		public IEnumerable< IUrl > FilesForStatistics
				  { get; set; }
		/// <summary>
		/// LoadData looks up each displayed row's category here, so every category it can add to
		/// its list needs a label; Other has none and is never added.
		/// </summary>
		protected IDictionary<StatisticsRow, string> Categories
				  { get; set; }

		public
		NewBundleStatisticsDialog(LingoProject p, bool onlyExact)
		{
			InitializeComponent();

			InitCategories();
			Project = p;	
			mOnlyExact = onlyExact;
		}
	  
		private void
		InitCategories()
		{
			Categories = new Dictionary<StatisticsRow, string>();
			Categories[StatisticsRow.Duplicate] = "Duplicates";
			Categories[StatisticsRow.AlreadyComplete] = "Translated";
			Categories[StatisticsRow.ContextTM] = "Context Match";
			Categories[StatisticsRow.ExactMatch] = "Exact Match";
			Categories[StatisticsRow.HighFuzzy] = "95% - 99%";
			Categories[StatisticsRow.MediumHighFuzzy] = "85% - 94%";
			Categories[StatisticsRow.MediumFuzzy] = "75% - 84%";
			Categories[StatisticsRow.LowFuzzy] = "50% - 74%";
			Categories[StatisticsRow.NoMatch] = "No Match";
			Categories[StatisticsRow.Total] = "Total";
		}
		
		protected override
		void OnDialogActivated(EventArgs e)
		{
			base.OnDialogActivated(e);

			GetSummaryNode();

			StatisticsTable = new BundleStatisticsDataGridView(this);
			ReplaceControl(mPlaceholderPanel, StatisticsTable);
		}

		private
		XmlNode GetSummaryNode()
		{
			// The element with id "summary" and its tbody is preferred. Otherwise the first tbody
			// of the first table in the body is taken by absolute path, and the result is null if
			// neither exists.
			XmlNode	summary = Project.Report.DocumentElement.LookupDecendantWithId("summary");

			if (summary == null)
			{
				summary = Project.Report.DocumentElement.SelectSingleNode("/html[1]/body[1]/table[1]/tbody[1]");
			}
			else
			{
				summary = summary.LookupDecendant("tbody");
			}
			
			return (summary);
		}

		protected override
		void OnDialogInit(EventArgs	e)
		{
			base.OnDialogInit(e);
		}

		protected override
		void OnDialogVisible(EventArgs	e)
		{
			base.OnDialogVisible(e);
		}

		protected override
		void OnSelectedIndexChanged(Control	c)
		{
			base.OnSelectedIndexChanged(c);
		}

		protected override
		void OnUpdateUI(Control	c)
		{
			base.OnUpdateUI(c);
		}
	
		protected override
		void OnValidateInput(CancelEventArgs e)
		{
			base.OnValidateInput(e);
		}

		protected override
		void OnAcceptInput(EventArgs	e)
		{
			base.OnAcceptInput(e);
		}
		
		public
		void LoadData(CustomDataGridView	grid)
		{
			// Translated, Duplicates, No Match and Total are always listed. Context and exact
			// match rows are added only when the TM controller has connections.
			var		cats = new List<StatisticsRow>();

			cats.Add(StatisticsRow.AlreadyComplete);
			if (Project.ProjectTMController != null && Project.ProjectTMController.TMConnections.Count > 0)
			{
				cats.Add(StatisticsRow.ContextTM);
				cats.Add(StatisticsRow.ExactMatch);
			}
			cats.Add(StatisticsRow.Duplicate);
			cats.Add(StatisticsRow.NoMatch);
			cats.Add(StatisticsRow.Total);
			// Each fuzzy band is added when the threshold lies below the band's upper end. For
			// example, threshold 80 adds 95-99, 85-94 and 75-84 but not 50-74. This branch reads
			// the threshold from ProjectTMController without the null check used above.
			if (!mOnlyExact)
			{
				if (Project.ProjectTMController.AcceptFuzzyThreshold < 100)
				{
					cats.Add(StatisticsRow.HighFuzzy);
				}
				if (Project.ProjectTMController.AcceptFuzzyThreshold < 95)
				{
					cats.Add(StatisticsRow.MediumHighFuzzy);
				}
				if (Project.ProjectTMController.AcceptFuzzyThreshold < 85)
				{
					cats.Add(StatisticsRow.MediumFuzzy);
				}
				if (Project.ProjectTMController.AcceptFuzzyThreshold < 75)
				{
					cats.Add(StatisticsRow.LowFuzzy);
				}
			}

			if (this.FilesForStatistics == null)
			{
				XmlNode	statTable = GetSummaryNode();
				
				// Each row's id attribute is parsed as a StatisticsRow, with Other as the default,
				// and rows outside the list are skipped. The first two cells are copied as text,
				// and the row's Tag keeps the category.
				foreach (XmlNode row in statTable.LookupDecendants("tr"))
				{
					StatisticsRow	id = row.GetAttributeEnum<StatisticsRow>("id", StatisticsRow.Other);
					
					if (cats.Contains(id))
					{
						int		r = grid.Rows.Add();

						var segments = row.SelectSingleNode("td[1]");
						var words = row.SelectSingleNode("td[2]");

						grid["Segments", r].Value = segments.InnerText;
						grid["Words", r].Value = words.InnerText;
						grid["Category", r].Value = Categories[id];
						grid.Rows[r].Tag = id;
					}
				}
			}
			else
			{
				// For each file, the div whose MadCap:originalUrl matches the file against BaseUrl
				// is found, and files without one are skipped. All tr elements with an id are
				// grouped by category across files (defaulting to ContextTM), and their first and
				// second cells are summed as ints, with 0 when unparsable. For example, ExactMatch
				// rows of 3/20 and 5/40 become one row with 8 segments and 60 words.
				var statistics = from u in FilesForStatistics
								 let l = Project.Report.DocumentElement.LookupDescendantWithAttribute("div", "MadCap:originalUrl", Project.BaseUrl, u) // Find the divs that correspond to the files
								 where l != null
								 select l.LookupDescendantsWithAttribute("tr", "id", null) into stats // Find the summary rows
								 from st in stats.Cast<XmlNode>()
								 group st by st.GetAttributeEnum<StatisticsRow>("id", StatisticsRow.ContextTM) into rowgroup
								 let seg = rowgroup.Sum(x => x.SelectSingleNode("td[1]").InnerText.GetIntValue(0))
								 let word = rowgroup.Sum(x => x.SelectSingleNode("td[2]").InnerText.GetIntValue(0))
								 select new
								 {
									 Category = rowgroup.Key,
									 SegmentCount = seg,
									 WordCount = word,
								 };

				foreach (var stat in statistics)
				{
					if (cats.Contains(stat.Category))
					{
						int r = grid.Rows.Add();

						if (stat.Category == StatisticsRow.Total)
						{
							grid["Segments", r].Value = stat.SegmentCount;
							grid["Words", r].Value = stat.WordCount;
						}
						else
						{
							grid["Segments", r].Value = stat.SegmentCount;
							grid["Words", r].Value = stat.WordCount;
						}
						
						grid["Category", r].Value = Categories[stat.Category];
						grid.Rows[r].Tag = stat.Category;
					}
				}
			}
		}

		protected override
		void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Close button is both the accept and the cancel button and returns OK, so Enter,
		/// Escape and the button all close the dialog the same way.
		/// </summary>
		private
		void InitializeComponent()
		{
			this.mPlaceholderPanel = new System.Windows.Forms.Panel();
			this.mClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mPlaceholderPanel
			// 
			this.mPlaceholderPanel.AccessibleDescription = "s";
			this.mPlaceholderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mPlaceholderPanel.Location = new System.Drawing.Point(13, 13);
			this.mPlaceholderPanel.Name = "mPlaceholderPanel";
			this.mPlaceholderPanel.Size = new System.Drawing.Size(359, 233);
			this.mPlaceholderPanel.TabIndex = 0;
			// 
			// mClose
			// 
			this.mClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mClose.Location = new System.Drawing.Point(297, 252);
			this.mClose.Name = "mClose";
			this.mClose.Size = new System.Drawing.Size(75, 23);
			this.mClose.TabIndex = 1;
			this.mClose.Text = "Close";
			this.mClose.UseVisualStyleBackColor = true;
			// 
			// NewBundleStatisticsDialog
			// 
			this.AcceptButton = this.mClose;
			this.CancelButton = this.mClose;
			this.ClientSize = new System.Drawing.Size(384, 287);
			this.Controls.Add(this.mClose);
			this.Controls.Add(this.mPlaceholderPanel);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 325);
			this.Name = "NewBundleStatisticsDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Tag = "j";
			this.Text = "Statistics for the new bundle";
			this.ResumeLayout(false);
		}
	}
}
