/*
 * A combo box for choosing the LibVlc audio output device. The device list maps device IDs to
 * display names and comes from the LibVlc API when that API is present. With no devices the
 * control is hidden. The selection is kept as an ID. On OK it is saved to the LibVlc engine
 * settings, and the result asks for the channel to be refreshed.
 */
using CPC;
using CPC.Engines.Settings;
using UIC.DialogPanels;
using UIC.PlatformDepended;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
    internal class LibVlcAudioDevice : BaseModel
    {
        private string _ValueID;
        /// <summary>
        /// The ID loaded at construction. OnOK compares against it to decide whether anything needs
        /// saving.
        /// </summary>
        private string _OriginalID;
        private Dictionary<string, string> _Devices = new Dictionary<string, string>();

        public LibVlcAudioDevice(BaseDlgPanel context) : base(context)
        {
            // With no LibVlc API the dictionary stays empty, which hides the control a few lines
            // later.
            _Devices = API.LibVlc != null ? API.LibVlc.LibVlc_GetAudioDevices() : new Dictionary<string, string>();
            _OriginalID = _ValueID = EnginesSettings.LibVlc.AudioDevice;
            CreateView(context, null);
            if (_Devices.Count == 0) SetVisible(false);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        /// <summary>
        /// Writes the new device and saves the LibVlc settings in one step.
        /// ChangedNeedRefreshChannel signals that playback has to restart to use the new output.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (_OriginalID == _ValueID) return EApplyDialogResult.NoChanged;
            else 
            {
                EnginesSettings.LibVlc.AudioDevice = _ValueID;
                EnginesSettings.LibVlc.Save();
                return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
        }

        /// <summary>
        /// Maps a display name back to its ID, taking the first key whose name matches. An unknown
        /// name keeps the previous ID.
        /// </summary>
        public override void OnChanged(string cur)
        {
            foreach (var item in _Devices.Keys)
            {
                if(_Devices[item] == cur)
                {
                    _ValueID = item;
                    break;
                }
            }
        }

        /// <summary>
        /// A stored ID that is no longer among the devices shows as an empty value.
        /// </summary>
        protected override string GetValue()
        {
            if (_Devices.ContainsKey(_ValueID)) return _Devices[_ValueID];
            else return "";
        }

        protected override string GetValueName()
        {
            return "vlcAD";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Audio output");
        }

        /// <summary>
        /// The current entry is found by comparing IDs with _ValueID, not by the currentValue text.
        /// Names are added in the dictionary's key order.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            try
            {
                foreach (string key in _Devices.Keys)
                {
                    if (key == _ValueID)
                    {
                        current = list.Count;
                    }
                    list.Add(_Devices[key]);
                }
            }
            catch { }
        }
    }
}
