/*
 * Wraps a SQL Server Compact termbase file through a LINQ data context. It exposes counts,
 * customer and project selection, saving of pending changes, and a phrase search that returns TBX
 * XML. Create picks this class by file extension. CreateDataContext supplies the
 * LingoTermbaseDataContext that the properties and methods reach through TermbaseDataContext.
 * Count properties return -1, and Search returns an empty template, when that context is null.
 */
namespace TELTATRO.LingoTermbaseKit
{
  using System;
  using System.Data;
  using System.Data.Common;
  using System.Linq;
  using System.Collections.Generic;
  using System.Data.Linq;
  using System.Data.Linq.SqlClient;
  using System.Text.RegularExpressions;
  using System.Runtime.CompilerServices;
  using System.Xml;
  using System.Windows;

  using TELTATRO.AppKit;
  using TELTATRO.LinqKit;
  using TELTATRO.TextUtil;
  using TELTATRO.CoreKit;
  using TELTATRO.SqlKit;
  using SqlHelpers = TELTATRO.SqlKit.SqlHelpers;
  using TELTATRO.LingoTermbaseKit.DatabaseModel;
  using TELTATRO.Net3CoreKit;
  using TELTATRO.SqlServerCompactKit;
  
  public class CeTermbase : LinqSqlServerCompactDatabaseWrapper, ITermbase
  {
    /// <summary>
    /// Static, so shared by every instance; it is exposed read-only through DatabaseVersion.
    /// </summary>
    private static int smDatabaseVersion = 1;
    private static int smScanVersion = 1;

    #region Constructors
    public CeTermbase(IUrl url)
      : base(url)
    {
      this.ShareDataContexts = true;
    }

    /// <summary>
    /// Returns null rather than throwing when the extension does not match, so callers must check
    /// the result before using it.
    /// </summary>
    public static ITermbase Create(IUrl url)
    {
      if (url.HasExtensionIn(ExtensionList))
        return new CeTermbase(url);
      else
        return null;
    }
    #endregion
    #region Properties
    private Customer CurrentCustomer { get; set; }

    private Project CurrentProject { get; set; }

    public static string Extension { get { return "litdb"; } }

    /// <summary>
    /// The list holds just the one extension, so a URL matches only if it ends in that single
    /// extension.
    /// </summary>
    public static string ExtensionList { get { return Extension; } }

    public static int DatabaseVersion { get { return smDatabaseVersion; } }

    public static int MaxPhraseLength { get { return 100; } }


    /// <summary>
    /// typeof always yields the same Type object, so every instance in the process locks on one
    /// shared object.
    /// </summary>
    protected object GlobalLock { get { return typeof(Termbase); } }

    /// <summary>
    /// The 'as' cast gives null when the base DataContext is unset or of another type, which is why
    /// the count properties and Save test for null.
    /// </summary>
    internal LingoTermbaseDataContext TermbaseDataContext
    {
      get { return DataContext as LingoTermbaseDataContext; }
    }

    /// <summary>
    /// True when any insert, update or delete is pending; for example 0 deletes, 1 insert and 0
    /// updates sum to 1, giving true. It does not test the context for null itself, and Save calls
    /// it only after its own null check.
    /// </summary>
    public bool HasChanges
    {
      get
      {
        ChangeSet changes = TermbaseDataContext.GetChangeSet();
        if (changes != null)
          return changes.Deletes.Count + changes.Inserts.Count + changes.Updates.Count > 0;
        else
          return false;
      }
    }

    public bool IsWritable { get; set; }

    public bool IsActive { get; set; }

    /// <summary>
    /// Prefers the source file's name without its extension; the base name is used only when there
    /// is no source URL.
    /// </summary>
    public override string Name
    {
      get
      {
        if (SourceUrl != null)
          return SourceUrl.NameWithoutExtension;
        else
          return base.Name;
      }

      set { base.Name = value; }
    }

    public static int ScanVersion { get { return smScanVersion; } }

