using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;


namespace TELTATRO.LingoEditorKit
{
    /// <summary>
    /// Implements visual tree navigation methods (specifically) to find an ancestor object.
    /// </summary>

    public static class Extensions_DependencyObject
    {
        /// <summary>
        /// Return the nearest Ancestor of a specified type.
        /// </summary>
        /// <typeparam name="T">The kind of ancestor to look for</typeparam>
        /// <param name="self">The visual child who's ancestor is sought</param>
        /// <returns>The visual parent of the specified type</returns>

        public static T FindAncestor<T>(this DependencyObject self) where T : class
        {
            DependencyObject _parent= self;

            // Steps up before testing, so self is never returned even when it is already a T.
            do
            {
                // Non-visual elements have no visual parent, so they climb the logical tree
                // instead.
                if(_parent is Visual || _parent is Visual3D)
                    _parent= VisualTreeHelper.GetParent(_parent);
                else
                    _parent= LogicalTreeHelper.GetParent(_parent);
            }
            while(_parent!= null && !(_parent is T));

            return _parent as T;
        }
    }
}
