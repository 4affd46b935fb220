namespace TELTATRO.LingoMdiEditorApi
{
	/// <summary>
	/// This is a dummy class, but has to be defined to enable 
	/// resource loading with the 'loc' assembly name.
	/// </summary>
	public class Resources
	{
	   /// <summary>
	   /// This public parameterless constructor keeps the type creatable without arguments.
	   /// </summary>
	   public Resources()
	   {
	   }
	}
}
