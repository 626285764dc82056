/*
 * Channel-change action variant that takes its child-channel mode from configuration and supplies
 * its own save name and localized caption, inheriting everything else from CChAction.
 */
using System.Text;
using System.Windows.Forms;
using ProgDvbNet.Win;
using ProgDvbNet.Win.Skin;
using ProgDvbNet.Common;
using ElmeVex.Actions.CommonActions;
using MinoBex;
using ProgDvbNet.commonActions;

namespace ElmeVex.Actions
{
    class CChBackgroundAction : CChAction
    {
        public CChBackgroundAction()
            : base()
        {
            // Runs after the base constructor, so this replaces any mode the base constructor
            // assigned.
            m_SetChannelType = ESetChildChannelMode.FromConfig;
        }


        public override string GetSaveName()
        {
            return ECommandStrings.OpenBackgrondChannel;
        }

        public override string GetCaption()
        {
            return Loc.GetString("ActionChangeChannelBg");
        }
    }
}
