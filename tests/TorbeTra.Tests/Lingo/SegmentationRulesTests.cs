/*
 * Checks that opening the rule editor dialog starts the user's rule file from the factory rules
 * and records its path in the shared registry, and that a break rule added to that file changes
 * how a splitter divides text. The constructor saves the file's text and whether its folder
 * existed. Dispose puts back exactly that state, along with the registry setting and the
 * splitter's shared rules, so nothing leaks into later tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.TextUtilitiesKit;
using Xunit;

namespace TorbeTra.Tests.Lingo {
	/// <summary>
	/// Job L19 (its WPF rule grids followed through the code): the segmentation rule editor keeps the user's rules in
	/// documents:LingoSRX/SegmentationRules.srx, starting from the factory rules, and segmentation follows the rules saved there.
	/// </summary>
	[Collection("Runs alone")]
	public class SegmentationRulesTests : IDisposable {
		/// <summary>
		/// xUnit builds a new instance for each fact, so this path and the saved state below belong
		/// to one test.
		/// </summary>
		private readonly string mRules = new Url("documents:LingoSRX/SegmentationRules.srx").ToFileSystemPath();
		private readonly string mSaved;
		private readonly bool mHadFolder;
		private readonly string mSetting = Registry.Shared.GetAttributeString("Misc/SRXEditor");

		public SegmentationRulesTests() {
			// A null here records that there was no file to restore.
			mSaved = File.Exists(mRules) ? File.ReadAllText(mRules) : null;
			mHadFolder = Directory.Exists(Path.GetDirectoryName(mRules));
		}

		public void Dispose() {
			// Restoring goes from widest to narrowest: a folder the test made is removed whole, a
			// file it made is deleted, and an existing file gets its old text back.
			if (!mHadFolder)
				Directory.Delete(Path.GetDirectoryName(mRules), true);
			else if (mSaved == null)
				File.Delete(mRules);
			else
				File.WriteAllText(mRules, mSaved);
			Registry.Shared.Set("Misc/SRXEditor", mSetting);
			// Later splitters then read the restored rules rather than the rule this test added.
			SegmentSplitter.ClearSharedRules();
		}

		[Fact]
		public void RulesStartFromTheFactoryAndSavedRulesSplitTheText() {
			// With no file present, the dialog must create it from the factory rules.
			File.Delete(mRules);
			using (var dialog = new SRXEditorDialog()) {
				Assert.Equal(mRules, dialog.DefaultSRXFileUrl.ToFileSystemPath());
				Assert.Equal(File.ReadAllText(dialog.FactorySRXFileUrl.ToFileSystemPath()), File.ReadAllText(mRules));
				Assert.Equal(mRules, Registry.Shared.GetAttributeString("Misc/SRXEditor"));
			}

			// a break rule added and saved as the dialog's OK does
			var serializer = new XmlSerializer(typeof(SegmentationRules));
			SegmentationRules rules;
			using (var reader = new StreamReader(mRules))
				rules = (SegmentationRules)serializer.Deserialize(reader);
			// breakSpecified must be true, or XmlSerializer leaves the break attribute out. The
			// rule breaks after a semicolon and its whitespace, with an empty after-pattern.
			var added = new rule { @break = ruleBreak.yes, breakSpecified = true, beforebreak = new beforebreak(), afterbreak = new afterbreak() };
			added.beforebreak.Text.Add(@";\s+");
			added.afterbreak.Text.Add("");
			LanguageRule userDefined = rules.Body.languagerules.Single(lr => lr.LanguageRuleName == "UserDefined");
			// The new rule is appended after the existing user-defined rules rather than replacing
			// them.
			userDefined.Rules = rules.GetUserDefinedRules().Concat(new[] { added }).ToArray();
			using (var writer = new StreamWriter(mRules))
				serializer.Serialize(writer, rules);
			SegmentSplitter.ClearSharedRules();

			// "Open it; close it." breaks after "; ", so the first segment keeps the space: "Open
			// it; " then "close it.".
			Assert.Equal(new[] { "Open it; ", "close it." }, new SegmentSplitter("en-US").Split("Open it; close it."));
		}
	}
}
