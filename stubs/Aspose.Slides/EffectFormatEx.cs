// Stand-in for Aspose.Slides' effect format, over a DrawingML effectLst.
using System;
using DocumentFormat.OpenXml;

namespace Aspose.Slides.Pptx {
	/// <summary>The effects of an effect list, each as its element's xml (null when absent).</summary>
	public class EffectFormatEx {
		static readonly string[] Order = { "blur", "fillOverlay", "glow", "innerShdw", "outerShdw", "prstShdw", "reflection", "softEdge" };
		readonly Func<bool, OpenXmlElement> mHost;

		internal EffectFormatEx(Func<bool, OpenXmlElement> host) {
			mHost = host;
		}

		string Get(string name) {
			return Xml.Child(mHost(false), name)?.OuterXml;
		}

		void Set(string name, string xml) {
			OpenXmlElement e = mHost(xml != null);
			if (e != null) Xml.SetChild(e, Order, xml, name);
		}

		/// <summary>blur.</summary>
		public string BlurEffect { get { return Get("blur"); } set { Set("blur", value); } }
		/// <summary>fillOverlay.</summary>
		public string FillOverlayEffect { get { return Get("fillOverlay"); } set { Set("fillOverlay", value); } }
		/// <summary>glow.</summary>
		public string GlowEffect { get { return Get("glow"); } set { Set("glow", value); } }
		/// <summary>innerShdw.</summary>
		public string InnerShadowEffect { get { return Get("innerShdw"); } set { Set("innerShdw", value); } }
		/// <summary>outerShdw.</summary>
		public string OuterShadowEffect { get { return Get("outerShdw"); } set { Set("outerShdw", value); } }
		/// <summary>prstShdw.</summary>
		public string PresetShadowEffect { get { return Get("prstShdw"); } set { Set("prstShdw", value); } }
		/// <summary>reflection.</summary>
		public string ReflectionEffect { get { return Get("reflection"); } set { Set("reflection", value); } }
		/// <summary>softEdge.</summary>
		public string SoftEdgeEffect { get { return Get("softEdge"); } set { Set("softEdge", value); } }
	}
}
