/*
 * A combo box for the codepage of one channel's text, stored in the channel's Network block as
 * m_ItvCodePage. A channel without a Network block starts from codepage 0. Confirming a listed
 * codepage creates the block if needed before storing the value.
 */
using System; 
using System.Collections.Generic;
using BaseTypes;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    internal class RadioCodepage : BaseModel
    {
        private List<string> _CodepagesCaptions = new List<string>();
        private List<int> _CodepagesValues = new List<int>();
        private Channel _Channel;
        /// <summary>
        /// Set by GetEngineCodePages. GetValue shows an empty value while it is negative.
        /// </summary>
        private int _CurrentIndex = -1;

        public RadioCodepage(BaseDlgPanel context, Channel channel) : base(context)
        {
            _Channel = channel;
            int currentCodepageValue;
            if (channel.Network != null) currentCodepageValue = channel.Network.m_ItvCodePage;
            else currentCodepageValue = 0;
            Tools.Encodings.GetEngineCodePages(currentCodepageValue, out _CurrentIndex, _CodepagesCaptions, _CodepagesValues);
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        protected override string GetValue()
        {
            return _CurrentIndex >= 0 ? _CodepagesCaptions[_CurrentIndex] : "";
        }

        protected override string GetValueName()
        {
            return "Codepage";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("M3u Codepage");
        }

        /// <summary>
        /// Any listed caption returns ChangedNeedRefreshChannel, even when it equals the stored
        /// codepage. The value is narrowed to ushort before it is stored.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string v = GetValueFromUI();
            int p = _CodepagesCaptions.IndexOf(v);
            if (p >= 0)
            {
                UInt16 value = (ushort)_CodepagesValues[p];
                if (value >= 0 && _Channel.Network == null) _Channel.Network = new BaseTypes.Channel.NetworkChannelBlock();
                if (_Channel.Network != null) _Channel.Network.m_ItvCodePage = value;
                return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
            else return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// current becomes -1 when currentValue is not one of the captions.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            list.AddRange(_CodepagesCaptions);
            current = _CodepagesCaptions.IndexOf(currentValue);
        }
    }
}
