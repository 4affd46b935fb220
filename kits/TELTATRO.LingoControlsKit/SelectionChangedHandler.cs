/*
 * Declares a callback that receives the object that now has focus.
 */
namespace TELTATRO.LingoControlsKit
{
	public delegate void SelectionChangedHandler(object focused);
}
