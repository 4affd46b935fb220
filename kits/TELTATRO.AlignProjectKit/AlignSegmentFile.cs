/*
 * Holds one side of an alignment as an XML document. Its root carries xml:lang, OriginalFile and
 * Category attributes and one Segment child per segment. Cache reads the Segment children into an
 * in-memory list of tokenized strings plus a status per position. Uncache writes the list and the
 * statuses back as Segment elements. Edits made through the indexer, SetMinCount or LoadSegments
 * therefore reach the XML through Uncache.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.XmlKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.AppKit;

namespace TELTATRO.AlignProjectKit
{
	public class AlignSegmentFile : LingoFile
	{

		private IUrl mOriginalFile = null;
		private SegmentFileCategory mCategory = SegmentFileCategory.NotSet;


		/// <summary>
		/// Segment contents by position; position i here matches key i in Statuses.
		/// </summary>
		private List<ITokenizedString> mInternalList = new List<ITokenizedString>();
		private List<ITokenizedString> InternalList
		{
			get { return mInternalList; }
		}

		/// <summary>
		/// Upload status per segment position; a missing key is treated as New.
		/// </summary>
		private Dictionary<int, UploadStatus> mStatuses = new Dictionary<int, UploadStatus>();
		private IDictionary<int, UploadStatus> Statuses
		{
			get { return mStatuses; }
		}

		#region Pseudo-Static members

		/// <summary>
		/// Segment file extension; FilePatterns is built from it.
		/// </summary>
		public static string Extension
		{
			get { return "liseg"; }
		}

		public static string ExtensionList
		{
			get { return Extension; }
		}

		public static string FilePatterns
		{
			get { return Url.ExtensionListToPatternList(AlignSegmentFile.ExtensionList); }
		}

		#endregion

		/// <summary>
		/// Chains to the URL constructor with null, which already sets up an empty SegmentList
		/// document; the body then assigns another empty one.
		/// </summary>
		public AlignSegmentFile()
			: this(null)
		{
			XmlDocument xDoc = new XmlDocument();
			xDoc.InnerXml = "<SegmentList/>";
			Document = xDoc;
		}
		/// <summary>
		/// Loads an existing file. Otherwise it starts an empty SegmentList document and keeps the
		/// URL as SourceUrl.
		/// </summary>
		public AlignSegmentFile(IUrl url)
		{
			if (null != url && url.DoesFileExist())
			{
				Load(url);
			}
			else
			{
				XmlDocument xDoc = new XmlDocument();
				xDoc.InnerXml = "<SegmentList/>";
				Document = xDoc;
				this.SourceUrl = url;
			}
		}
		#region IList<string> Members

		/// <summary>
		/// Getting an index outside the list returns null. Setting null removes the item, shifting
		/// later items down, and is ignored past the end. Setting a value past the end pads with
		/// TokenizedString.Empty: with Count 2, setting [4] adds empties at 2, 3 and 4, then stores
		/// the value, giving Count 5.
		/// </summary>
		public ITokenizedString this[int index]
		{
			get { return (index >= 0 && index < Count ? InternalList[index] : null); }
			set
			{
				if (index < 0) return;
				// Expand the list if index exceeeds dynamic ends.
				if (null == value)
				{
					if (Count <= index)
					{
						return;
					}
					// Remove
					InternalList.RemoveAt(index);
					return;
				}
				// Expand the list with empty items up to index.
				while (Count <= index)
				{
					InternalList.Add(TokenizedString.Empty);
				}
				InternalList[index] = value;

			}
		}


		public int Count
		{
			get { return InternalList.Count; }
		}

		#endregion
		#region Added Content members

		public string Language
		{
			// Stored as the root's xml:lang attribute; null when there is no root.
			get { return (Root == null ? null : Root.GetAttributeString("xml:lang")); }
			set { if (Root == null) return; Root.SetAttributeString("xml:lang", value); }
		}


		#endregion

		/// <summary>
		/// The getter reads the root's OriginalFile attribute once and caches it in the field. The
		/// setter updates the field and, when a root exists, the attribute.
		/// </summary>
		public IUrl OriginalFile
		{
			get {
				if (null == mOriginalFile)
				{
					if (null == Root)
					{
						return null;
					}
					mOriginalFile = new Url(Root.GetAttributeString("OriginalFile"));
				}
				return mOriginalFile;
			}
			set {
				mOriginalFile = value;
				if (null == Root)
				{
					return;
				}
				Root.SetAttributeString("OriginalFile", value.ToString());
			}
		}

		public SegmentFileCategory Category
		{
			get { return mCategory; }
			set { mCategory = value; }
		}

		#region Changed AlignSegmentFile interfaces


		/// <summary>
		/// Pads with empty segments until Count reaches c and never shrinks; with Count 3 and c 5
		/// it adds two.
		/// </summary>
		public void SetMinCount(int c)
		{
			while (Count < c)
			{
				InternalList.Add(TokenizedString.Empty);
			}
		}

		#region Caching and decaching


		/// <summary>
		/// Empties the root's XML and the segment list; Statuses is left as it is.
		/// </summary>
		protected override void Clear()
		{
			if (null != Root) Root.InnerXml = "";
			InternalList.Clear();
		}

		/// <summary>
		/// Reads Category, defaulting to NotSet, then parses each Segment's inner XML as XLIFF. A
		/// missing Status attribute becomes New.
		/// </summary>
		protected override void Cache()
		{
			base.Cache();
			
			XmlNodeList segmentNodes = Root.LookupChildren("Segment");
			this.Category = Root.GetAttributeEnum<SegmentFileCategory>("Category", SegmentFileCategory.NotSet);
			foreach (XmlNode segmentNode in segmentNodes)
			{
				ITokenizedString content = TokenizedString.CreateFromXliff(segmentNode.InnerXml);
				UploadStatus uploadStatus = segmentNode.GetAttributeEnum<UploadStatus>("Status", UploadStatus.New);
				// Count is read before the Add, so the status key equals the index the new segment
				// gets.
				this.Statuses[this.Count] = uploadStatus;
				InternalList.Add(content);
			}
		}

		/// <summary>
		/// Replaces all Segment children with one per list item, in order. Status is written only
		/// when it is not New, and Cache restores that default. A null segment gives an empty
		/// Segment element.
		/// </summary>
		protected override void Uncache()
		{
			base.Uncache();
			Root.RemoveChildren("Segment");
			Root.SetAttribute("Category", this.Category);
			
			for (int i = 0; i < this.Count; i++) 
			{
				ITokenizedString segment = this[i];
				XmlElement newNode = this.Document.CreateElement("Segment");
				if (Statuses.ContainsKey(i) && Statuses[i] != UploadStatus.New)
				{
					newNode.SetAttribute("Status", this.Statuses[i]);
				}
				if (null != segment)
				{
					newNode.InnerXml = segment.XliffString;
				}
				Root.AppendChild(newNode);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Replaces the content. Clear, which also empties the root XML, runs only when segments
		/// exist; the new ones are then appended.
		/// </summary>
		public void LoadSegments(IEnumerable<ITokenizedString> segmentContents)
		{
			if (Count > 0)
			{
				Clear();
			}
			InternalList.AddRange(segmentContents);
		}

		/// <summary>
		/// Negative indices throw. An unknown index is stored as New before being returned, and
		/// there is no upper bound against Count.
		/// </summary>
		public UploadStatus GetStatusAtIndex(int index)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (!this.Statuses.ContainsKey(index))
			{
				this.Statuses[index] = UploadStatus.New;
			}

			return this.Statuses[index];
		}
		/// <summary>
		/// Accepts any non-negative index, even past Count, but Uncache writes only the indices
		/// below Count.
		/// </summary>
		public void SetStatusAtIndex(int index, UploadStatus value)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			this.Statuses[index] = value;
		}
	}

}
