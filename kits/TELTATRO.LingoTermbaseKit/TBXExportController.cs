/*
 * Exports a termbase to a TBX file. Every concept row is appended to the body of a TBX document
 * built from the bundled template, every user row goes to the back matter, and the result is
 * written to Url. DoThreadedJob runs Export on a worker thread. ExportOld takes the same steps
 * against the legacy database model with its own append methods, and TermbaseManager uses it when
 * converting an old database. Both report progress over concepts plus users, check for abort
 * before each item, and add the data context's warning and exception counts to the controller's
 * own.
 */
using System;
using System.Linq;
using TELTATRO.CoreKit;
using TELTATRO.SqlServerCompactKit;
using TELTATRO.XmlKit;
using TELTATRO.SqlKit;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using TELTATRO.LingoTermbaseKit.DatabaseModel;
using TELTATRO.LingoMdiEditorApi;
namespace TELTATRO.LingoTermbaseKit
{
    /// <summary>
    /// Termbase Export Wizard Controller
    /// </summary>
    public class TBXExportController : TbxController
    {
        #region ctor and properties
        /// <summary>
        /// Loading the template here gives TbxFile the body and back elements that the append
        /// methods look up, so Export can run as soon as Termbase and Url are set.
        /// </summary>
        public TBXExportController()
            : base()
        {
            TbxFile = new TBXFile();
            TbxFile.LoadTemplate();
            NewConceptCount = 0;
            NewTermCount = 0;
        }
        #endregion
        #region Controller
        /// <summary>
        /// Initiates a threaded job.  This is invoked on a thread
        /// different from the control thread; this means the thread must invoke
        /// the Controller.Setter delegate on the control, or update a mediator value.
        /// The argument is passed when the thread is started.  
        /// The returned object is passed back when the job completes.
        /// </summary>
        /// <param name="argument"></param>
        public override object DoThreadedJob(object argument)
        {
            // Export reports a missing data context only through ExceptionCount and
            // ExecContext.LastException, so true is returned in that case too; exceptions from the
            // export itself propagate out of this method.
            Export();
            return true;
        }//method
        #endregion
        #region methods
        public void Export()
        {
            // Termbase must be a Termbase of the current model; any other ITermbase makes this
            // cast throw before anything is counted.
            LingoTermbaseDataContextLite dm = ((Termbase)Termbase).TermbaseDataContext;
            if (dm == null)
            {
                dm = ((Termbase)Termbase).TermbaseDataContext;
                if (dm == null)
                {
                    ExceptionCount++;
                    ExecContext.LastException = new ApplicationException(string.Format("Unable to get DataContext for Termbase {0}", Termbase.Name));
                    return;
                }
            }
            // Counts are reset before the work so that the finally block adds only what this
            // export raised.
            dm.ExecContext = ExecContext;
            dm.ResetCounts();
            try
            {
                // Both tables are read into lists first so the progress total is known up front;
                // for example, 40 concepts and 3 users give a range of 0 to 43, advanced by one
                // per exported item.
                var concepts = dm.Concepts.ToList();
                var users = dm.Users.ToList();
                SetProgress(0, concepts.Count + users.Count);

                foreach (var conceptElement in concepts)
                {
                    // Aborting throws here, and that passes through the catch and finally blocks
                    // below like any other failure.
                    ThrowOnAborted();
                    TbxFile.AddConcept(conceptElement);
                    this.ExecContext.LogLine("Output", "Exported Concept: {0}", conceptElement.ToString());
                    this.NewConceptCount++;
                    this.IncProgress(1);
                }
                foreach (var userElement in users)
                {
                    ThrowOnAborted();
                    TbxFile.AddUser(userElement);
                    this.ExecContext.LogLine("Output", "Exported User: {0}", userElement.ToString());
                    IncProgress(1);
                }
                // Terms are counted by a separate query over the whole table, not from the
                // concepts exported above.
                this.NewTermCount = dm.Terms.Count();
                this.ExecContext.LogLine("Output", "Exported {0} Concepts with {1} Terms", this.NewConceptCount, this.NewTermCount);
                // A failed write is turned into an exception so that it is counted, recorded and
                // rethrown like other errors.
                if (!TbxFile.SaveTo(this.Url))
                    throw new ApplicationException(string.Format("Unable to save TBX file {0}", this.Url));
            }
            catch (Exception ex)
            {
                ExceptionCount++;
                this.ExecContext.LastException = ex;
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so the context's own warnings and exceptions
                // are merged into this controller and its counters are cleared for the next user
                // of the context.
                this.WarningCount += dm.WarningCount;
                this.ExceptionCount += dm.ExceptionCount;
                dm.ResetCounts();
            }
        }//method

        public void ExportOld()
        {
            // Works on the legacy model through CeTermbase and connects once if no context is open
            // yet; TermbaseManager creates these from old database files to convert them.
            TELTATRO.LingoTermbaseKit.DatabaseModel.LingoTermbaseDataContext dm = ((CeTermbase)Termbase).TermbaseDataContext;
            if (dm == null)
            {
                ((CeTermbase)Termbase).Connect();
                dm = ((CeTermbase)Termbase).TermbaseDataContext;
                if (dm == null)
                {
                    ExceptionCount++;
                    ExecContext.LastException = new ApplicationException(string.Format("Unable to get DataContext for Termbase {0}", Termbase.Name));
                    return;
                }
            }
            dm.ExecContext = ExecContext;
            dm.ResetCounts();
            try
            {
                var concepts = dm.Concepts.ToList();
                var users = dm.Users.ToList();
                SetProgress(0, concepts.Count + users.Count);

                foreach (var conceptElement in concepts)
                {
                    ThrowOnAborted();
                    TbxFile.AddConceptOld(conceptElement);
                    this.ExecContext.LogLine("Output", "Exported Concept: {0}", conceptElement.ToString());
                    this.NewConceptCount++;
                    this.IncProgress(1);
                }
                foreach (var userElement in users)
                {
                    ThrowOnAborted();
                    TbxFile.AddUserOld(userElement);
                    this.ExecContext.LogLine("Output", "Exported User: {0}", userElement.ToString());
                    IncProgress(1);
                }
                this.NewTermCount = dm.Terms.Count();
                this.ExecContext.LogLine("Output", "Exported {0} Concepts with {1} Terms", this.NewConceptCount, this.NewTermCount);
                TbxFile.SaveTo(this.Url);
            }
            catch (Exception ex)
            {
                ExceptionCount++;
                this.ExecContext.LastException = ex;
                throw;
            }
            finally
            {
                this.WarningCount += dm.WarningCount;
                this.ExceptionCount += dm.ExceptionCount;
                dm.ResetCounts();
            }
        }//method
        #endregion
    }
}
