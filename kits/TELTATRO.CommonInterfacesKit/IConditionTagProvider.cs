using System.Drawing;
using TELTATRO.CoreKit;

namespace TELTATRO.CommonInterfacesKit {
	/// <summary>
	/// Gives the condition tags ("Set.Name") of the open project, their colours and the tags of its files.
	/// </summary>
	public interface IConditionTagProvider {
		/// <summary>The background colour of the condition tag longname.</summary>
		Color GetConditionTagBackgroundColor(string longname);

		/// <summary>Whether content with the condition tag longname is included by default.</summary>
		bool GetConditionTagDefaultState(string longname);

		/// <summary>All condition tags.</summary>
		StringList GetConditionTags();

		/// <summary>The file of the user's condition tag expressions.</summary>
		IUrl GetUserConditionTagExpressionsFile();

		/// <summary>Lets the user pick condition tags, current first; action tells what to do with them.</summary>
		StringList SelectConditionTags(StringList current, object refw, ref string action, out bool success);

		/// <summary>Lets the user pick condition tags, current first.</summary>
		StringList SelectConditionTags(StringList current, object refw, out bool success);

		/// <summary>The condition tags of u, inherited ones included.</summary>
		StringList GetAllConditionsForFile(IUrl u);

		/// <summary>The condition tags set on u.</summary>
		StringList GetConditionsForFile(IUrl u);

		/// <summary>The folder of the condition tag sets.</summary>
		IUrl ConditionTagSetFolder { get; }

		/// <summary>The condition tag set files.</summary>
		UrlList CollectConditionTagSets();
	}
}
