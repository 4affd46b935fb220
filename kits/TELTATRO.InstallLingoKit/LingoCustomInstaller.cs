/*
 * Installer hooks for the product's setup, picked up by the installer framework through
 * RunInstaller. The install step runs an optional Preinstall.bat found beside this assembly. The
 * commit step registers file extensions, configures instant messaging and adds the FrameMaker
 * plugin when it is missing. The uninstall step removes that plugin, releases the license
 * activation and deletes the saved install-state file.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using TELTATRO.CoreKit;
using TELTATRO.CustomInstallerKit;
using TELTATRO.FramePluginKit;
using TELTATRO.LicensingKit;

namespace TELTATRO.InstallLingoKit
{
	[RunInstaller(true)]
	public class LingoCustomInstaller : CustomInstaller
	{
		private string mInstallDirectory;

		public override string ProductRegistryRoot
		{
			get
			{
				return "Lingo";
			}
		}

		public override string RegistryRoot
		{
			get
			{
				return "LingoInstaller";
			}
		}

		public override string Title
		{
			get
			{
				return "Lingo Installer";
			}
		}

		public override string ApplicationExecutable
		{
			get
			{
				return "Lingo.exe";
			}
		}

		public string InstallDirectory
		{
			get
			{
				// Computed once from the installer context and cached; for an AssemblyPath of
				// C:\Apps\Lingo\Kit.dll this yields C:\Apps\Lingo.
				if (mInstallDirectory==null)
				{
					string text=Context.Parameters["AssemblyPath"];
					mInstallDirectory=Path.GetDirectoryName(text);
				}
				return mInstallDirectory;
			}
		}

		public LingoCustomInstaller()
		{
			Verbose=false;
		}

		protected override void DoCommit(IDictionary savedState)
		{
			RunInstallScript();
		}

		protected override void DoInstall(IDictionary savedState)
		{
			Assembly assembly=Assembly.GetExecutingAssembly();
			Url url=new Url(assembly.Location);
			// Preinstall.bat is looked up in the folder of this assembly, and a missing file is
			// simply skipped.
			Url url2=new Url(url.ToFolder(),"Preinstall.bat");
			if (url2.DoesFileExist())
			{
				BatchFile batchFile=new BatchFile();
				batchFile.Load(url2);
				batchFile.Run();
			}
		}

		protected override void DoRollback(IDictionary savedState)
		{
		}

		protected override void DoUninstall(IDictionary savedState)
		{
			RunUninstallScript();
		}

		protected void RunInstallScript()
		{
			LogLine("Registering file extensions...");
			LingoFileExtensions.Install();
			ConfigureInstantMessaging();
			FramePlugin framePlugin=new FramePlugin();
			bool flag=false;
			LogLine("Checking FrameMaker availability...");
			flag=framePlugin.CheckFrameMakerPluginInstalled();
			// The plugin is installed only when it is absent and some FrameMaker version is found.
			if (!flag && framePlugin.LookupHighestFrameMakerVersion()!=null)
			{
				LogLine("Installing FrameMaker plugin...");
				// Blocks, prompting again after each OK, until neither FrameMaker process is
				// running, so the plugin files are not changed under a running editor.
				while (framePlugin.IsFrameMakerRunning() || framePlugin.IsFrameMakerSGMLRunning())
				{
					UA.Format("Lingo is installing its FrameMaker plugin.\n\nPlease exit FrameMaker so that the install can proceed.");
					UA.ConfirmOK();
				}
				framePlugin.InstallFrameMakerPlugin();
			}
		}

		protected void RunUninstallScript()
		{
			FramePlugin framePlugin=new FramePlugin();
			bool flag=false;
			LogLine("Checking FrameMaker availability...");
			flag=framePlugin.CheckFrameMakerPluginInstalled();
			if (flag)
			{
				LogLine("Uninstalling FrameMaker plugin...");
				while (framePlugin.IsFrameMakerRunning() || framePlugin.IsFrameMakerSGMLRunning())
				{
					UA.Format("Lingo is uninstalling its FrameMaker plugin.\n\nPlease exit FrameMaker so that the uninstall can proceed.");
					UA.ConfirmOK();
				}
				framePlugin.UninstallFrameMakerPlugin();
			}
			// Runs whether or not a plugin was found, so the activation is released on every
			// uninstall.
			DeactivateProduct();
			string pathName=Path.Combine(InstallDirectory,"TELTATRO.InstallLingoKit.InstallState");
			if (File.Exists(pathName))
			{
				FileSystem.Shared.TryDeleteFile(new Url(pathName), true);
			}
		}

		private void DeactivateProduct()
		{
			LogLine("Deactivating product");
			int num=8;
			Branding.Name=Brand.Lingo;
			// The version number 8 gives ProgramVersion "V8", and the same number supplies the
			// title suffix and KeyVersion below.
			GlobalVariables.ProgramVersion="V"+num;
			string programTitle=GlobalVariables.ProgramTitle;
			try
			{
				// The global title is swapped only for the license call, and the finally block
				// puts the saved title back even if the release throws.
				GlobalVariables.ProgramTitle=string.Format("TorbeTra Lingo V{0}",num);
				LicenseController licenseController=new LicenseController(GlobalVariables.ProgramTitle, true, null);
				licenseController.KeyVersion=num.ToString();
				licenseController.ReleaseActivation();
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown, so a failed release does not stop the
				// uninstall.
				LogLine(ex.ToString());
			}
			finally
			{
				GlobalVariables.ProgramTitle=programTitle;
			}
		}

		private bool IsDotNetFourAvailable()
		{
			try
			{
				// Returns true only when the key opens with a non-null RootKey, and any exception
				// counts as absent.
				using (ReadOnlyRegistry registry=new ReadOnlyRegistry("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full"))
				{
					if (((Registry)registry).RootKey == null)
					{
						return false;
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