    /// <summary>
    /// Classifies the termbase by which managed folder is a prefix of its URL; a file outside both
    /// folders makes the getter throw instead of returning a value.
    /// </summary>
    public virtual string Location
    {
      get
      {
        if (TermbaseManager.LocalDatabaseFolder.IsPrefixOf(SourceUrl))
          return "Local";
        else if (TermbaseManager.SubscribedDatabaseFolder.IsPrefixOf(SourceUrl))
          return "TeamServer";
        else
          throw new ApplicationException(string.Format("Unknown termbase location: {0}", SourceUrl.ToUIString()));
      }
    }

    public IDatabaseWrapper DatabaseWrapper { get { return this; } }

    public virtual string Customer
    {
      get
      {
        // No customer chosen yields an empty string, not null.
        if (CurrentCustomer == null)
          return string.Empty;

        return CurrentCustomer.Name;
      }

      // The chosen customer is kept in a private property; it reaches the database only when Save
      // submits the context.
      set { CurrentCustomer = TermbaseDataContext.AcquireCustomer(value); }
    }

    public virtual IEnumerable<string> Customers
    {
      get { return TermbaseDataContext.Customers.OrderBy(c => c.Name).Select(c => c.Name); }
    }


    public virtual string Project
    {
      get
      {
        if (CurrentProject == null)
          return string.Empty;

        return CurrentProject.Name;
      }

      // Like Customer, this stores the record that AcquireProject returns for the name until the
      // context is submitted.
      set { CurrentProject = TermbaseDataContext.AcquireProject(value); }
    }

    public virtual IEnumerable<string> Projects
    {
      get { return TermbaseDataContext.Projects.OrderBy(c => c.Name).Select(c => c.Name); }
    }

    public int ConceptCount
    {
      get
      {
        // -1 means there is no data context, as distinct from an empty termbase, which gives 0.
        if (TermbaseDataContext == null)
          return -1;

        return TermbaseDataContext.Concepts.Count();
      }
    }

    public System.Collections.IEnumerable Concepts
    {
      get
      {
        if (TermbaseDataContext == null)
          return null;

        return TermbaseDataContext.Concepts;
      }
    }

    public int LanguageCount
    {
      get
      {
        if (TermbaseDataContext == null)
          return -1;

          // Counts distinct language ids among stored terms, so a language with no terms is not
          // counted.
          return TermbaseDataContext.ExecuteQuery<int>("SELECT DISTINCT language_id FROM Term").Count();
      }
    }

    public int TermCount
    {
      get
      {
        if (TermbaseDataContext == null)
          return -1;

        return TermbaseDataContext.Terms.Count();
      }
    }

    #endregion Properties

    #region Methods

    public virtual UploadStatus Add(ITermbaseTerm source, ITermbaseTerm target)
    {
      return UploadStatus.Unchanged;
    }

    public virtual IEnumerable<KeyValuePair<string, ITermbaseEntry>> Lookup(string sourceLanguage, string targetLanguage, string query)
    {
      throw new NotImplementedException("Operations on old termbases are not permitted");
    }

    #endregion Methods

    #region Methods

    public override void Close()
    {
      base.Close();
    }

    public override SharedDataContext CreateDataContext()
    {
      return new LingoTermbaseDataContext(this.Connection);
    }

    private IEnumerable<string> ComputeTermList(string sl, string query)
    {
      Regex whitespaceRegex = new Regex("(?<=.)(?=.)", RegexOptions.Compiled);
      IEnumerable<string> subStrings = whitespaceRegex.Split(query);
      string cleanQuery = query.ShrinkWhitespace();

      HashSet<string> loCanonicalMatches = new HashSet<string>();
      foreach (string _ in subStrings)
      {
        string str = _;
        IQueryable<Term> terms = TermbaseDataContext.Terms.Where(t => t.Language.Code == sl && t.Phrase.StartsWith(str));

        IQueryable<string> actuals = terms.OrderBy(t => t.Phrase.Length).Select(t => t.Phrase);
        
        foreach (string storedText in actuals)
        {
          if (query.ContainsIgnoreCase(storedText) || cleanQuery.ContainsIgnoreCase(storedText))
          {
            if (!loCanonicalMatches.Contains(storedText))
              loCanonicalMatches.Add(storedText);
          }
        }
      }
      return loCanonicalMatches;
    }

