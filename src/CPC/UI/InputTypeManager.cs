/*
 * Keeps the text input mode and the remote-control and touch flags as static state backed by the
 * Controls section of UIOptions.Ini. LoadSettings fills the backing fields straight from the ini
 * and writes nothing back. Each property setter writes its change to the ini: RcKeyboardMode and
 * bTouchPressent write only when the value differs, while bRcPressent writes on every set.
 * OnAnyTouchEvent2 switches to remote-control mode on the first D-pad key seen while that mode is
 * off.
 */
using NoPCL;
using Tools;
using UIC.Actions;
using UIC.Managers;
using CPC.UI;

namespace CPC.UI
{
    public class InputTypeManager
    {
        static private ETextInputType _RcKeyboardMode;
        protected static bool _bRcPressentDefault;
        protected static bool _bRcPressent;
        protected static bool _bTouchPressentDefault = false;
        protected static bool _bTouchPressent;

        public static string GetWayCaption(ETextInputType lo)
        {
            Loc l = Loc.g;

            switch (lo)
            {
                case ETextInputType.VirtualKeyboard: return l.GetString("Virtual keyboard");
                case ETextInputType.HardwareKeyboard: return l.GetString("Hardware keyboard");
                case ETextInputType.TextByRcNumbers: return l.GetString("Over RC numbers");
                case ETextInputType.OnlyNumbers: return l.GetString("Channel numbers");
                case ETextInputType.Voice: return l.GetString("Voice");
            }
            // A value not listed above, such as a stored int outside the enum, gets an empty
            // caption.
            return "";
        }

        /// <summary>
        /// Returns false only for VirtualKeyboard and for values outside the enum.
        /// </summary>
        public static bool IsNotNeedVirtualKeyboardForCurrentMode()
        {
            return RcKeyboardMode == ETextInputType.HardwareKeyboard || RcKeyboardMode == ETextInputType.Voice ||
                RcKeyboardMode == ETextInputType.OnlyNumbers || RcKeyboardMode == ETextInputType.TextByRcNumbers;
        }

        /// <summary>
        /// Voice comes first, and is offered only when VoiceManager reports it possible. The
        /// remaining entries keep a fixed order that differs from the enum order.
        /// </summary>
        public static ETextInputType[] GetInputTypesList()
        {
            var l = new System.Collections.Generic.List<ETextInputType>();
            if (VoiceManager.IsPossible())
                l.Add(ETextInputType.Voice);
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
                    UIOptions.Ini.WriteInt("Controls", "RcKeyboardMode", (int)_RcKeyboardMode);
                }
            }

            get { return _RcKeyboardMode; }
        }

        public static bool bRcPressent
        {
            set
            {
                _bRcPressent = value;
                UIOptions.Ini.WriteBool("Controls", "RcPressent", _bRcPressent);
            }
            get { return _bRcPressent; }
        }

        public static bool bTouchPressent
        {
            set
            {
                if (_bTouchPressent != value)
                {
                    _bTouchPressent = value;
                    UIOptions.Ini.WriteBool("Controls", "bTouchPressent", _bTouchPressent);
                }
            }

            get { return _bTouchPressent; }
        }

        public static void OnAnyTouchEvent2(MyKeycode key)
        {
            // Once the flag is true this does nothing, so the setter's ini write happens only on
            // the first D-pad press. Other keys never change the flag, and nothing here sets it
            // back to false.
            if (!_bRcPressent)
            {
                switch (key)
                {
                    case MyKeycode.DpadUp:
                    case MyKeycode.DpadRight:
                    case MyKeycode.DpadLeft:
                    case MyKeycode.DpadDown:
                        bRcPressent = true;
                        UILog.Log("To RC mode.");
                        break;
                }
            }
        }

        public static void LoadSettings()
        {
            var ini = UIOptions.Ini;
            _bTouchPressent = ini.ReadBool("Controls", "bTouchPressent", _bTouchPressentDefault);
            _bRcPressent = ini.ReadBool("Controls", "RcPressent", _bRcPressentDefault);

			// The stored integer is cast to the enum as it is. The customization default applies
			// only when the key is missing.
			_RcKeyboardMode = (ETextInputType)ini.ReadInt("Controls", "RcKeyboardMode", (int)CPC.Customization.Manager.Current.GetDefault_RcKeyboardMode());
        }

        /// <summary>
        /// The ini stores these as int values, so member order decides what saved settings mean.
        /// </summary>
        public enum ETextInputType
        {
            HardwareKeyboard,
            TextByRcNumbers,
            VirtualKeyboard,
            OnlyNumbers,
            Voice,
        }
    }

}
