using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using TELTATRO.CoreKit;

namespace TELTATRO.XmlKit {
	/// <summary>
	/// Extension methods for XmlNode (lookup by qualified name, typed attributes) and XDocument.
	/// </summary>
	public static class ExtensionMethods {
		#region helpers

		private static XmlDocument Doc(XmlNode node) {
			return node as XmlDocument ?? node.OwnerDocument;
		}

		private static string Literal(string s) {
			if (s.IndexOf('\'') < 0) return "'" + s + "'";
			if (s.IndexOf('"') < 0) return "\"" + s + "\"";
			return "concat('" + s.Replace("'", "',\"'\",'") + "')";
		}

		// axis::*[name()=name][@attr(=value)]; a null name matches any element, a null value any value
		private static string Step(string axis, string name, string attr, string value) {
			string step = axis + "::*";
			if (name != null) step += "[name()=" + Literal(name) + "]";
			if (attr != null) step += "[@*[name()=" + Literal(attr) + "]" + (value == null ? "" : "=" + Literal(value)) + "]";
			return step;
		}

		private static string Relative(IUrl folder, IUrl url) {
			return url.ToRelative(folder).ToString();
		}

		#endregion

		#region lookup

		/// <summary>First child element with the qualified name, or null.</summary>
		public static XmlNode LookupChild(this XmlNode node, string name) {
			return node.SelectSingleNode(Step("child", name, null, null));
		}

		/// <summary>Child elements with the qualified name.</summary>
		public static XmlNodeList LookupChildren(this XmlNode node, string name) {
			return node.SelectNodes(Step("child", name, null, null));
		}

		/// <summary>First child element (any name) whose attribute has the value, or null.</summary>
		public static XmlNode LookupChildWithAttribute(this XmlNode node, string attr, string value) {
			return node.SelectSingleNode(Step("child", null, attr, value));
		}

		/// <summary>First child element with the name whose attribute has the value, or null.</summary>
		public static XmlNode LookupChildWithAttribute(this XmlNode node, string name, string attr, string value) {
			return node.SelectSingleNode(Step("child", name, attr, value));
		}

		/// <summary>First descendant element with the qualified name, or null.</summary>
		public static XmlNode LookupDecendant(this XmlNode node, string name) {
			return node.SelectSingleNode(Step("descendant", name, null, null));
		}

		/// <summary>Descendant elements with the qualified name (like GetElementsByTagName).</summary>
		public static XmlNodeList LookupDecendants(this XmlNode node, string name) {
			return node.SelectNodes(Step("descendant", name, null, null));
		}

		/// <summary>First descendant element whose id attribute is id, or null.</summary>
		public static XmlNode LookupDecendantWithId(this XmlNode node, string id) {
			return node.SelectSingleNode(Step("descendant", null, "id", id));
		}

		/// <summary>First descendant element (name null: any) whose attribute has the value, or null.</summary>
		public static XmlNode LookupDescendantWithAttribute(this XmlNode node, string name, string attr, string value) {
			return node.SelectSingleNode(Step("descendant", name, attr, value));
		}

		/// <summary>First descendant element whose attribute holds url relative to folder, or null.</summary>
		public static XmlNode LookupDescendantWithAttribute(this XmlNode node, string name, string attr, IUrl folder, IUrl url) {
			return node.LookupDescendantWithAttribute(name, attr, Relative(folder, url));
		}

		/// <summary>Descendant elements (name null: any) having the attribute, with the value unless value is null.</summary>
		public static XmlNodeList LookupDescendantsWithAttribute(this XmlNode node, string name, string attr, string value = null) {
			return node.SelectNodes(Step("descendant", name, attr, value));
		}

		/// <summary>Nearest element, the node itself or an ancestor, that defines the attribute, or null.</summary>
		public static XmlNode LookupAncestorWithDefinedAttribute(this XmlNode node, string attr) {
			return node.SelectSingleNode(Step("ancestor-or-self", null, attr, null) + "[1]");
		}

		#endregion

		#region children

		/// <summary>Appends a new child element with the name (in the node's namespace).</summary>
		public static XmlNode AddChild(this XmlNode node, string name) {
			return node.AppendChild(Doc(node).CreateElement(name, node.NamespaceURI));
		}

		/// <summary>The first child with the name, added if missing.</summary>
		public static XmlNode AquireChild(this XmlNode node, string name) {
			return node.LookupChild(name) ?? node.AddChild(name);
		}

		/// <summary>The first child with the name and attribute value, added if missing.</summary>
		public static XmlNode AquireChildWithAttribute(this XmlNode node, string name, string attr, string value) {
			XmlNode child = node.LookupChildWithAttribute(name, attr, value);
			if (child == null) {
				child = node.AddChild(name);
				child.SetAttributeString(attr, value);
			}
			return child;
		}

