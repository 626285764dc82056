/*
 * Cycles the current channel's aspect ratio on the V key or the "Ratio" remote key. Execute looks
 * up the channel in the channel list, picks the next ratio, applies it through SetRatio and shows
 * a caption. When the new ratio is the unknown one, which is shown as auto, the caption also gets
 * the current graph's detected ratio in brackets. SetRatio stores the ratio on the current
 * channel, saves it, and passes it to the video window.
 */
using System;
using System.Text;

using BaseTypes;

using CPC;
using CPC.Actions;

namespace CPC.Actions
{
    public class SwitchRatio : BaseAction
    {
        public SwitchRatio()
        {
            this._BindKey_User = MyKeycode.V;            
            this._RcKey = "Ratio";
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Action_SwitchRatio");
        }

        public override EAction GetID()
        {
            return EAction.SwitchRatio;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Standard;
        }

        public override string GetECommandString()
        {
            return "Ratio";
        }                

        public override void Execute(ExecuteParam prm)
        {
            Channel ch = Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch == null)
                return;
            // The current ratio is read from the channel list's entry with the same ID, and the
            // action stops if the list has no such ID.
            ch = ChList.ChannelList._m.FindChannel(ch.m_ID);
            if (ch == null)
                return;

            Ratio next = PritaRio.RatioFunctions.GetNextRatio(ch.m_Ratio);
            
            SetRatio(next);

            string info = this.GetRationCaption(next, false);
            if(next.Value == Ratio.Unknow().Value)
            {
                Ratio auto = Engines.Main.CurrentGraph_GetAutoRatio();
                if (auto.Value != Ratio.Unknow().Value)
                    info += String.Format(" [{0}]", this.GetRationCaption(auto, false));
            }

            OSD.BaseOSDManager._mBase.ShowMsgInfoTextIfPossible(Loc.g.GetString("Ratio") + " - " + info, false);
        }

        /// <summary>
        /// Replaces the helper's "free" and "unknow" strings with localized captions and leaves all
        /// other strings unchanged; div adds a " - " prefix, which Execute never requests.
        /// </summary>
        private string GetRationCaption(Ratio r, bool div)
        {
            string rs = PritaRio.RatioFunctions.Ratio2Sting(r);
            if (rs == "free")
                rs = Loc.g.GetString("Ratio_Free");
            if (rs == "unknow")
                rs = Loc.g.GetString("Ratio_Auto");

            if (div == false)
                return rs;

            return " - " + rs;
        }


        public static bool SetRatio(Ratio ratio)
        {
            Engines.Log.WriteLine("ratio " + ratio.ToString() );
            Channel ch = Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch != null)
            {
                ch.m_Ratio = ratio;
                ChList.ChannelList._m.TryQuickChannelSave(ch, ch.m_ID, false);
            }

            if (Engines.Main.g_IVideoWindow != null)
                Engines.Main.g_IVideoWindow.IVideoWindow_SetRatioManual(ratio);

            return true;
        }
    }
}
