namespace Providers.OTTBase
{
	/// <summary>Result receiver for a url refresh whose caller needs nothing back.</summary>
	public class GetUrlBaseCommandResultImpl : IGetUrlBaseCommandResult
	{
	}
}
