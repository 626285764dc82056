/*
 * Gives a page a 'More options' button and starts the page in simple mode unless advanced mode is
 * on. On the mobile platform the button and the divider above it are left out. Clicking the button
 * switches the page out of simple mode, and OnSimple shows both only while the page is simple.
 */
using CPC.Customization;

using System.Text;

using UIC.LeftSide;
using UIC.Managers;
using UIC.UIControls;
using UIC.UIControls.ComboBox;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.OptionsPages.Helpers
{
    class MoreOptionsButtonHelper
    {
        private IDivLineView _MoreOptionsDiv = null;
        private ButtonModel _MoreOptions = null;
        public MoreOptionsButtonHelper(LeftSideBasePage c)
        {
            if (!Options.AdvancedMode)
            {
                if (GlobalCPC.CpcPlatform != CPlatform.CpcMobile)
                {
                    _MoreOptionsDiv = UIElementModelsViewCreator.Factory.CreateDivLiveView(c.Creator.RootGroup);
                    _MoreOptions = new ButtonModel(c, c.Creator.RootGroup,
                        CPC.Loc.g.GetString("More options"),
                "", (o,ev) => { c.SwitchSimpleMode(false); }, false, false);
                }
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
