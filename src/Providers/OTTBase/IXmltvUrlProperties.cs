namespace Providers.OTTBase
{
	/// <summary>An OTT source whose guide comes from an XMLTV address the user can set.</summary>
	public interface IXmltvUrlProperties
	{
		string IXmltvUrlProperties_Get();
		void IXmltvUrlProperties_Set(string url);
	}
}
