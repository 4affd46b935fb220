using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Shared resources of the program: icons from the assemblies and the <see cref="AppKit.ExternalImageManager"/>.
	/// </summary>
	public class ApplicationResources {
		readonly Dictionary<string, Icon> mIcons = new Dictionary<string, Icon>();

		/// <summary>The resources of the program.</summary>
		public static ApplicationResources Shared { get; } = new ApplicationResources();

		/// <summary>The shared image manager (<see cref="AppKit.ExternalImageManager.Shared"/>).</summary>
		public ExternalImageManager ExternalImageManager {
			get { return ExternalImageManager.Shared; }
		}

		/// <summary>
		/// The icon embedded in type's assembly as name (or name.ico) in type's namespace, e.g. "Application.Icon";
		/// loaded once; null when there is none.
		/// </summary>
		public Icon GetSharedIcon(Type type, string name) {
			string key = type.FullName + "/" + name;
			Icon icon;
			lock (mIcons) {
				if (!mIcons.TryGetValue(key, out icon)) {
					using (Stream stream = type.Assembly.GetManifestResourceStream(type, name) ?? type.Assembly.GetManifestResourceStream(type, name + ".ico"))
						icon = stream == null ? null : new Icon(stream);
					mIcons[key] = icon;
				}
			}
			return icon;
		}
	}
}
