/*
 * Text box for a source's API server address. It shows an empty box when the provider has no URL
 * and passes an edited value to the provider on OK.
 */
using UIC.DialogPanels;
using Providers.OTTBase;

namespace UIC.UIElementModels.TextBox
{
    /// <summary>
    /// Address of the API server of an OTT source, typed by the user.
    /// </summary>
    public class SimpleHostEditor : TextBoxModel
    {
        protected OTTBaseProviderType _Provider;

        public SimpleHostEditor(BaseDlgPanel context, IGroup group, OTTBaseProviderType provider)
            : base(context, group, CPC.Loc.g.GetString("Server"), provider.GetApiServerUrlOrNull() ?? "", "Options_Host")
        {
            _Provider = provider;
        }

        public override EApplyDialogResult OnOK()
        {
            // Null is mapped to an empty string on both sides, so leaving the box empty for a
            // provider without a URL returns NoChanged and SetApiServerUrl is not called.
            if ((_Provider.GetApiServerUrlOrNull() ?? "") == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            _Provider.SetApiServerUrl(GetValueFromUI());
            return EApplyDialogResult.Changed;
        }
    }
}