		/// <summary>Appends a deep copy of child (from any document) to node.</summary>
		public static XmlNode AppendChildWithClone(this XmlNode node, XmlNode child) {
			return node.AppendChild(Doc(node).ImportNode(child, true));
		}

		/// <summary>Removes the first child with the name and attribute value.</summary>
		public static void RemoveChildWithAttribute(this XmlNode node, string name, string attr, string value) {
			XmlNode child = node.LookupChildWithAttribute(name, attr, value);
			if (child != null) node.RemoveChild(child);
		}

		/// <summary>Removes all children with the name.</summary>
		public static void RemoveChildren(this XmlNode node, string name) {
			foreach (XmlNode child in node.LookupChildren(name).Cast<XmlNode>().ToList()) {
				node.RemoveChild(child);
			}
		}

		#endregion

		#region attributes

		/// <summary>The attribute value (by qualified name), or defaultValue if missing.</summary>
		public static string GetAttributeString(this XmlNode node, string name, string defaultValue = null) {
			return node.Attributes?[name]?.Value ?? defaultValue;
		}

		/// <summary>The attribute as an integer, or defaultValue.</summary>
		public static int GetAttributeInt(this XmlNode node, string name, int defaultValue) {
			return int.TryParse(node.GetAttributeString(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
		}

		/// <summary>The attribute as an enum value (case-insensitive), or defaultValue.</summary>
		public static T GetAttributeEnum<T>(this XmlNode node, string name, T defaultValue) where T : struct {
			return Enum.TryParse(node.GetAttributeString(name), true, out T value) ? value : defaultValue;
		}

		/// <summary>The attribute split at separator (empty items dropped).</summary>
		public static StringList GetAttributeStringList(this XmlNode node, string name, char separator) {
			return new StringList(node.GetAttributeString(name), separator);
		}

		/// <summary>The attribute as a url relative to folder, or defaultValue if missing.</summary>
		public static IUrl GetAttributeUrl(this XmlNode node, string name, IUrl folder, IUrl defaultValue = null) {
			string value = node.GetAttributeString(name);
			return value == null ? defaultValue : new Url(folder, value);
		}

		/// <summary>Sets the attribute; a null value removes it.</summary>
		public static void SetAttributeString(this XmlNode node, string name, string value) {
			if (value == null) {
				((XmlElement)node).RemoveAttribute(name);
			} else {
				((XmlElement)node).SetAttribute(name, value);
			}
		}

		/// <summary>Sets the attribute to the invariant text of value; null removes it.</summary>
		public static void SetAttribute(this XmlNode node, string name, object value) {
			node.SetAttributeString(name, value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		/// <summary>Sets the attribute to url relative to folder.</summary>
		public static void SetAttribute(this XmlNode node, string name, IUrl folder, IUrl url) {
			node.SetAttributeString(name, Relative(folder, url));
		}

		/// <summary>The attribute in the TorbeTra namespace, or defaultValue.</summary>
		public static string GetTorbeTraAttributeString(this XmlNode node, string name, string defaultValue) {
			return node.Attributes?[name, XmlDocumentWrapper.TorbeTraURI]?.Value ?? defaultValue;
		}

		/// <summary>Sets the attribute in the TorbeTra namespace (prefix TorbeTra).</summary>
		public static void SetTorbeTraAttributeString(this XmlNode node, string name, string value) {
			XmlAttribute attribute = Doc(node).CreateAttribute("TorbeTra", name, XmlDocumentWrapper.TorbeTraURI);
			attribute.Value = value;
			node.Attributes.SetNamedItem(attribute);
		}

		#endregion

		/// <summary>
		/// Points the background of an image's property file (its first attribute naming an image file) at image;
		/// false when the document names no image.
		/// </summary>
		public static bool ReplaceBackgroundImage(this XmlDocument doc, IUrl image) {
			string[] extensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff", ".emf", ".wmf" };
			XmlAttribute background = doc.SelectNodes("//@*").Cast<XmlAttribute>()
				.FirstOrDefault(a => extensions.Any(e => a.Value.EndsWith(e, StringComparison.OrdinalIgnoreCase)));
			if (background == null) return false;
			background.Value = image.ToFileSystemPath();
			return true;
		}

		/// <summary>Loads the file at url into doc and returns doc.</summary>
		public static XDocument Load(this XDocument doc, IUrl url) {
			XDocument loaded = XDocument.Load(url.ToFileSystemPath());
			doc.Declaration = loaded.Declaration;
			doc.ReplaceNodes(loaded.Nodes());
			return doc;
		}
	}
}
