/*
 * Turns translatable files into align segment files and records how source and target files pair
 * up inside a FileMap element of the project document. CreateSegmentFile normalizes HTML through
 * CheckHtml, converts the file to XLIFF, flattens its translation units into tokenized segments,
 * and gives the result a hashed name under the Source or Target folder. AddPair, AddLoneFile and
 * Reassign write or reshape Map entries, each holding a Source and/or Target child with a
 * folder-relative Url and a Count. LookupMap, GetSourceUrl/GetTargetUrl, the file-property methods
 * and FilePairsOfType read those entries back. Which side a url belongs to is decided by which
 * folder prefixes it, so most map operations depend on the Source and Target attributes resolving
 * to folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.XliffKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.DitaKit;
using TELTATRO.HtmlKit;
using System.Xml.Linq;
using TELTATRO.MifKit;
using System.Text.RegularExpressions;
using TELTATRO.InDesignKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.AppKit;
using TELTATRO.ReplicatedFileSystemKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TranslationUnit = TELTATRO.XliffKit.TranslationUnit;

namespace TELTATRO.AlignProjectKit
{
	public class AlignProject : TELTATRO.LingoProjectKit.LingoProject
	{
		#region Core Feature Support

		public override bool RequiresFolderOnExport { get { return false; } }
		public static string Extension { get { return "lialign"; } }
		public static string FolderExtension { get { return "lialignf"; } }
		public static string ExtensionList { get { return Extension; } }
		public static string PackageExtension { get { return "lialignzip"; } }

		public static string TranslationCandidatePatterns { get { return TELTATRO.CoreKit.Url.ExtensionListToPatternList(TranslationCandidateExtensions); } }
		public static string TranslationCandidateExtensions { get { return TELTATRO.AlignProjectKit.AlignSegmentFile.ExtensionList; } }

		/// <summary>
		/// Cached copy of the SourceLanguage attribute, filled on first read.
		/// </summary>
		private string mSourceLanguage;

		public override string SourceLanguage
		{
			get
			{
				// A null or empty cache triggers the attribute lookup, which falls back to "en"
				// when the attribute is absent.
				if( string.IsNullOrEmpty( mSourceLanguage ) )
				{
					mSourceLanguage = LookupAttributeString( "SourceLanguage", "en" );
				}

				return mSourceLanguage;
			}
			protected set
			{
				// The setter writes both the cache and the attribute, so the value is stored in
				// the project document as well as held in memory.
				mSourceLanguage = value;
				SetAttribute( "SourceLanguage", (object)mSourceLanguage );
			}
		}

		public override string ExportApplicationName { get { throw new NotImplementedException(); } }
		public override string ExportApplicationID { get { throw new NotImplementedException(); } }

		/// <summary>
		/// Relates to the manual diff-tool feature (whereby you can select a source and a target and click Compare)
		/// </summary>
		public override bool CanDiff { get { return false; } }
		/// <summary>
		/// Whether or not this document type can even be part of the bundle/export process.
		/// </summary>
		public override bool CanBundle { get { return false; } }

		public AlignProject()
		{
			CanExport = false;
			LoadProjectTMController();
		}

		/// <summary>
		/// Returns null when the file is missing, when HTML cannot be made into XML, when the XLIFF
		/// has no units, or when no segments come out; callers must handle null.
		/// </summary>
		public AlignSegmentFile CreateSegmentFile( IUrl translatableFile, string language, SegmentFileCategory category )
		{
			if( translatableFile.DoesFileExist() == false )
			{
				return null;
			}

			AlignSegmentFile segmentFile = new AlignSegmentFile();

			if( translatableFile.HasExtensionIn(CatapultTopicFile.HtmlExtensionList) )
			{
				// CheckHtml may hand back a temporary copy, and from here on that copy stands in
				// for the input, so the hashed name and OriginalFile are both derived from it.
				translatableFile = CheckHtml(translatableFile);

				if( translatableFile == null )
				{
					return null;
				}
			}

			XliffFile xliff = XliffFile.GetXliff( translatableFile, language, null );

			if( xliff != null )
			{
				if( xliff.Count == 0 )
				{
					return null; // kinda interesting: somehow no translation units were generated
				}

				// CollectSegmentsFromXliff is lazy, so segments are only pulled while LoadSegments
				// enumerates them; Cleanup has to stay after this call.
				segmentFile.LoadSegments( CollectSegmentsFromXliff(xliff) );
				xliff.Cleanup();
			}

			// Also catches a null XLIFF, since the segment file then stays empty.
			if( segmentFile.Count == 0 )
			{
				return null;
			}

			// SourceUrl is the destination of the segment file inside the project folders, while
			// OriginalFile points at the file that was actually converted.
			segmentFile.SourceUrl = MakeHashedName( translatableFile, category );
			segmentFile.OriginalFile = translatableFile;
			segmentFile.Language = language;
			segmentFile.Category = category;

			return segmentFile;
		}

		/// <summary>
		/// This checks if HTML is trivial and relatively safe to convert as a way to calculate segments.
		/// It is definitely overkill to do these checks here, but checking here alleviates breaks downstream.
		/// </summary>
		private IUrl CheckHtml( IUrl translatableFile )
		{
			// Files that already have the topic extension are tried in place; anything else is
			// first copied into a fresh temporary folder under that extension.
			IUrl attempt = translatableFile;

			if( translatableFile.Extension != CatapultTopicFile.Extension )
			{
				// attempt serendipity, sometimes HTML will parse as an already-valid Catapult topic.  Doesn't cost me much to try that first.

				attempt = Url.GenerateTemporaryDirectory().AddFile( translatableFile.Name ).ToExtension( CatapultTopicFile.Extension );
				FileSystem.Shared.CopyFile( translatableFile, attempt );
			}

			// Only XmlException falls through to the HTML parser; any other load failure
			// propagates to the caller.
			try
			{
				XDocument doc = new XDocument();
				doc.Load( attempt );
			}
			catch( XmlException )
			{
				HtmlDocument doc = new HtmlDocument();

				if( doc.TryLoad( attempt ) == false )
				{
					return null; // advice? try converting to xhtml using your favorite HTML editor
				}

				// The converted XHTML goes into a second new temporary folder rather than
				// overwriting the first copy.
				attempt = Url.GenerateTemporaryDirectory().AddFile( translatableFile.Name ).ToExtension( CatapultTopicFile.Extension );

				XmlDocument topic = doc.ToXmlDocument();
				XmlDocumentWrapper.SaveAsXhtml( topic, attempt );
			}
			 
			return attempt;
		}

		private IUrl MakeHashedName( IUrl url, SegmentFileCategory category )
		{
			// Example: intro.htm with hash 12345 becomes intro_12345.htm.<segment extension>. The
			// cast to uint keeps a negative hash from adding a minus sign, so the name always
			// matches the _digits pattern that GetDisplayName strips.
			string filename = "{0}_{1}.{2}.{3}";
			filename = string.Format( filename, url.NameWithoutExtension, (uint)url.GetHashCode(), url.Extension, AlignSegmentFile.Extension );
			
			IUrl folder = ( category == SegmentFileCategory.Source ) ? SourceFolder : TargetFolder;
			IUrl target = new Url( folder, filename );

			return target;
		}

		/// <summary>
		/// Ohboy, cognitive complexity goes up pretty quickly around here if sub-segmentation is enabled
		/// </summary>
		private IEnumerable<ITokenizedString> CollectSegmentsFromXliff( XliffFile xliff )
		{
			// A unit with no sub-segments yields its whole seg-source as one string; otherwise
			// each of its segments is yielded separately.
			foreach( TranslationUnit tu in xliff.TranslationUnits )
			{
				if( tu.SegSource.Segments.Count == 0 )
				{
					yield return tu.SegSource.TokenizedString;
				}
				else
				{
					foreach( Segment seg in tu.SegSource.Segments )
					{
						yield return seg.TokenizedString;
					}
				}
			}
		}

		private IEnumerable<ITokenizedString> CollectSegmentsFromTopic( XmlDocument topic )
		{
			if( topic != null )
			{
				XmlNodeWrapper nav = new XmlNodeWrapper(topic.DocumentElement);
				// Selects the head title, TorbeTra:segment elements, and the alt/title attributes
				// of images and of elements carrying href; the TorbeTra prefix has to be known to
				// the wrapper's namespace manager.
				XmlNodeList segments = nav.Node.SelectNodes("head[1]/title[1] | descendant::TorbeTra:segment | descendant::img/@alt | descendant::img/@title | descendant::*[@href]/@alt | descendant::*[@href]/@title", nav.NamespaceManager);

				foreach( XmlNode segment in segments )
				{
					string text = segment.InnerXml;

					// Whitespace-only nodes are skipped, while InnerXml rather than text is passed
					// on so that inline markup becomes tags in the tokenized string.
					if( string.IsNullOrEmpty(segment.InnerText.Trim()) ) continue;

					yield return TokenizedString.CreateFromTagged( text );
				}
			}
		}

		private IEnumerable<ITokenizedString> CollectSegmentsFromPageLayout( XmlDocument pagelayout )
		{
			if( pagelayout != null )
			{
				XmlNodeWrapper nav = new XmlNodeWrapper(pagelayout.DocumentElement);
				XmlNamespaceManager nsmgr = nav.NamespaceManager;
				// Page layouts put their content in the XHTML namespace, so the xhtml prefix is
				// registered on the wrapper's manager before the query uses it.
				nsmgr.AddNamespace( "xhtml", "http://www.w3.org/1999/xhtml" );

				XmlNodeList segments = nav.Node.SelectNodes("descendant::TorbeTra:segment | descendant::xhtml:img/@xhtml:alt | descendant::xhtml:img/@xhtml:title | descendant::xhtml:*[@xhtml:href]/@xhtml:alt | descendant::xhtml:*[@xhtml:href]/@xhtml:title", nsmgr);

				foreach( XmlNode segment in segments )
				{
					string text = segment.InnerXml;

					if( string.IsNullOrEmpty(segment.InnerText.Trim()) ) continue;

					yield return TokenizedString.CreateFromTagged( text );
				}
			}
		}

		#endregion

		#region Project file operations

		public override string GetVariableValue(string longname)
		{
			return null;
		}

		public override Registry GetProjectRegistry()
		{
			if( SourceUrl == null ) return null;

			// Each project gets a registry subkey derived from the hash of its SourceUrl; an
			// unsaved project without a SourceUrl gets none.
			return new Registry( Registry.Shared, "Projects/Project"+SourceUrl.GetHashCode() );
		}

		public override IUrl GetSourceUrl(IUrl targetFile)
		{
			// Passing a file that is already in the source folder returns its target partner
			// instead, so both lookup methods effectively return the opposite side of the pair.
			if( SourceFolder.IsPrefixOf(targetFile) )
			{
				return GetTargetUrl( targetFile );
			}

			SegmentFileCategory cat = SegmentFileCategory.Target; // assume the inbound target
			string prop = "Source";
			IUrl folder = SourceFolder;

			XmlElement map = LookupMap( targetFile, cat );
			if( map == null )
			{
				// Throws rather than returning null when the file has no Map entry.
				throw new ApplicationException(string.Format( "File was not found in the map: [{0}]", targetFile.ToUIString() ));
			}
			XmlNode node = map.LookupChild( prop );

			// The stored Url is relative and is resolved against the target's opposite folder.
			IUrl retval = node.GetAttributeUrl( "Url", folder, null );

			return retval;
		}

		public override IUrl GetTargetUrl(IUrl sourceFile)
		{
			if( TargetFolder.IsPrefixOf(sourceFile) )
			{
				return GetSourceUrl( sourceFile );
			}

			SegmentFileCategory cat = SegmentFileCategory.Source; // assume the inbound source
			string prop = "Target";
			IUrl folder = TargetFolder;

			XmlElement map = LookupMap( sourceFile, cat );
			if( map == null ) throw new ApplicationException(string.Format( "File was not found in the map: [{0}]", sourceFile.ToUIString() ));

			XmlNode node = map.LookupChild( prop );
			IUrl retval = node.GetAttributeUrl( "Url", folder, null );

			return retval;
		}

		public override bool TryToUpgradeProjectFile()
		{
			// applies to Catapult only, cause LingoProject.CurrentVersion has 
			// greater value than the other document types. Trying to make 
			// serendipitous future support possible.
			return true;
		}

		protected override void Uncache()
		{
		}

		/// <summary>
		/// Both folders come from project attributes and are null when the attribute is missing or
		/// empty.
		/// </summary>
		public override IUrl TargetFolder { get { string temp = LookupAttributeString( "Target", null ); return string.IsNullOrEmpty( temp ) ? null : ResolveUrl( temp ); } }
		public override IUrl SourceFolder { get { string temp = LookupAttributeString( "Source", null ); return string.IsNullOrEmpty( temp ) ? null : ResolveUrl( temp ); } }

		public override UrlList CollectFiles( RfsFileSystem rfs )
		{
			// I doubt this will do anything useful right now, until project-merge works right.
			UrlList urls = new UrlList();
			return urls;
		}

		public override UrlList CollectSourceFiles( FileSystem fs )
		{
			// I doubt this will do anything useful right now, until project-merge works right.
			UrlList urls = new UrlList();
			return urls;
		}

		public override void SetupPropertiesDialog( PropertiesDialog dialog, UrlList urls )
		{
			dialog.HelpSystemCSHID = "Properties_Dialog_Generic";
			BasicFilePropertyDialogPage page = new BasicFilePropertyDialogPage();
			page.HelpSystemCSHID = "Properties_Dialog_Generic_Basic_Tab";
			dialog.AddPage( page );
		}

		public override bool IsFileProperty(IUrl file, string prop)
		{
			// Only segmentCount is treated as a per-file property.
			if( prop == "segmentCount" ) return true;
			return false;
		}

		public override object LookupFileProperty( IUrl file, string prop )
		{
			// The file's side is chosen by folder; a file outside both folders makes
			// CategoryForUrl throw.
			XmlElement map = LookupMap( file, CategoryForUrl( file ) );
			if( map == null ) return null;

			if( prop == "segmentCount" ) // the file's count, where SetFileProperty and SetCount store it
				map = (XmlElement)map.LookupChild( CategoryForUrl( file ).ToString() );
			// Other property names go through Capitalize and are read from the Map element itself;
			// the result is always a string or null.
			return map.GetAttributeString( prop == "segmentCount" ? "Count" : prop.Capitalize(), null );
		}

		public override bool SetFileProperty(IUrl file, string prop, object value)
		{
			XmlElement map = LookupMap( file, CategoryForUrl( file ) );
			// Returns false when the file has no Map entry.
			if( map == null ) return false;

			if( prop == "segmentCount" ) // the file's count, where FilePairsOfType reads it
				map = (XmlElement)map.LookupChild( CategoryForUrl( file ).ToString() );
			map.SetAttribute( prop == "segmentCount" ? "Count" : prop.Capitalize(), value );
			return true;
		}

		public override object LookupInheritedFileProperty(IUrl file, string prop)
		{
			if( file.HasExtensionIn(AlignSegmentFile.ExtensionList) == false ) return null;
			return null;
		}

		public override void LoadFileFilters(DialogItemList filters)
		{
			// Adds one filter per distinct Map Type and skips types that the list already
			// contains.
			XmlNodeList nodeList = FileMap.SelectNodes( "/descendant::Map/@Type" );
			foreach( XmlNode node in nodeList )
			{
				if( filters.FindItemWithValue(node.Value) == null )
				{
					DialogItem di = new DialogItem(node.Value);
					filters.Add( di );
				}
			}
		}
		#endregion

		#region Custom implementations

		/// <summary>
		/// Counts every Map entry, including lone files that have no partner.
		/// </summary>
		public int FilePairCount { get { return FileMap.ChildNodes.Count; } }

		private XmlElement FileMap 
		{
			get 
			{
				// Fetched from Root on each access through AquireChild.
				XmlElement map = (XmlElement)Root.AquireChild("FileMap");
				return map;
			}
		}

		public override string DefaultFilter
		{
			get 
			{
				if( FileMap == null ) return base.DefaultFilter;
				// With no entries the filter is empty; otherwise the Type of the first Map is
				// used.
				if( FileMap.HasChildNodes == false ) return string.Empty;

				return FileMap.ChildNodes[0].GetAttributeString( "Type", string.Empty );
			}
		}

		public override string GetDisplayName( IUrl file )
		{
			// Removes an underscore followed by digits that comes right before a dot, e.g. a name
			// part intro_12345.htm becomes intro.htm.
			Regex hashpart = new Regex( @"_[0-9]+(?=\.)(?!liseg)", RegexOptions.Compiled ); // NotCurlyQuotes
			return hashpart.Replace( file.NameWithoutExtension, string.Empty );
		}

		private string OriginalExtension( IUrl segmentFile )
		{
			if( segmentFile == null )
			{
				return string.Empty;
			}

			if( segmentFile.HasExtensionIn(AlignSegmentFile.ExtensionList) == false )
			{
				return segmentFile.Extension;
			}

			// For a segment-file url, the segment extension is dropped so that the extension of
			// the file it came from is returned.
			return segmentFile.ToExtension(string.Empty).Extension;
		}

		internal void AddPair( AlignSegmentFile a, AlignSegmentFile b )
		{
			// Both files go into one Map entry, and each child then receives its file's segment
			// count.
			XmlElement map = AddUrlPair( a.SourceUrl, a.Category, b.SourceUrl, b.Category );

			SetCount( map, a );
			SetCount( map, b );
		}

		internal void RemovePair( AlignSegmentFile a, AlignSegmentFile b )
		{
			// Matches on the bare file name against the stored relative Url and removes the whole
			// Map, partner included.
			XmlNode sourceElement = FileMap.LookupDescendantWithAttribute( "Source", "Url", a.SourceUrl.Name );
			XmlNode node = sourceElement.ParentNode;
			node.ParentNode.RemoveChild( node );
		}

		private void SetCount( XmlElement map, AlignSegmentFile seg )
		{
			// The Count is stored on the child named after the category, which is where
			// FilePairsOfType and segmentCount read it.
			XmlNode node = map.LookupChild( seg.Category.ToString() );
			node.SetAttribute( "Count", seg.Count );
		}

		public XmlElement AddLoneFile( AlignSegmentFile loner )
		{
			XmlElement map = AddLoneUrl( loner.SourceUrl, loner.Category );
			SetCount( map, loner );

			return map;
		}

		private XmlElement AddLoneUrl( IUrl url, SegmentFileCategory cat )
		{
			// A null url creates no entry.
			if( url == null ) return null;

			IUrl folder = FolderForCategory( cat );
			string prop = cat.ToString();

			XmlElement map = base.Document.CreateElement("Map");
			// Type records the original file's extension and drives the filters and
			// ClearMapOfType.
			map.SetAttribute( "Type", (object)OriginalExtension(url) );

			XmlNode element = map.AquireChild( prop );
			element.SetAttribute( "Url", folder, url );

			FileMap.AppendChild(map);
			return map;
		}

		public void AddUrlPair( IUrl a, IUrl b )
		{
			AddUrlPair( a, CategoryForUrl(a), b, CategoryForUrl(b) );
		}

		/// <summary>
		/// Moves Target children between entries. If one side is unmapped, the other entry's
		/// opposite child is split off into a new Map; if both are mapped in different entries,
		/// their Target children are swapped.
		/// </summary>
		public void Reassign( IUrl source, IUrl target )
		{
			XmlElement sourceMap = LookupMap( source, SegmentFileCategory.Source );
			XmlElement targetMap = LookupMap( target, SegmentFileCategory.Target );

			// Both found in the same Map means they are already paired; two nulls also compare
			// equal and return here.
			if( sourceMap == targetMap ) return; // already reassigned

			if( sourceMap == null )
			{
				if( targetMap == null ) throw new ArgumentException(); // assumed unreachable

				XmlNode sourceNode = targetMap.LookupChild( "Source" );
				if( sourceNode != null )
				{
					sourceNode = targetMap.RemoveChild( sourceNode );

					sourceMap = base.Document.CreateElement( "Map" );
					sourceMap.SetAttribute( "Type", (object)OriginalExtension(target) );
					sourceMap.AppendChild( sourceNode );

					FileMap.AppendChild(sourceMap);
				}
				return;
			}

			if( targetMap == null )
			{
				XmlNode targetNode = sourceMap.LookupChild( "Target" );
				if( targetNode != null )
				{
					targetNode = sourceMap.RemoveChild( targetNode );

					targetMap = base.Document.CreateElement( "Map" );
					targetMap.SetAttribute( "Type", (object)OriginalExtension(source) );
					targetMap.AppendChild( targetNode );

					FileMap.AppendChild(targetMap);
				}
				return;
			}
			
			{
				// no overwrite option.  Like a walk on the wild side, you can have an override, but it gets complicated.
				XmlNode sourceNode = sourceMap.LookupChild( "Target" );
				if( sourceNode != null )
				{
					sourceNode = sourceMap.RemoveChild( sourceNode );
					targetMap.AppendChild( sourceNode );
				}

				XmlNode targetNode = targetMap.LookupChild( "Target" );
				if( targetNode != null )
				{
					targetNode = targetMap.RemoveChild( targetNode );
					sourceMap.AppendChild( targetNode );
				}
			}
		}

		private XmlElement AddUrlPair( IUrl a, SegmentFileCategory aCategory, IUrl b, SegmentFileCategory bCategory )
		{
			// A null a yields a lone entry for b, and a null b leaves a as a lone entry.
			XmlElement map = AddLoneUrl( a, aCategory );
			if( map == null )
			{
				map = AddLoneUrl( b, bCategory );
				return map;
			}

			if( map == null || b == null )
			{
				return map;
			}

			IUrl folder = FolderForCategory( bCategory );

			// b's child is added to the Map just created for a, with its Url stored relative to
			// b's own folder.
			XmlNode element = map.AquireChild( bCategory.ToString() );
			element.SetAttribute( "Url", folder, b );

			return map;
		}

		protected override void Clear()
		{
			// Drops every Map entry.
			FileMap.InnerXml = string.Empty;
		}

		public void ClearMapOfType( string type )
		{
			if( type == null )
			{
				return;
			}

			XmlNode map = FileMap.LookupChildWithAttribute( "Map", "Type", type );
			// Lookup is repeated after each removal so that every Map of the given Type is
			// removed; a null type removes nothing.
			for( ; map != null; map = FileMap.LookupChildWithAttribute( "Map", "Type", type ) )
			{
				FileMap.RemoveChild( map );
			}
		}

		#endregion

		#region Private Implementation

		private IUrl FolderForCategory( SegmentFileCategory category )
		{
			if( category == SegmentFileCategory.Source )
			{
				return SourceFolder;
			}
			return TargetFolder;
		}

		private SegmentFileCategory CategoryForUrl( IUrl url )
		{
			if( url == null ) return SegmentFileCategory.NotSet;
			// Source is checked first, so a url under both folders counts as Source; a url under
			// neither throws.
			if( SourceFolder.IsPrefixOf( url ) ) return SegmentFileCategory.Source;
			if( TargetFolder.IsPrefixOf( url ) ) return SegmentFileCategory.Target;

			throw new ArgumentOutOfRangeException( "url" );
		}

		private XmlElement LookupMap( IUrl file, SegmentFileCategory category )
		{
			// NotSet, which CategoryForUrl returns for a null url, is rejected here with an
			// exception.
			if( category == SegmentFileCategory.NotSet ) throw new ArgumentOutOfRangeException( "category" );

			if( file == null )
			{
				return null;
			}

			IUrl folder = FolderForCategory( category );
			string property = category.ToString(); // intrinsics to the enum type

			string url = file.ToRelative(folder).ToString();
			// Example: a source file stored as intro_1.htm.x yields
			// child::Map[Source[@Url='intro_1.htm.x']].
			string xpath = string.Format( "child::Map[{0}[@Url={1}]]", property, XPathLiteral( url ) );

			return (XmlElement)FileMap.SelectSingleNode( xpath );
		}

		private static string XPathLiteral( string value )
		{
			// XPath 1.0 string literals cannot escape quotes, so a delimiter absent from the value
			// is chosen.
			if( value.IndexOf( '\'' ) < 0 ) return "'" + value + "'";
			if( value.IndexOf( '"' ) < 0 ) return "\"" + value + "\"";

			// With both quote kinds present the value is split at each apostrophe, e.g. a'b"c
			// becomes concat('a',"'",'b"c').
			return "concat('" + value.Replace( "'", "',\"'\",'" ) + "')";
		}

		public IEnumerable<KeyValuePair<IUrl, IUrl>> FilePairsOfType(string type)
		{
			// Searches descendants, not just direct children, for Maps of the requested Type.
			foreach( XmlNode node in FileMap.LookupDescendantsWithAttribute( "Map", "Type", type ) )
			{
				XmlNode sourceElement = node.LookupChild( "Source" );
				XmlNode targetElement = node.LookupChild( "Target" );

				Url sourceUrl = null;
				Url targetUrl = null;

				if( sourceElement != null )
				{
					sourceUrl = sourceElement.GetAttributeUrl( "Url", SourceFolder, null ).ToUrl();
					// Each url's Tag carries that side's segment Count, defaulting to 0; a missing
					// side leaves that half of the pair null.
					sourceUrl.Tag = sourceElement.GetAttributeInt( "Count", 0 );
				}

				if( targetElement != null )
				{
					targetUrl = targetElement.GetAttributeUrl( "Url", TargetFolder, null ).ToUrl();
					targetUrl.Tag = targetElement.GetAttributeInt( "Count", 0 );
				}

				var pair = new KeyValuePair<IUrl, IUrl>( sourceUrl, targetUrl );
				yield return pair;
			}
		}

		public IEnumerable<KeyValuePair<IUrl, IUrl>> FilePairs() 
		{
			return FilePairsOfType( null );
		}

		#endregion

		#region LingoProject abstract methods (not implemented for this derived type)
		public override void RenameBasisProject(string updatedName)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
