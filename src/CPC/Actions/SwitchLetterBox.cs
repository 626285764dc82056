/*
 * Cycles the current channel's letterbox mode on the B key. Execute takes the current channel,
 * gets the next mode from the helper, applies it through SetLetterBox and shows the new mode's
 * caption. SetLetterBox stores the mode on the channel, saves the channel, and passes the mode to
 * the video window when one exists.
 */
using System.Text;

using BaseTypes;

using CPC;
using CPC.Actions;

namespace CPC.Actions
{
    public class SwitchLetterBox : BaseAction
    {
        public SwitchLetterBox()
        {
            this._BindKey_User = MyKeycode.B;                        
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("LetterBox");
        }

        public override EAction GetID()
        {
            return EAction.SwitchLetterBox;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Standard;
        }
        public override string GetECommandString()
        {
            return "LetterBox";
        }
        public override void Execute(ExecuteParam prm)
        {
            Channel current = Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            // With no current channel there is no mode to step from, so nothing changes and no
            // message is shown.
            if (current == null)
                return;
            ELetterBox lb = CPC.Helpers.LetterBoxFunctions.GetNext(current.m_LetterBox);
            SetLetterBox(lb);
            OSD.BaseOSDManager._mBase.ShowMsgInfoTextIfPossible(Loc.g.GetString("LetterBox") + " - " + Helpers.LetterBoxFunctions.GetLetterBoxCaption(lb), false);
        }

        /// <summary>
        /// Static, so it can be called without an action instance; the mode still reaches the video
        /// window when no channel is current, and the result is true in every case.
        /// </summary>
        public static bool SetLetterBox(ELetterBox lb)
        {
            Engines.Log.WriteLine("LetterBox " + lb.ToString());
            Channel ch = Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch != null)
            {
                ch.m_LetterBox = lb;
                ChList.ChannelList._m.TryQuickChannelSave(ch, ch.m_ID, false);
            }

            if (Engines.Main.g_IVideoWindow != null)
                Engines.Main.g_IVideoWindow.IVideoWindow_LetterBox(lb);

            return true;
        }
    }
}
