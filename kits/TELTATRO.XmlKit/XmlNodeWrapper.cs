using System;
using System.Xml;

using TELTATRO.CoreKit;

namespace TELTATRO.XmlKit {
	/// <summary>
	/// Wraps a node with a namespace manager that knows the TorbeTra prefix;
	/// its static methods are the static forms of the node helpers in ExtensionMethods.
	/// </summary>
	public class XmlNodeWrapper {
		/// <summary>Wraps node.</summary>
		public XmlNodeWrapper(XmlNode node) {
			Node = node;
			NamespaceManager = new XmlNamespaceManager((node as XmlDocument ?? node.OwnerDocument).NameTable);
			NamespaceManager.AddNamespace("TorbeTra", XmlDocumentWrapper.TorbeTraURI);
		}

		/// <summary>The wrapped node.</summary>
		public XmlNode Node { get; }

		/// <summary>Namespace manager for XPath queries on Node, with the TorbeTra prefix.</summary>
		public XmlNamespaceManager NamespaceManager { get; }

		#region static helpers

		/// <summary>See ExtensionMethods.AddChild.</summary>
		public static XmlNode AddChild(XmlNode node, string name) => node.AddChild(name);

		/// <summary>See ExtensionMethods.AquireChild.</summary>
		public static XmlNode AquireChild(XmlNode node, string name) => node.AquireChild(name);

		/// <summary>See ExtensionMethods.LookupChild.</summary>
		public static XmlNode LookupChild(XmlNode node, string name) => node.LookupChild(name);

		/// <summary>See ExtensionMethods.LookupChildren.</summary>
		public static XmlNodeList LookupChildren(XmlNode node, string name) => node.LookupChildren(name);

		/// <summary>See ExtensionMethods.LookupChildWithAttribute.</summary>
		public static XmlNode LookupChildWithAttribute(XmlNode node, string name, string attr, string value) => node.LookupChildWithAttribute(name, attr, value);

		/// <summary>See ExtensionMethods.LookupDecendant.</summary>
		public static XmlNode LookupDecendant(XmlNode node, string name) => node.LookupDecendant(name);

		/// <summary>See ExtensionMethods.LookupDecendants.</summary>
		public static XmlNodeList LookupDecendants(XmlNode node, string name) => node.LookupDecendants(name);

		/// <summary>See ExtensionMethods.GetAttributeString.</summary>
		public static string GetAttributeString(XmlNode node, string name, string defaultValue) => node.GetAttributeString(name, defaultValue);

		/// <summary>The attribute as a bool ("True"/"false"...), or defaultValue.</summary>
		public static bool GetAttributeBool(XmlNode node, string name, bool defaultValue) {
			return bool.TryParse(node.GetAttributeString(name), out bool value) ? value : defaultValue;
		}

		/// <summary>See ExtensionMethods.SetAttributeString.</summary>
		public static void SetAttributeString(XmlNode node, string name, string value) => node.SetAttributeString(name, value);

		/// <summary>See ExtensionMethods.SetAttribute.</summary>
		public static void SetAttribute(XmlNode node, string name, object value) => node.SetAttribute(name, value);

		/// <summary>See ExtensionMethods.SetAttribute (url relative to folder).</summary>
		public static void SetAttribute(XmlNode node, string name, IUrl folder, IUrl url) => node.SetAttribute(name, folder, url);

		/// <summary>Removes the attribute.</summary>
		public static void RemoveAttribute(XmlNode node, string name) {
			((XmlElement)node).RemoveAttribute(name);
		}

		/// <summary>The diff status kept in the node's TorbeTra:diffStatus attribute (None if absent).</summary>
		public static XmlDiffStatus GetDiffStatus(XmlNode node) {
			return Enum.TryParse(node.GetTorbeTraAttributeString("diffStatus", null), true, out XmlDiffStatus status) ? status : XmlDiffStatus.None;
		}

		#endregion
	}
}
