namespace TELTATRO.CommonInterfacesKit {
	/// <summary>
	/// The long names of variables: "set.name", the variable name within its variable set.
	/// </summary>
	public static class VariableFormatter {
		/// <summary>Splits longname at its first dot into the set and the name; a name without a dot has an empty set.</summary>
		public static void SplitLongVariable(string longname, out string set, out string name) {
			int dot = longname.IndexOf('.');
			set = dot < 0 ? string.Empty : longname.Substring(0, dot);
			name = longname.Substring(dot + 1);
		}
	}
}
