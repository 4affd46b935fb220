namespace TELTATRO.CommonInterfacesKit {
	/// <summary>
	/// Gives the values of the variables of the open project.
	/// </summary>
	public interface IVariableSource {
		/// <summary>The value of the variable longname ("Set.Name"), or null.</summary>
		string GetVariableValue(string longname);

		/// <summary>The value of the variable name in the set named set, or null.</summary>
		string LookupVariable(string set, string name);
	}
}
