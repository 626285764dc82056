namespace Providers.OTTBase
{
	/// <summary>An OTT source that logs in with a MAC address the user can set.</summary>
	public interface IMacProperties
	{
		string IMacProperties_Get();
		void IMacProperties_Set(string mac);
	}
}
