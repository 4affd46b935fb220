using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TELTATRO.LingoControlsKit {
	/// <summary>
	/// Bulk additions to the observable collections the segment grids show.
	/// </summary>
	public static class ObservableCollectionExtensions {
		/// <summary>Adds items at the end, in order.</summary>
		public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items) {
			foreach (T item in items)
				collection.Add(item);
		}
	}
}
