/*
 * Checks XmlKit's look-up and attribute-reading helpers on small XML strings parsed in memory.
 */
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using Xunit;

namespace TorbeTra.Tests.XmlKit {
	/// <summary>
	/// Look-ups by qualified name and attribute, and attribute values read as lists and urls.
	/// </summary>
	public class XmlNodeWrapperTests {
		private static XmlElement Load(string xml) {
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement;
		}

		[Fact]
		public void LooksUpNodesByQualifiedNameAndAttribute() {
			XmlElement root = Load("<Document xmlns:idPkg=\"urn:p\"><idPkg:Story src=\"a\"/><Story src=\"b\"/>"
				+ "<termEntry><descrip type=\"note\">n</descrip><descrip type=\"definition\">d</descrip></termEntry></Document>");

			// The prefixed name matches only idPkg:Story, not the unprefixed Story sibling, so one
			// node is found.
			XmlNodeList stories = root.LookupDecendants("idPkg:Story");
			XmlNode entry = XmlNodeWrapper.LookupChild(root, "termEntry");

			Assert.Equal(1, stories.Count);
			Assert.Equal("a", stories[0].GetAttributeString("src"));
			Assert.Equal("d", entry.LookupChildWithAttribute("descrip", "type", "definition").InnerText);
			// When no child has the wanted attribute value, the result is null rather than an
			// exception.
			Assert.Null(entry.LookupChildWithAttribute("descrip", "type", "subjectField"));
		}

		[Fact]
		public void ReadsAttributesAsListsAndRelativeUrls() {
			XmlElement node = Load("<PathPointType Anchor=\"10.5 -20\" src=\"Stories/Story_u1.xml\"/>");

			// The attribute is split on the given space, keeping the sign and decimal text as
			// written.
			StringList anchor = node.GetAttributeStringList("Anchor", ' ');
			// The relative src is resolved against the base URL, whose trailing slash makes it a
			// folder.
			IUrl story = node.GetAttributeUrl("src", new Url("/work/doc/"));

			Assert.Equal(new[] { "10.5", "-20" }, anchor);
			Assert.Equal("/work/doc/Stories/Story_u1.xml", story.ToString());
			// An absent attribute reads as null, not as an empty string.
			Assert.Null(node.GetAttributeString("Missing"));
		}
	}
}
