// TELTATRO.AppKit.Layered: a namespace that TELTATRO.LingoControlsKit's ExtensionMethods imports; nothing of it is used.
namespace TELTATRO.AppKit.Layered {
}
