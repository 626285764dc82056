/*
 * Holds, as static state, the way the user enters text and whether a remote control or touch
 * screen is present, saved in the "Controls" ini section. LoadSettings fills the fields from the
 * ini, while the property setters write back only when a value changes. OnDisplayFormat lets the
 * platform update the detected defaults, and OnAnyTouchEvent2 switches to remote mode on a D-pad
 * key. ShowPopupKeyboardTypeDialog lists the offered input types with localized captions and
 * applies the chosen one to a search panel.
 */
using System.Collections.Generic;
using CPC.Customization;
using NoPCL;
using UIC.Actions;
using UIC.PlatformDepended;
using UIC.UIElementModels.SearchPanel;

namespace UIC.Managers
{
    public class InputTypeManager
    {
        #region Engine
        
        /// <summary>
        /// Raised only when bTouchPresent actually changes through its setter, not by
        /// LoadSettings.
        /// </summary>
        public static NoPCL.SimpleEventHandler TouchPresentChanged;

        private static ETextInputType _RcKeyboardMode;
        /// <summary>
        /// Updated by OnDisplayFormat through the platform detection call.
        /// </summary>
        protected static bool _bRcPressentDefault = true;

        //Как это устройство детектится по умолчанию
        protected static bool _bRcPresent = false;
        /// <summary>
        /// Default for touch presence when the ini holds no value. OnDisplayFormat can change it,
        /// so it must run before LoadSettings for the detected value to take effect.
        /// </summary>
        protected static bool _bTouchPresentDefault = false;
        protected static bool _bTouchPresent = false;
        public enum ETextInputType { HardwareKeyboard, TextByRcNumbers, VirtualKeyboard , OnlyNumbers, Voice}

        public static string GetWayCaption(ETextInputType lo)
        {
            switch (lo)
            {
                case ETextInputType.VirtualKeyboard:
                    return CPC.Loc.g.GetString("Virtual keyboard");
                case ETextInputType.HardwareKeyboard:
                    return CPC.Loc.g.GetString("Hardware keyboard");
                case ETextInputType.TextByRcNumbers:
                    return CPC.Loc.g.GetString("Over RC numbers");
                case ETextInputType.OnlyNumbers:
                    return CPC.Loc.g.GetString("Channel numbers");
                case ETextInputType.Voice:
                    return CPC.Loc.g.GetString("Voice");
            }
            // Any other value yields an empty caption.
            return "";
        }

        public static bool IsNotNeedVirtualKeyboardForCurrentMode()
        {
            // True for each listed mode, which leaves VirtualKeyboard as the one enum mode that
            // returns false.
            return RcKeyboardMode == ETextInputType.HardwareKeyboard ||
                   RcKeyboardMode == ETextInputType.Voice ||
                   RcKeyboardMode == ETextInputType.OnlyNumbers ||
                   RcKeyboardMode == ETextInputType.TextByRcNumbers;
        }

        public static ETextInputType[] GetInputTypesList()
        {
            List<ETextInputType> l = new List<ETextInputType>();
            // Voice is offered, as the first entry, only when VoiceManager reports it possible.
            // The dialog's indexes follow this order.
            if (VoiceManager.IsPossible()) l.Add(ETextInputType.Voice);
            l.Add(ETextInputType.HardwareKeyboard);
            l.Add(ETextInputType.VirtualKeyboard);
            l.Add(ETextInputType.TextByRcNumbers);
            l.Add(ETextInputType.OnlyNumbers);
            return l.ToArray();
        }

        public static ETextInputType RcKeyboardMode
        {
            set
            {
                if (_RcKeyboardMode != value)
                {
                    _RcKeyboardMode = value;
                    // Saved as the enum's integer value, which LoadSettings casts back without a
                    // range check.
                    Options.OsIni.WriteInt("Controls", "RcKeyboardMode", (int) _RcKeyboardMode);
                }
            }
            get { return _RcKeyboardMode; }
        }

        public static bool bRcPresent
        {
            set
            {
                if (_bRcPresent != value)
                {
                    // The assignment inside the call stores the new value before it is written to
                    // the ini.
                    Options.OsIni.WriteBool("Controls", "RcPressent", _bRcPresent = value);
                }
            }
            get { return _bRcPresent; }
        }

        public static bool bTouchPresent
        {
            set
            {
                if (_bTouchPresent != value)
                {
                    _bTouchPresent = value;
                    Options.OsIni.WriteBool("Controls", "bTouchPressent", _bTouchPresent);
                    // Raised after the value is stored and saved, so handlers read the new value.
                    if (TouchPresentChanged != null) TouchPresentChanged();
                }
            }
            get { return _bTouchPresent; }
        }

        public static void LoadSettings()
        {
            Tools.NetIniFile ini = Options.OsIni;
            // Assigns the fields directly, so no change event is raised and nothing is written
            // back.
            _bTouchPresent = ini.ReadBool("Controls", "bTouchPressent", _bTouchPresentDefault);
            _bRcPresent = ini.ReadBool("Controls", "RcPressent", false);
            // When the ini has no entry, the default mode comes from the customization manager.
            _RcKeyboardMode = (ETextInputType)ini.ReadInt("Controls", "RcKeyboardMode", (int)Manager.Current.GetDefault_RcKeyboardMode());
        }

        public static void OnAnyTouchEvent2(MyKeycode key)
        {
            // Only moves into remote mode; nothing here sets bRcPresent back to false.
            if (_bRcPresent == false)
            {
                if (key == MyKeycode.DpadUp ||
                    key == MyKeycode.DpadRight ||
                    key == MyKeycode.DpadLeft ||
                    key == MyKeycode.DpadDown)
                {
                    bRcPresent = true;
                    CPC.UILog.Log("To RC mode.");
                }
            }
        }

        public static void OnDisplayFormat(EDisplayFormat df)
        {
            // The platform may overwrite both defaults through ref.
            API.VirtKeyboard.DetectInputType(df, ref _bTouchPresentDefault, ref _bRcPressentDefault);
        }

        #endregion

        public static void ShowPopupKeyboardTypeDialog(SearchTextPanelModel2 textEdit, bool includeTextByNumbers, System.EventHandler ev)
        {
            ETextInputType[] types = InputTypeManager.GetInputTypesList();
            List<string> list = new List<string>();
            int index = 0;
            for (int i = 0; i < types.Length; i++)
            {
                list.Add(InputTypeManager.GetWayCaption(types[i]));
                // Preselects the current mode. If that mode is not in the list (e.g. Voice is not
                // possible now), index stays 0.
                if (types[i] == RcKeyboardMode) index = i;
            }

            API.PlatformDialogs.ShowCustomListDlg(list, index, CPC.Loc.g.GetString("Way of input text"),
                (i) =>
                {
                    // i indexes types, which has the same order used to build the captions.
                    RcKeyboardMode = types[i];
                    if (RcKeyboardMode == ETextInputType.VirtualKeyboard)
                    {textEdit.SearchText.ShowKeyboard();}
                    else
                    {textEdit.SearchText.HideKeyboard();}

                    // Sender and arguments are both null.
                    if (ev != null) ev(null, null);
                }, false
            );
        }
    }
}
