using System;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A split container that can follow its shape (side by side when wide, stacked when tall)
	/// and remember its splitter position in the registry.
	/// </summary>
	public class CustomSplitContainer : SplitContainer {
		/// <summary>A split container that stores its splitter position when moved, if it has a <see cref="RegistryName"/>.</summary>
		public CustomSplitContainer() {
			SplitterMoved += delegate {
				if (!string.IsNullOrEmpty(RegistryName) && IsHandleCreated)
					Registry.Shared.Set(RegistryName, SplitterDistance);
			};
		}

		/// <summary>Whether the orientation follows the shape: vertical splitter when wider than high.</summary>
		public bool AutoChangeLayout { get; set; }

		/// <summary>The registry value (below the program's settings) holding the splitter position; null stores nothing.</summary>
		public string RegistryName { get; set; }

		/// <summary>Restores the stored splitter position.</summary>
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
			if (string.IsNullOrEmpty(RegistryName))
				return;
			int distance = Registry.Shared.GetInt(RegistryName, -1);
			if (distance > 0 && distance < (Orientation == Orientation.Vertical ? Width : Height))
				SplitterDistance = distance;
		}


		/// <summary>Switches the orientation when <see cref="AutoChangeLayout"/> is set.</summary>
		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged(e);
			if (!AutoChangeLayout || Width == 0 || Height == 0)
				return;
			Orientation wanted = Width >= Height ? Orientation.Vertical : Orientation.Horizontal;
			if (Orientation != wanted)
				Orientation = wanted;
		}
	}
}