    private Term GetTerm(ITermbaseTerm tt)
    {
      IQueryable<Term> query;
      Term lpTerm;

      lock (TermbaseDataContext)
      {
        query = TermbaseDataContext.Terms.Where(term => term.Language.Code == tt.Language && term.Phrase == tt.Text);
        if (tt.PartOfSpeech != null)
          query = query.Where(m => m.PartOfSpeech.Id == (int)tt.PartOfSpeech.Value);
        else
          query = query.Where(m => m.PartOfSpeech == null);
        if (tt.Type != null)
          query = query.Where(m => m.TermType.Id == (int)tt.Type.Value);
        else
          query = query.Where(m => m.TermType == null);

        lpTerm = query.FirstOrDefault();
        if (lpTerm == null)
        {
          lpTerm = new Term();
          lpTerm.Phrase = tt.Text;
          lpTerm.Language = TermbaseDataContext.AcquireLanguage(tt.Language);
          if (tt.PartOfSpeech != null)
            lpTerm.PartOfSpeech = TermbaseDataContext.PartOfSpeeches.Where(pos => pos.Id == (int)tt.PartOfSpeech.Value).SingleOrDefault();
          if (tt.Type != null)
            lpTerm.TermType = TermbaseDataContext.TermTypes.Where(pos => pos.Id == (int)tt.Type.Value).SingleOrDefault();
          lpTerm.Context = tt.Context;

          TermbaseDataContext.Terms.InsertOnSubmit(lpTerm);
        }
      }

      return lpTerm;
    }

    public bool Save()
    {
      // Returns false both when there is no context and when nothing is pending; true means
      // SubmitChanges ran without throwing.
      if (TermbaseDataContext == null)
        return false;

      if (!this.HasChanges)
        return false;

      TermbaseDataContext.SubmitChanges();

      return true;
    }

    public override XmlDocument Search(string filter)
    {
      var lsTbxFile = new TBXFile();
      lsTbxFile.LoadTemplate();
      // Reset first so that the early return below reports a count of 0.
      this.LastFullCount = 0;
      var ldc = this.TermbaseDataContext;
      if (ldc == null)
        return lsTbxFile.Document;
      
      string lsQuery = MakeFriendlyFilter(filter);
      // The filter travels as the {0} query parameter, not as inline text. DISTINCT keeps a
      // concept that is matched by several terms to one row. ConceptTerm links each concept to its
      // terms.
      IEnumerable<Concept> loMatches = ldc.ExecuteQuery<Concept>("SELECT DISTINCT c.* FROM [ConceptTerm] ct INNER JOIN [Concept] c ON c.id = ct.concept_id INNER JOIN [Term] t ON t.id = ct.term_id WHERE t.[Phrase] LIKE {0}", lsQuery);
      IEnumerable<XmlNode> loNodes = loMatches.Select(c => c.ToXml());

      lsTbxFile.TermEntries = loNodes;

      // Reports the number of entries found, e.g. 3 when three distinct concepts have a matching
      // term.
      this.LastFullCount = lsTbxFile.TermEntries.Count();

      return lsTbxFile.Document;
    }

    /// <summary>
    /// Turns a user filter into a LIKE pattern. Without '*' it becomes a substring match, so "cat"
    /// gives "%cat%". With '*' the pattern is passed to SqlHelpers with '%' as the target wildcard.
    /// </summary>
    private string MakeFriendlyFilter(string filter)
    {
      if (filter.IndexOf('*') < 0)
        return string.Format("%{0}%", filter);

      return SqlHelpers.TranslateVBLikePattern(filter, '%');
    }

    public override DbTransaction BeginTransaction()
    {
      return base.BeginTransaction();
    }

    #endregion Methods
  }
}
