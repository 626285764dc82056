/*
 * Defines three channel-change actions that differ only in data. Each one's constructor stores a
 * BaseEngine.ESetChildChannelMode in the inherited m_SetChannelType field. Each one also returns
 * its own EAction ID, a fixed command string and a caption taken from localized strings.
 */
using System.Text;
using UIC.Actions;
using ProgDvbNet.Forms;
using System.Windows.Forms;
using ProgDvbNet.Tools;
using ProgDvbNet.CPC;
using IxroTor.Tools;
using ProgDvbNet.Controller;
using Triggers;
using UIC.Tasks;
using DaldeRix;

namespace  ElmeVex.Actions
{
    class CChNewAction:CChAction
    {
        public CChNewAction()
        {
            // Storing the New mode here is the only behavioural difference from the two sibling
            // classes. The overrides below only identify this action.
            m_SetChannelType = BaseEngine.ESetChildChannelMode.New;
        }

        public override EAction GetID()
        {
            return EAction.NewChannel;
        }
        public override string GetECommandString()
        {
            return "ChNew";
        }
        public override string GetCaption()
        {
            return PLoc.P.GetString("ActionChangeChannelNew");
        }
    }
    class CChBackgroundAction2 : CChAction
    {
        public CChBackgroundAction2()
        {
            // Sets the AsBackground mode. Its ID keeps the enum's own spelling, BackgroudChannel.
            m_SetChannelType = BaseEngine.ESetChildChannelMode.AsBackground;
        }

        public override EAction GetID()
        {
            return EAction.BackgroudChannel;
        }
        public override string GetECommandString() 
        {
            return "ChBg"; 
        }
        public override string GetCaption()
        {
            return PLoc.P.GetString("ActionChangeChannelBg");
        }
     
    }
    class CChBackgroundRecordAction : CChAction
    {
        public CChBackgroundRecordAction()
        {
            // Sets the BackgroundCurrentInterruptRecord mode. Its three-part command string,
            // ChBgRecord, sets it apart from ChBg.
            m_SetChannelType = BaseEngine.ESetChildChannelMode.BackgroundCurrentInterruptRecord;
        }
        public override EAction GetID()
        {
            return EAction.BackgroudRecordChannel;
        }
        public override string GetECommandString() { return "ChBgRecord"; }
        public override string GetCaption()
        {
            return PLoc.P.GetString("ActionChangeChannelRecordBg");
        }
    }
}
