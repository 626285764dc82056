/*
 * A combo box for one PlaybackWay, such as the decoding path for a given stream kind. It offers
 * the way's possible modes and then the platform codec names for the same way ID. Picking a codec
 * name switches the way to MediaCodec with that codec. Picking a mode caption sets that mode. Any
 * change asks for the channel to be refreshed.
 */
using System;
using System.Collections.Generic;
using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.PlatformDepended;
using NoPCL;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    internal class PlaybackWayCombobox : BaseModel
    {
        /// <summary>
        /// Empty when GetPossibilityList throws. The popup can still list codec names.
        /// </summary>
        protected PlaybackWay.EWay[] _Modes;
        protected List<string> _CodecList;
        private string _Caption;
        private string _ToolTip;
        private PlaybackWay _Way;

        public PlaybackWayCombobox(
            BaseDlgPanel context,
            PlaybackWay way,
            string caption,
            string tooltip = ""
            ) : base(context)
        {
            _Caption = caption;
            _ToolTip = tooltip;
            // If the possibility list fails, _Modes is left empty.
            try
            {
                _Way = way;
                _Modes = _Way.GetPossibilityList().ToArray();
            }
            catch { _Modes = new PlaybackWay.EWay[0]; }
            // The codec list may be null. Every user of it checks for null first.
            _CodecList = PlatformDeviceInfo.GetCodecList(_Way.ID, true);
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        /// <summary>
        /// True when there is more than one mode to choose from. Codec names are not counted.
        /// </summary>
        public bool IsMoreOne()
        {
            return _Modes != null && _Modes.Length > 1;
        }

        /// <summary>
        /// Codec names are checked before mode captions. Text in the codec list always takes the
        /// MediaCodec branch, even if a mode caption reads the same. Reselecting the current codec
        /// or mode returns NoChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string v = GetValueFromUI();
            if(_CodecList != null && _CodecList.IndexOf(v) >= 0)
            {
                if (_Way.Way != PlaybackWay.EWay.MediaCodec || _Way.CodecName != v)
                {
                    _Way.Way = PlaybackWay.EWay.MediaCodec;
                    _Way.CodecName = v;
                    return EApplyDialogResult.ChangedNeedRefreshChannel;
                }
            }
            else
            {
                foreach (var item in _Modes)
                {
                    if (PlaybackModesConsts.GetPlaybackModeCaption(item, _Way.ID, false) == v)
                    {
                        if (_Way.Way != item)
                        {
                            _Way.Way = item;
                            return EApplyDialogResult.ChangedNeedRefreshChannel;
                        }
                        break;
                    }
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// A MediaCodec way with a codec name displays the codec. Otherwise the mode caption is
        /// shown.
        /// </summary>
        protected override string GetValue()
        {
            if (_Way.Way == PlaybackWay.EWay.MediaCodec && !string.IsNullOrEmpty(_Way.CodecName))
            {
                return _Way.CodecName;
            }
            else
            {
                return PlaybackModesConsts.GetPlaybackModeCaption(_Way.Way, _Way.ID, false);
            }
        }

        protected override string GetValueName()
        {
            // The value name is built from the way's ID, so each instance keeps a distinct name.
            return "Options_" + _Way.ID.ToString();
        }

        protected override string GetCaption()
        {
            return _Caption;
        }

        protected override string GetToolTip()
        {
            return _ToolTip;
        }

        /// <summary>
        /// Mode captions come first, then codec names. A codec entry becomes current only when the
        /// way is MediaCodec and its name matches CodecName. It can override a mode caption that
        /// matched currentValue.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var p in _Modes)
            {
                string s = PlaybackModesConsts.GetPlaybackModeCaption(p, _Way.ID, false);
                if (s == currentValue) current = list.Count;
                list.Add(s);
            }
            if (_CodecList != null)
            {
                foreach (var p in _CodecList)
                {
                    if (_Way.Way == PlaybackWay.EWay.MediaCodec)
                    {
                        if (p == _Way.CodecName) current = list.Count;
                    }
                    list.Add(p);
                }
            }
        }
    }
}
