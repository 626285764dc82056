/*
 * Contract for provider extensions: supplying fixed or requested session settings, switching
 * servers when needed, login state and logout, and a VOD source.
 */
namespace Providers
{
    public interface IProviderExtApi
    {
        Providers.OTTBase.SessionSettings ProviderExtApi_GetStaticWayServerSettings();
        /// <summary>
        /// Settings arrive through the passed handler.
        /// </summary>
        bool ProviderExtApi_RequestSettings(OTTBase.OTTBaseProvider.OnReceiveSettinsEventHandler proc);
        bool ProviderExtApi_ChangeServerSettingsIfNeed(Providers.OTTBase.SessionSettings ss);
        bool ProviderExtApi_Logout(); 
        bool ProviderExtApi_IsNeedLogin();
        bool ProviderExtApi_IsNeedPassword();
        bool ProviderExtApi_ClearStackAfterLoginCancel();
        VOD.IVodSource ProviderExtApi_GetVodSource();
    }
}
