/*
 * Adds a "More options" button and divider to a panel outside advanced mode and puts that panel
 * into simple mode; clicking leaves simple mode. OnSimple shows both only while the panel is
 * simple.
 */
using System.Text;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    class MoreOptionsButtonHelper
    {
        IDivLineView _MoreOptionsDiv;
        ButtonModel _MoreOptions;
        public MoreOptionsButtonHelper(BaseDlgPanel c)
        {
            // In advanced mode nothing is created, so OnSimple finds both fields null.
            if (!Options.AdvancedMode)
            {
     //Android没有
                if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Android)
                {
                    _MoreOptionsDiv = UIElementModelsViewCreator.Factory.CreateDivLiveView(c.Creator.RootGroup);
                    _MoreOptions = new ButtonModel(c, c.Creator.RootGroup, CPC.Loc.g.GetString("More options"), "", (o, ev) => c.SwitchSimpleMode(false), false, false);
                }
                // Runs on Android too, where no button exists to leave simple mode.
                c.SwitchSimpleMode(true);
            }
        }
        public void OnSimple(bool simple)
        {
            if (_MoreOptionsDiv != null) _MoreOptionsDiv.IDivLineView_SetVisible(simple);
            if (_MoreOptions != null) _MoreOptions.SetVisible(simple);
        }
    }
}
