/*
 * Fixes how Url turns its string forms into file-system paths and how it combines with folders.
 */
using System;
using System.IO;
using TELTATRO.CoreKit;
using Xunit;

namespace TorbeTra.Tests.CoreKit {
	/// <summary>
	/// The url forms the parts use, and how they resolve to file-system paths.
	/// </summary>
	public class UrlTests {
		[Fact]
		public void SchemesResolveToTheirFolders() {
			string resources = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources", "Templates", "Template.tbx");
			Assert.Equal(Path.GetFullPath(resources), Path.GetFullPath(new Url("resources:Templates/Template.tbx").ToFileSystemPath()));
			// The encoded space is decoded, and backslashes are turned into slashes so the check
			// holds on either path separator.
			Assert.Equal("/tmp/a b/c.xml", new Url("file:///tmp/a%20b/c.xml").ToFileSystemPath().Replace('\\', '/'));
			// A file: url and the plain path it names compare equal.
			Assert.Equal(new Url("/tmp/a b/c.xml"), new Url("file:///tmp/a%20b/c.xml"));
		}

		[Fact]
		public void RelativeUrlsResolveAgainstTheirFolder() {
			IUrl designmap = new Url(new Url("/work/doc"), "designmap", "xml");
			// The "Stories/.." pair collapses, so the story resolves to
			// /work/doc/Stories/Story_u1.xml under the designmap's folder.
			IUrl story = new Url(designmap.ToFolder(), "Stories/../Stories/Story_u1.xml");

			Assert.Equal("/work/doc/designmap.xml", designmap.ToString());
			Assert.Equal("/work/doc/Stories/Story_u1.xml", story.ToString());
			Assert.Equal(new[] { "Stories", "Story_u1.xml" }, story.ToRelativeSegments(designmap.ToFolder()));
			Assert.Equal("/work/doc/Stories/Story_u1", story.RemoveExtension().ToString());
			// A trailing slash marks a folder path; a path ending in a file name is not one.
			Assert.True(new Url("/work/doc/").IsFolderPath);
			Assert.False(story.IsFolderPath);
		}
	}
}
