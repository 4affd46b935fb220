namespace TELTATRO.CommonInterfacesKit {
	/// <summary>
	/// Lets the user pick and edit the variables ("Set.Name") of the open project.
	/// </summary>
	public interface IVariableProvider {
		/// <summary>Opens the variable set of the variable longname for editing.</summary>
		void EditVariableSet(string longname);

		/// <summary>Lets the user pick a variable, current first; success tells whether one was picked.</summary>
		string PickVariable(string current, object refw, out bool success);
	}
}
