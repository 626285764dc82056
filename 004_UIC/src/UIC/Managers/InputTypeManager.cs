/*
 * Tracks how text is entered (RcKeyboardMode) and whether a remote control or touch input is
 * present, as static state persisted in the ini section "Controls". LoadSettings fills the fields
 * from the ini. The touch default it uses is set by OnDisplayFormat, which lets the platform
 * adjust both default flags, so that call affects loading only if it runs first. The property
 * setters write to the ini only when the value changes. ShowPopupKeyboardTypeDialog lists the
 * modes from GetInputTypesList with captions from GetWayCaption and applies the user's choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tools;
using BaseTypes;
using CPC.Customization;
using NoPCL;
using UIC.Actions;
using UIC.UIElementModels.SearchPanel;
using UIC.PlatformDepended;
using CPC;

namespace UIC.Managers
{
    public class InputTypeManager
    {
        public enum ETextInputType
        {
            HardwareKeyboard = 0,
            TextByRcNumbers = 1,
            VirtualKeyboard = 2,
            OnlyNumbers = 3,
            Voice = 4,
        }

        /// <summary>
        /// Holds HardwareKeyboard (0) until LoadSettings assigns it.
        /// </summary>
        static ETextInputType _RcKeyboardMode;

        #region plat.depended

        /// <summary>
        /// The two default flags are passed by ref to the platform's input detection in
        /// OnDisplayFormat. LoadSettings reads only the touch default; the RC flag defaults to
        /// false there.
        /// </summary>
        protected static bool _bRcPressentDefault = false;

        protected static bool _bRcPressent;

        protected static bool _bTouchPressentDefault = false;

        protected static bool _bTouchPressent;

        /// <summary>
        /// Raised by the bTouchPressent setter after a changed value has been persisted.
        /// </summary>
        public static SimpleEventHandler TouchPresentChanged;

        #endregion

        /// <summary>
        /// Maps each input type to a localized caption. A value outside the enum gives an empty
        /// string.
        /// </summary>
        public static string GetWayCaption( ETextInputType lo )
        {
            switch( lo )
            {
                case InputTypeManager.ETextInputType.VirtualKeyboard:
                    return Loc.g.GetString( "Virtual keyboard" );

                case InputTypeManager.ETextInputType.HardwareKeyboard:
                    return Loc.g.GetString( "Hardware keyboard" );

                case InputTypeManager.ETextInputType.TextByRcNumbers:
                    return Loc.g.GetString( "Over RC numbers" );

                case InputTypeManager.ETextInputType.OnlyNumbers:
                    return Loc.g.GetString( "Channel numbers" );

                case InputTypeManager.ETextInputType.Voice:
                    return Loc.g.GetString( "Voice" );

            }
            return "";
        }

        /// <summary>
        /// True for every defined mode except VirtualKeyboard. An undefined value cast into the
        /// enum also gives false.
        /// </summary>
        public static bool IsNotNeedVirtualKeyboardForCurrentMode()
        {
            return RcKeyboardMode == ETextInputType.HardwareKeyboard ||
                RcKeyboardMode == ETextInputType.Voice ||
                RcKeyboardMode == ETextInputType.OnlyNumbers ||
                RcKeyboardMode == ETextInputType.TextByRcNumbers;
        }


        /// <summary>
        /// Voice comes first and only when VoiceManager reports it possible. The array therefore
        /// has four or five entries, and every index shifts by one depending on that check.
        /// </summary>
        public static ETextInputType[] GetInputTypesList()
        {
            var list = new List<ETextInputType>();
            {
                if (VoiceManager.IsPossible())
                    list.Add(ETextInputType.Voice);

                list.Add(ETextInputType.HardwareKeyboard);
                list.Add(ETextInputType.VirtualKeyboard);
                list.Add(ETextInputType.TextByRcNumbers);
                list.Add(ETextInputType.OnlyNumbers);                
            }

            return list.ToArray();
        }

        public static InputTypeManager.ETextInputType RcKeyboardMode
        {
            get
            {
                return InputTypeManager._RcKeyboardMode;
            }
            set
            {
                if( InputTypeManager._RcKeyboardMode != value )
                {
                    InputTypeManager._RcKeyboardMode = value;
                    Options.OsIni.WriteInt( "Controls", "RcKeyboardMode", (int)InputTypeManager._RcKeyboardMode );
                }
            }
        }

        #region plat.depended

        public static bool bRcPressent
        {
            get
            {
                return InputTypeManager._bRcPressent;
            }
            set
            {
                // The assignment inside the argument stores the new value and persists it in one
                // step.
                if( InputTypeManager._bRcPressent != value )
                    Options.OsIni.WriteBool( "Controls", "RcPressent", InputTypeManager._bRcPressent = value );
            }
        }

        public static bool bTouchPressent
        {
            get
            {
                return InputTypeManager._bTouchPressent;
            }
            set
            {
                if( InputTypeManager._bTouchPressent != value )
                {
                    InputTypeManager._bTouchPressent = value;
                    Options.OsIni.WriteBool( "Controls", "bTouchPressent", InputTypeManager._bTouchPressent );
                    if( TouchPresentChanged != null )
                        TouchPresentChanged();                 
                }
            }
        }

        public static void LoadSettings()
        {
            var Ini = Options.OsIni;

            _bTouchPressent = Ini.ReadBool( "Controls", "bTouchPressent", _bTouchPressentDefault );
            _bRcPressent = Ini.ReadBool( "Controls", "RcPressent", false );

            // When the ini has no value, the default mode comes from the customization manager.
            _RcKeyboardMode = (InputTypeManager.ETextInputType)Ini.ReadInt( "Controls", "RcKeyboardMode"
                , (int)Manager.Current.GetDefault_RcKeyboardMode() );
        }


        /// <summary>
        /// The first D-pad key seen while no remote is recorded marks a remote as present and
        /// persists that. Once the flag is set, later calls do nothing.
        /// </summary>
        public static void OnAnyTouchEvent2( Actions.MyKeycode key )
        {
            if( !_bRcPressent )
            {
                if( key == MyKeycode.DpadUp || key == MyKeycode.DpadRight
                    || key == MyKeycode.DpadLeft || key == MyKeycode.DpadDown )
                {
                    bRcPressent = true;
                    UILog.Log( "To RC mode." );
                }
            }
        }

        public static void OnDisplayFormat( EDisplayFormat df )
        {
            PlatformDepended.API.VirtKeyboard.DetectInputType( df, ref _bTouchPressentDefault, ref _bRcPressentDefault );
        }

        /// <summary>
        /// The entry for the current mode is preselected. If that mode is not in the list, for
        /// example Voice when it is unavailable, index 0 is preselected.
        /// </summary>
        public static void ShowPopupKeyboardTypeDialog( SearchTextPanelModel2 textEdit, bool includeTextByNumbers, EventHandler ev )
        {
            var types = InputTypeManager.GetInputTypesList();

            List<string> strs = new List<string>();
            int currentIndex = 0;

            for( int i = 0; i < types.Length; i++ )
            {
                strs.Add( InputTypeManager.GetWayCaption( types[ i ] ) );
                if( types[ i ] == InputTypeManager.RcKeyboardMode )
                    currentIndex = i;
            }

            PlatformDepended.API.PlatformDialogs.ShowCustomListDlg( strs, currentIndex, Loc.g.GetString( "Way of input text" ), ( int index ) =>
            {
                // The chosen index maps back through the same types array used for the captions.
                // The keyboard is shown only for VirtualKeyboard and hidden for the other modes,
                // then ev is raised with a null sender and null arguments.
                InputTypeManager.RcKeyboardMode = types[ index ];

                if( InputTypeManager.RcKeyboardMode == ETextInputType.VirtualKeyboard )
                    textEdit.SearchText.ShowKeyboard();
                else
                    textEdit.SearchText.HideKeyboard();

                if( ev != null )
                    ev.Invoke( null, null );
            }, false );
        }

        #endregion
    }
}
