using System.Collections.Generic;
using UIC.DialogPanels;

namespace UIC.UIElementModels.TextBox
{
    /// <summary>
    /// HTTP user agent of a provider (ProviderParams.m_UserAgent); empty means the player's own.
    /// The drop-down offers the presets of GetUserAgentList.
    /// </summary>
    public class UserAgent : TextBoxModel
    {
        public const string USER_AGENT_CAPTION = "User agent";
        private BaseEngine.ProviderParams _Params;

        public UserAgent(BaseDlgPanel context, IGroup group, Providers.Provider provider)
            : base(context, group, CPC.Loc.g.GetString(USER_AGENT_CAPTION), provider.ProviderParams.m_UserAgent, "UserAgent")
        {
            _Params = provider.ProviderParams;
        }

        public UserAgent(BaseDlgPanel context, IGroup group, Providers.OTTBase.OTTBaseProviderType type)
            : this(context, group, type.GetTvProvider())
        {
        }

        // The first entry stands for "no own user agent"; the others are user agent strings.
        public static void GetUserAgentList(List<string> list)
        {
            list.Add(CPC.Loc.g.GetString("Default"));
            list.Add("VLC/3.0.20 LibVLC/3.0.20");
            list.Add("Mozilla/5.0 (Windows NT 10.0; Win64; x64)");
        }

        public override bool IsComboBoxNeeded()
        {
            return true;
        }

        public override List<string> GetItemsList(out int selected)
        {
            var list = new List<string>();
            GetUserAgentList(list);
            list.RemoveAt(0);
            selected = list.IndexOf(GetValueFromUI());
            return list;
        }

        public override EApplyDialogResult OnOK()
        {
            if (_Params.m_UserAgent == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            _Params.m_UserAgent = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }
    }
}
