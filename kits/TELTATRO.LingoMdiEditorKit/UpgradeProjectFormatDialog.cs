using System;
using TELTATRO.AppKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;

namespace TELTATRO.LingoMdiEditorKit
{
	/// <summary>
	/// Brings a project written by an older version to the current file format, keeping its translation memories.
	/// </summary>
	public class UpgradeProjectFormatDialog : ThreadProgressDialog
	{
		private readonly ITranslationMemoryController mTranslationMemory;

		/// <summary>A dialog that upgrades <see cref="Project"/>, using the memories tm.</summary>
		public UpgradeProjectFormatDialog( ITranslationMemoryController tm )
			{
			mTranslationMemory = tm;
			Name = "Updating Project...";
			}

		/// <summary>The project to upgrade.</summary>
		public LingoProject Project { get; set; }

		protected override void OnDoBackgroundThreadTask( EventArgs e )
			{
			ExecContext.LogStandard( "Updating {0}", Project.SourceUrl.ToUIString() );
			Project.ProjectTMController = mTranslationMemory;
			if ( !Project.TryToUpgradeProjectFile() )
				UserAborted = true;
			}
	}
}
