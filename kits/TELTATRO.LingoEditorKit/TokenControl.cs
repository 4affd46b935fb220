/*
 * Defines a WPF inline element that shows a tag token inside a flow document as a short label,
 * with the token's full content as its tooltip. The label text and the data template used to
 * render it are chosen in OnInitialized from the token's type and name. A mouse click selects the
 * element's own content range in the hosting TokenizedTextBox.
 */
using System;
using System.Linq;
using System.Windows.Documents;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using TELTATRO.AppKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoEditorKit
{
	[Serializable]
	public class TokenUIContainer : InlineUIContainer
	{
		public ITagToken TagToken { get; set; }

		public DataTemplate AtomicTemplate { get; set; }

		public DataTemplate CloseTemplate { get; set; }

		public DataTemplate OpenTemplate { get; set; }


		public TokenUIContainer(ITagToken token, DataTemplate atomicTemplate, DataTemplate closeTemplate, DataTemplate openTemplate)
		{
			this.TagToken = token;

			this.AtomicTemplate = atomicTemplate;
			this.CloseTemplate = closeTemplate;
			this.OpenTemplate = openTemplate;
			this.FontSize = 10;
		}

		/// <summary>
		/// The label's shape follows the tag type: a closing tag gets a trailing "&gt;", an opening
		/// tag gets a leading "&lt;", and other listed types get neither. For example, name
		/// "footnote" with ID 3 gives "ft3&gt;", "&lt;ft3" or "ft3". An unlisted type gets no
		/// template but still uses the plain "{0}{1}" format.
		/// </summary>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			DataTemplate cp;
			string stag = "{0}{1}";
			switch (TagToken.Type)
			{
				case TagType.STag:
				case TagType.CLTag:
					cp = this.AtomicTemplate;
					break;
				case TagType.ETag:
					cp = this.CloseTemplate;
					stag = "{0}{1}>";
					break;
				case TagType.BTag:
					cp = this.OpenTemplate;
					stag = "<{0}{1}";
					break;
				default:
					cp = null;
					break;
			}

			string tagName;

			switch (TagToken.Name)
			{
				case "CharacterStyleRange":
					tagName = "csr";
					break;
				case "footnote":
					tagName = "ft";
					break;
				case "inline":
					tagName = "in";
					break;
				default:
					// The check is case-sensitive. The label is "mc:" plus the first character
					// after the colon, followed by the lowercased characters that are unchanged by
					// upper-casing. For "MadCap:conditionalText" this yields "mc:ct". When there
					// is no colon, IndexOf returns -1, so the slicing starts at index 0.
					if (TagToken.Name.Contains("MadCap"))
					{
						tagName = "mc:" + TagToken.Name.Substring(TagToken.Name.IndexOf(':') + 1, 1) +
							new string(TagToken.Name.Substring(TagToken.Name.IndexOf(':') + 1).Where(ch => ch.ToString().ToUpperInvariant() == ch.ToString()).ToArray())
							.ToLowerInvariant();
					}
					else
					{
						tagName = TagToken.Name;
					}
					break;
			}
			this.ToolTip = TagToken.Content;

			string s = String.Format(stag, tagName, TagToken.ID);



			Child = new ContentPresenter { Content = s, ContentTemplate = cp };

		}

		/// <summary>
		/// Walks up Paragraph, then FlowDocument, then TokenizedTextBox, so it expects to sit
		/// directly in a paragraph of a document hosted by that box. Selecting its range makes a
		/// click grab the whole token as one unit.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			System.Windows.Documents.Paragraph p = this.Parent as Paragraph;
			FlowDocument fd = p.Parent as FlowDocument;
			TokenizedTextBox tb = fd.Parent as TokenizedTextBox;

			tb.Selection.Select(this.ContentStart, this.ContentEnd);		
		}
	}
}
