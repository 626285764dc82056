namespace Providers.OTTBase
{
	/// <summary>Receives the result of getting a channel url.</summary>
	public interface IGetUrlBaseCommandResult
	{
	}
}
