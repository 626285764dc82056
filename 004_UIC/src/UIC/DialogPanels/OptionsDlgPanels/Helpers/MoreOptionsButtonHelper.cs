/*
 * When Options.AdvancedMode is off, puts the owning panel into simple mode. Except on WinSt, it
 * also adds a divider and a "More options" button that takes the panel out of simple mode.
 * OnSimple shows these two items only while the panel is simple. In advanced mode nothing is
 * created and the mode is left alone.
 */
using UIC.UIElementModels;
using UIC.AppWindows;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    class MoreOptionsButtonHelper
    {
        UIElementModels.IDivLineView _MoreOptionsDiv = null;
        UIElementModels.ButtonModel _MoreOptions = null;

        public MoreOptionsButtonHelper(BaseDlgPanel c)
        {
            if( !Options.AdvancedMode )
            {
                if( CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WinSt )
                {
                    _MoreOptionsDiv = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(c.Creator.RootGroup);
                    // The click handler calls SwitchSimpleMode(false), so the panel's override
                    // hides these items again through OnSimple.
                    _MoreOptions = new ButtonModel(c, c.Creator.RootGroup, CPC.Loc.g.GetString("More options"), "", (o, ev) =>
                    {
                        c.SwitchSimpleMode(false);
                    }, false, false);
                }
                // Runs during construction, so the panel's SwitchSimpleMode override executes
                // before the panel's own constructor has finished.
                c.SwitchSimpleMode(true);
            }
        }

        public void OnSimple(bool simple)
        {
            if( _MoreOptionsDiv != null ) _MoreOptionsDiv.IDivLineView_SetVisible(simple);
            if( _MoreOptions != null ) _MoreOptions.SetVisible(simple);
        }
    }
}
