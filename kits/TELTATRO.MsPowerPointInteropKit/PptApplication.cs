using System;
using TELTATRO;
using TELTATRO.CoreKit;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace TELTATRO.MsPowerPointInteropKit
{
    // ------------------------------------------------------------------------------------------------

    /// <summary>
    /// Represents a Microsoft PowerPoint application.
    /// </summary>
    public class PptApplication
    {
        // ------------------------------------------------------------------------------------------------

        /// <summary>
        /// Gets a <see cref="Microsoft.Office.Interop.PowerPoint.Application"/> object.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Application Application
        {
            get
            {
                return mApplication;
            }
        }

        /// <summary>
        /// Gets the build number. if available, for this application.
        /// </summary>
        public string Build
        {
            get
            {
                return this.Application.Build;
            }
        }

        /// <summary>
        /// Gets the complete version number for this application.
        /// </summary>
        public string Version
        {
            get
            {
                return this.Application.Version;
            }
        }

        /// <summary>
        /// Gets the major version number for this application.
        /// </summary>
        public int MajorVersion
        {
            get
            {
                // Takes the text before the first '.', e.g. "12.0.4518.1014" gives "12", which
                // returns 12.
                string s = this.Version;
                // If Version contains no '.', IndexOf returns -1 and Substring throws.
                string t = s.Substring( 0, s.IndexOf( '.' ) );
                // -1 is passed as the fallback to GetIntValue.
                return CoreKit.Value.GetIntValue( t, -1 );
            }
        }

        // ------------------------------------------------------------------------------------------------

        public PptApplication()
        {
            // Any failure to create the COM object is rethrown as MsPowerPointInteropException
            // with localized message 1. The original exception is not kept.
            try
            {
                mApplication = new ApplicationClass();
            }
            catch
            {
                throw new MsPowerPointInteropException( S.Get( 1, "Unable to communicate with Microsoft PowerPoint." ) );
            }
        }

        /// <summary>
        /// Determines whether the 2007 Office system compatibility pack is installed.
        /// </summary>
        /// <returns>True if the compatibility pack is installed; false otherwise.</returns>
        public static bool IsCompatibilityPackInstalled()
        {
            // Checks for a fixed Installer product key under LocalMachine.
            const string keyName = "LocalMachine\\Software\\Classes\\Installer\\Products\\00002109020090400000000000F01FEC";
            using ( ReadOnlyRegistry registry = new ReadOnlyRegistry( keyName ) )
            {
                // Passes null as the default for a missing value. The match is against localized
                // string 2, so it is exact text equality.
                return registry.GetString( "ProductName", null ) == S.Get( 2, "Compatibility Pack for the 2007 Office system" );
            }
        }

        /// <summary>
        /// Determines whether Microsoft PowerPoint is installed.
        /// </summary>
        /// <returns>True if Microsoft PowerPoint is installed; false otherwise.</returns>
        public static bool IsPowerPointInstalled()
        {
            try
            {
                // Whether the COM object can be created is the whole test. Any exception counts as
                // not installed. The instance is not kept.
                new ApplicationClass();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a presentation.
        /// </summary>
        /// <param name="url">The URL of the file to be opened.</param>
        /// <param name="readOnly">Specifies whether the file is read-only or not.</param>
        /// <returns>The PowerPoint presentation.</returns>
        public PptPresentation OpenPresentation( IUrl url, bool readOnly )
        {
            // The arguments are FileName, ReadOnly, Untitled and WithWindow. The copy opens
            // untitled and with no window.
            Presentation ppPresentation = this.Application.Presentations.Open( url.ToFileSystemPath(),
                Convert.ToMsoTriState( readOnly ), MsoTriState.msoTrue, MsoTriState.msoFalse );
            return new PptPresentation( ppPresentation );
        }

        // - Fields ---------------------------------------------------------------------------------------

        private readonly Microsoft.Office.Interop.PowerPoint.Application mApplication;
    }

    // ------------------------------------------------------------------------------------------------
}
