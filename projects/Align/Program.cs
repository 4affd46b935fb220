using System;
using System.IO;
using TELTATRO.AlignMdiEditorKit;
using TELTATRO.CoreKit;

namespace App.Align
{
    /// <summary>
    /// The start of TorbeTra Align: the program, its main window (AlignMdiEditor), and the project named on the command line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms and WPF need the main thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            AlignApplication application = new AlignApplication();
            application.StartUpShared();

            AlignMdiEditor editor = new AlignMdiEditor();
            // Only the first argument is used; GetFullPath resolves a relative path against the
            // current directory.
            if (args.Length > 0)
                editor.StartUpUrl = new Url(Path.GetFullPath(args[0])); // opened once the window shows

            application.RunEditor(editor); // the primary editor, run by System.Windows.Forms.Application.Run
        }
    }
}
