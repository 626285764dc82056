/*
 * Shows one-time hints. Each EID has an enabled flag; the first matching event consumes the flag,
 * and the flag is saved as disabled. Disabled ids are kept in CommonIni under section "Tooltips",
 * key "Disabled", as a string of letters. OnEvent and IsCheckEvent reload the flags from the ini
 * while _NotLoaded is true, before they read them.
 */
using System;
using System.Linq;
using System.Text;
using Tools;


namespace CPC.UI
{
    public class TooltipsManager
    {
        public enum EID
        {
            Playback, 
            LongBackForExit,
            AskNumberUsing,
            WritePermission,
            MMTV_LongOK
        }

        public static TooltipsManager _m = new TooltipsManager();

        /// <summary>
        /// There is one flag per EID, indexed by its integer value, so the enum members must stay
        /// numbered 0 to n-1.
        /// </summary>
        bool[] _EnabledArray = new bool[System.Enum.GetNames(typeof(EID)).Length];
        bool _NotLoaded = true;

        /// <summary>
        /// An enabled hint is shown once, then disabled and saved, so later calls with the same id
        /// do nothing. This happens even when Show suppresses the dialog. onOk becomes the popup's
        /// OK handler.
        /// </summary>
        public void OnEvent(UIC.AppWindows.AppWindow w, EID id, NoPCL.SimpleEventHandler onOk = null)
        {
            if (_NotLoaded)
                Load();
            if (_EnabledArray[(int)id])
            {
                Show(id, onOk, w);
                _EnabledArray[(int)id] = false;
                Save();
            }
        }


        /// <summary>
        /// Consumes the flag the same way without showing anything: it returns true the first time
        /// and false afterwards, so the caller can present its own UI.
        /// </summary>
        public bool IsCheckEvent(EID id)
        {
            if (_NotLoaded)
                Load();
            if (_EnabledArray[(int)id])
            {
                _EnabledArray[(int)id] = false;
                Save();
                return true;
            }
            return false;
        }

        /// <summary>
        /// All flags are set to enabled first, and then each listed letter disables index c - 'a'.
        /// For example, "ac" disables Playback and AskNumberUsing. Characters out of range are
        /// ignored, so an empty or missing value leaves every hint enabled.
        /// </summary>
        void Load()
        {
            for (int n = 0; n < _EnabledArray.Length; n++)
            {
                _EnabledArray[n] = true;
            }



            string s = UIC.Options.CommonIni.ReadString("Tooltips", "Disabled", "");
            foreach(char c in s)
            {
                // a-z
                int n = c-'a';
                if (n>=0 && n < _EnabledArray.Length)
                {
                    _EnabledArray[n] = false;
                }
            }
        }

        /// <summary>
        /// This is the inverse of Load. Disabled index n is written as 'a' + n, so disabled
        /// LongBackForExit and MMTV_LongOK give "be". The scheme covers at most 26 ids.
        /// </summary>
        void Save()
        {

            StringBuilder sb = new StringBuilder();
            for (int n = 0; n < _EnabledArray.Length; n++)
            {
                if (!_EnabledArray[n])
                {
                    sb.Append((char)('a'+n));
                }
            }

            UIC.Options.CommonIni.WriteString("Tooltips", "Disabled", sb.ToString());
        }


        /// <summary>
        /// WritePermission has no case here, so it gets null, and Show displays nothing for it.
        /// </summary>
        string GetString(EID id)
        {
            string s = "";
            switch (id)
            {
                case EID.Playback: s = "Playback_Tooltip"; break;
                case EID.LongBackForExit: s = "AppExit_Tooltip"; break;
                case EID.AskNumberUsing: s = "Playback_AskSearchByNumber"; break;
                case EID.MMTV_LongOK: s = "Use long OK for open menu"; break;
                    
            }

            if (string.IsNullOrEmpty(s))
                return null;

            return Loc.g.GetString(s);
        }

        /// <summary>
        /// Nothing is shown when the customization hides tooltip message boxes. Playback and
        /// LongBackForExit are also skipped on Win32 or when the MeldaTra engine is not possible.
        /// If the platform prompt dialog returns false, a MessageBox panel on w is raised instead.
        /// </summary>
        void Show(EID id, NoPCL.SimpleEventHandler onOk, UIC.AppWindows.AppWindow w)
        {
            if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.TooltipsMessageBoxs))
                return;

            if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform || !CPC.Customization.GlobalCPC.IsMeldaTraEnginePossible)
                if (id == EID.Playback || id== EID.LongBackForExit)
                    return;

            string s = GetString(id);
            if (string.IsNullOrEmpty(s))
                return;

            string e = CPC.Customization.Manager.Current.GetEngineName();
            if (!string.IsNullOrEmpty(e))
                s = s.Replace("MeldaTra Engine", e);

            if (!UIC.PlatformDepended.API.PlatformDialogs.ShowPromptDialog(s))
            {
                UIC.DialogPanels.DlgPanelInitParams p = new UIC.DialogPanels.DlgPanelInitParams();
                p.Caption = "";
                p.DialogText = s;
                p.PopupOKEvent = onOk;
                w.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.MessageBox, p);
            }
        }
    }
}
