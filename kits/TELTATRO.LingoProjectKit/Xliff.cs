// TELTATRO.LingoProjectKit.Xliff: a namespace that 013's ExtensionMethods imports; nothing of it is used.
namespace TELTATRO.LingoProjectKit.Xliff {
}
