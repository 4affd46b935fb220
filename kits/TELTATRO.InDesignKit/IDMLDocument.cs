/*
 * Opens an IDML source given either as an already unpacked folder or as a zipped file, and exposes
 * its designmap and ordered translatable strings. For a file, the archive is first unpacked into
 * the folder given by RemoveExtension on the file url, and the designmap is then read from that
 * folder. Extraction resolves every entry against the target root and skips any entry whose full
 * path falls outside it. Clone returns a shallow copy that shares the designmap and the string
 * list with the original.
 */
using System;
using System.Collections.Generic;
using System.IO;

// b3 objects
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;


// zip
using ICSharpCode.SharpZipLib.Zip;

namespace TELTATRO.InDesignKit
{
    public class IDMLDocument : ICloneable
    {
        //------------ fields
        private IUrl mIDMLUrl;
        private IDMLDesignmap mDesignmap;
        /// <summary>
        /// Holds the same list instance as the designmap's OrderedTranslatableStrings, so a change
        /// made through either one is seen by both.
        /// </summary>
        private List<string> mOrderedTranslatableStrings;

        // this

        public IUrl IDMLUrl
        {
            get
            {
                return mIDMLUrl;
            }
            set
            {
                mIDMLUrl = value;
            }
        }
        public IDMLDesignmap Designmap
        {
            get
            {
                return mDesignmap;
            }
            set
            {
                mDesignmap = value;
            }
        }

        public List<string> OrderedTranslatableStrings
        {
            get
            {
                return mOrderedTranslatableStrings;
            }
            set
            {
                mOrderedTranslatableStrings = value;
            }
        }
        //------------ ctor

        public IDMLDocument(IUrl sourceUrl)
        {
            //---- if the source is a folder -url
            if(sourceUrl.IsFolderPath)
            {
                // the Url given is not an idml-file (zip-file) but a folder - that is fine.
                IUrl tempFolderUrl = sourceUrl;
                // The folder is expected to hold designmap.xml at its top level. IDMLDesignmap
                // shows a message if it does not.
                IUrl tempDesignmapUrl = new Url(tempFolderUrl, "designmap", "xml");
                Designmap = new IDMLDesignmap(tempDesignmapUrl);
                mOrderedTranslatableStrings = Designmap.OrderedTranslatableStrings;

            }
            //---- if the sourceUrl is an idml-file
            else if (sourceUrl.DoesFileExist())
            {
                IDMLUrl = sourceUrl;
                // Unpacking must happen before the designmap is built, because IDMLDesignmap and
                // the spreads and stories it creates read their XML from the extracted files.
                IUrl tempPackageUrl = ExtractContent(IDMLUrl);
                IUrl tempDesignmapUrl = new Url(tempPackageUrl, "designmap", "xml");
                Designmap = new IDMLDesignmap(tempDesignmapUrl);
                mOrderedTranslatableStrings = Designmap.OrderedTranslatableStrings;
            }
            else
            {
                // The source is neither a folder nor an existing file: a message is shown and
                // every field stays null.
                UserAssistent tempUserAssistent = new UserAssistent();
                tempUserAssistent.ConfirmOK("IDML document [" + sourceUrl.ToString() + "] not found");
            }
        }
        //zip-persona
        public IUrl ExtractContent(IUrl idmlDocumentUrl)
        {
            // The target folder is the url returned by RemoveExtension. The two-argument overload
            // creates it when needed.
            IUrl tempTargetUrl = idmlDocumentUrl.RemoveExtension();
            ExtractContent(idmlDocumentUrl, tempTargetUrl);
            return tempTargetUrl;
        }

        // default ctor
        public IDMLDocument() { }

        /// <summary>
        /// extracts a given IDML-document to the given target-url (folder)
        /// </summary>
        /// <param name="idmlDocumentUrl">url for the idml-file</param>
        /// <param name="target">url of the target-folder</param>
        public void ExtractContent(IUrl idmlDocumentUrl, IUrl target)
        {
            // unzipping is made easy with a free open source tool: Sharp Zip Lib, http://www.icsharpcode.net/OpenSource/SharpZipLib/
            string tempTargetRoot = Path.GetFullPath(target.ToFileSystemPath());
            // The trailing separator makes the prefix check below exact. With root /out/book/, an
            // entry resolving to /out/book2/x.xml fails the check. Without the separator,
            // /out/book would be a prefix of that path and the entry would pass.
            if (!tempTargetRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                tempTargetRoot += Path.DirectorySeparatorChar;
            }
            // CreateDirectory does nothing when the folder already exists, so extracting into an
            // existing folder works. Existing files with the same names are overwritten by
            // File.Create below.
            Directory.CreateDirectory(tempTargetRoot);

            using (ZipFile tempZipFile = new ZipFile(idmlDocumentUrl.ToFileSystemPath()))
            {
                foreach (ZipEntry tempEntry in tempZipFile)
                {
                    // GetFullPath collapses segments such as "..", so an entry named ../x.xml
                    // resolves above the root and fails the prefix test.
                    string tempEntryPath = Path.GetFullPath(Path.Combine(tempTargetRoot, tempEntry.Name));
                    if (!tempEntryPath.StartsWith(tempTargetRoot, StringComparison.OrdinalIgnoreCase))
                    {
                        // entries must stay inside the target folder
                        continue;
                    }
                    if (tempEntry.IsDirectory)
                    {
                        Directory.CreateDirectory(tempEntryPath);
                        continue;
                    }
                    if (!tempEntry.IsFile)
                    {
                        continue;
                    }
                    // Archives may list files without separate folder entries, so each file's
                    // parent folder is created before it is written.
                    string tempEntryFolder = Path.GetDirectoryName(tempEntryPath);
                    if (!string.IsNullOrEmpty(tempEntryFolder))
                    {
                        Directory.CreateDirectory(tempEntryFolder);
                    }
                    // The entry stream yields decompressed bytes. Both streams are closed after
                    // each entry, even if copying throws.
                    using (Stream tempInput = tempZipFile.GetInputStream(tempEntry))
                    using (FileStream tempOutput = File.Create(tempEntryPath))
                    {
                        tempInput.CopyTo(tempOutput);
                    }
                }
            }
        }

        public object Clone()
        {
            // MemberwiseClone copies field values only, so the clone and the original share the
            // same IUrl, IDMLDesignmap and string list objects.
            IDMLDocument tempIDMLDocument = (IDMLDocument)MemberwiseClone();
            return tempIDMLDocument;
        }
    }
}
