// TELTATRO.AppKit.Layered: a namespace that 013's ExtensionMethods imports; nothing of it is used.
namespace TELTATRO.AppKit.Layered {
}
