// Stand-in for Lingo's FrameMaker plugin (an FDK client that FrameMaker loads from fminit/Plugins; it can't be had):
// the installer (LingoCustomInstaller, through FramePluginKit) copies this file into FrameMaker's plugin folder and
// removes it on uninstall. FrameMaker never loads it here.
namespace LingoFramePlugin {
	/// <summary>The plugin. Nothing runs in it.</summary>
	public static class Plugin {
	}
}
