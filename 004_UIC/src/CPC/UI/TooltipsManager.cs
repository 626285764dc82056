/*
 * Shows each one-time hint message at most once, and remembers in the common ini file which hints
 * have already been used. Each hint id maps to a localized text. OnEvent shows the hint through a
 * platform prompt, or failing that a message box panel in the given window, and then marks it as
 * seen. IsCheckEvent only consumes the hint and leaves showing it to the caller. Seen state is
 * stored as a string with one letter per id.
 */
using UIC.AppWindows;
using System;
using System.Linq;
using System.Text;

using UIC.PlatformDepended.API;

using BaseTypes;
using Providers;
using Providers.Devices;
using Tools;
using CPC;
using EPG;
using ProvidersEngine;
using CPC.Engines;
using CPC.Engines.AP;
using CPC.Engines.Settings;
using UIC.Actions.List;
using UIC.Widgets.HotBar;
using UIC.Actions;
using UIC.PlatformDepended.Widgets;
using EPG.Data.Cpc;
using NoPCL;
using UIC.DialogPanels;
using UIC.LeftSide;
using CPC.Customization;

namespace CPC.UI
{ 
    public class TooltipsManager
    {
        /// <summary>
        /// Order matters: each value's position is its letter in the stored Disabled string, so
        /// inserting a value in the middle remaps saved state.
        /// </summary>
        public enum EID
        {
            Playback, LongBackForExit, AskNumberUsing, WritePermission, MMTV_LongOK
        }

        /// <summary>
        /// One flag per id; true means the hint is still pending.
        /// </summary>
        private bool[] _EnabledArray = new bool[System.Enum.GetNames(typeof(EID)).Length];
        private bool   _NotLoaded = true;

        public static TooltipsManager _m = new TooltipsManager();
        
        void Load()
        {
            // Every hint starts enabled, then each letter in the saved string disables the id at
            // its offset from 'a'. For example, 'ac' disables Playback and AskNumberUsing. Letters
            // outside the id range are ignored.
            for(int i=0; i<_EnabledArray.Length; i++)
                _EnabledArray[i] = true;
            String s = UIC.Options.CommonIni.ReadString("Tooltips", "Disabled", "");
            for(int i=0; i<s.Length; i++)
            {
                int j = (int) (s[i] - 'a');
                if(j >= 0 && j < _EnabledArray.Length)
                    _EnabledArray[j] = false;
            }
        }
        void Save()
        {
            StringBuilder sb = new StringBuilder();
            // The inverse of Load: one letter per disabled id, in id order.
            for(int i=0; i<_EnabledArray.Length; i++)
                if(!_EnabledArray[i])
                    sb.Append((char) ('a' + i));
            UIC.Options.CommonIni.WriteString("Tooltips", "Disabled", sb.ToString());
        }
        
        private string GetString(EID id)
        {
            string sMsg = "";
            switch(id)
            {
                case EID.Playback:            sMsg = "Playback_Tooltip";     break;
                case EID.LongBackForExit:     sMsg = "AppExit_Tooltip";      break;
                case EID.AskNumberUsing:      sMsg = "Playback_AskSearchByNumber";  break;
                // WritePermission has no case, so it yields null and Show displays nothing for it.
                case EID.MMTV_LongOK:         sMsg = "Use long OK for open menu";break;
            }

            if (string.IsNullOrEmpty(sMsg))
                return null;

            return Loc.g.GetString(sMsg);
        }

        public void OnEvent(AppWindow w, EID id, SimpleEventHandler onOk = null)
        {
            if (_NotLoaded)
              Load();

            // The hint is marked seen and saved right after Show returns, whether or not a dialog
            // actually appeared.
            if (_EnabledArray[(int) id] == true)
            {
              Show(id, onOk, w);
              _EnabledArray[(int) id] = false;
              Save();
            }
        }

        private void Show(EID id, SimpleEventHandler onOk, AppWindow w)
        {
            if (Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.TooltipsMessageBoxs))
                return;

            // The else binds to the inner if, so on these platforms both the Playback and the
            // LongBackForExit hints are suppressed.
            if (GlobalCPC.IsWin32WindowsCpcPlatform || !GlobalCPC.IsProgDVBEnginePossible)
                if (id == EID.Playback)
                    return;
                else
                    if (id == EID.LongBackForExit)
                        return;

            string MsgPanel = GetString(id);
            if (string.IsNullOrEmpty(MsgPanel))
                return;

            {
                // The default engine name in the text is replaced by the customization's engine
                // name when one is set.
                string sEngine = Customization.Manager.Current.GetEngineName();
                if(!string.IsNullOrEmpty(sEngine))
                    MsgPanel = MsgPanel.Replace("ProgDVB Engine", sEngine);
            }

            // The platform prompt is tried first. Only when it returns false is a message box
            // panel raised in w, and only that path can call onOk.
            if (!UIC.PlatformDepended.API.PlatformDialogs.ShowPromptDialog(MsgPanel))
            {
                 DlgPanelInitParams dp = new DlgPanelInitParams();
                 dp.Caption = "";
                 dp.DialogText = MsgPanel;
                 dp.PopupOKEvent = onOk;

                 w.RaisePopupDlgPanel(ELeftSideMode.MessageBox, dp);
            }
        }

        public bool IsCheckEvent(EID id)
        {
            if (_NotLoaded)
              Load();

            // Returns true just once per id and marks it seen at the same moment.
            if (_EnabledArray[(int) id] == true)
            {
              _EnabledArray[(int) id] = false;
              Save();
              return true;
            }
            else
              return false;
        }
    }
}
