/*
 * Implements the UIC owner API for the Windows Forms host. It plays the system beep and shows
 * alert boxes, list menus and open-file dialogs. OS-specific calls (URL launch, clipboard, wait
 * cursor) go to one OsDependedOwnerApiWrapperc instance, and engine queries go to one AdcEngines
 * instance. Both are created with the wrapper and returned on every call. Thread methods use the
 * same PEMain sync controller as the CPC owner wrapper, and most of the remaining members do
 * nothing or return a fixed answer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using UIC.UicApi;
using UIC.PopupDialogs;

using BaseTypes;
using System.Drawing;
using DaldeRix.Skins;
using CPC.Actions;
using CPC.Helpers;

namespace ElmeVex.CD.UICWrapper
{
    class UicOwnerApiWrappercs : IUicOwnerApi
    {
        /// <summary>
        /// Created once per wrapper, so every GetOSDepended call returns this same object.
        /// </summary>
        OsDependedOwnerApiWrapperc _OsDependedOwnerApiWrapperc = new OsDependedOwnerApiWrapperc();

        public void MessageBeep()
        {
            System.Media.SystemSounds.Beep.Play();
        }

        public IUISound GetUiSoundApi()
        {
            return null;
        }


        public IOsDepended GetOSDepended()
        {
            return _OsDependedOwnerApiWrapperc;
        }

        /// <summary>
        /// Shared in the same way: one AdcEngines per wrapper, returned on each call.
        /// </summary>
        AdcEngines _AdcEngines = new AdcEngines();
        public IAdcEngines GetAdcEngines()
        {
            return _AdcEngines;
        }

        public UIC.UicApi.IChromecastApi GetChromecastApi()
        {
            return null;
        }


        public void PopupBaseUIElemetsDlg(EUIElementsDialogID id, DialogParams p)
        {
            // Only alert requests show anything. The box has OK and Cancel when OKEvent is set,
            // otherwise just OK, and OKEvent runs only when the user picks OK.
            if (id == EUIElementsDialogID.AlertTextAndDispose)
            {
                IWin32Window w = UIApi._m.ActionList_GetDialogParent();

                if (MessageBox.Show(w,
                    p.Text,
                    p.Caption,
                    p.OKEvent != null ? MessageBoxButtons.OKCancel :
                        MessageBoxButtons.OK
                    ) == DialogResult.OK)
                {
                    if (p.OKEvent != null) p.OKEvent();
                }

            }
            else
            {
                int a = 0;
                a = 1 / a;
            }
        }


        public void ShowCustomListDlg(List<string> list, int current, string caption, CPC.CpcApi.SelectItemEventHandler onSelect, bool notReturnFocusAfterSelect = false)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            // The handler rides on the menu's Tag, and Menu_item_Click reads it back from there
            // through the clicked item's owner.
            menu.Tag = onSelect;
            ToolStripItemCollection c = menu.Items;

            // Items are added in list order, so an item's index in the menu equals its index in
            // the list.
            foreach (string st in list)
            {
                SkinToolStripMenuItem menuItem = new SkinToolStripMenuItem();
                menuItem.Text = st;
                c.Add(menuItem);
                menuItem.Tag = onSelect;
                menuItem.Click += new EventHandler(Menu_item_Click);
            }

            // The dialog parent must actually be a Form, or the cast throws InvalidCastException.
            Form f = (Form)UIApi._m.ActionList_GetDialogParent();
            Point p = f.PointToScreen(new Point(f.Width / 2, f.Height / 2));
            // The menu appears at the middle of the form. The point is taken as form coordinates,
            // so it is half the form's width and height in from its top-left corner.
            menu.Show(f, new Point(f.Width / 2, f.Height / 2));

        }

        /// <summary>
        /// Reports the position of the clicked item in its menu, e.g. clicking the third string
        /// calls the handler with 2.
        /// </summary>
        void Menu_item_Click(object sender, EventArgs e)
        {
            SkinToolStripMenuItem i = (SkinToolStripMenuItem)sender;
            ContextMenuStrip m = ((ToolStripItem)i).Owner as ContextMenuStrip;
            CPC.CpcApi.SelectItemEventHandler h = (CPC.CpcApi.SelectItemEventHandler)m.Tag;
            h(m.Items.IndexOf(i));
        }

        public void SelectFolder(string folder, SelectFolderEventHandler SelectFolderEvent)
        {
        }

        public void SelectFileDlg(string folder, string extMask, string extMaskList, SelectFolderEventHandler SelectChannelEvent, bool notReturnFocusAfterSelect = false)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = extMask;
                // The given folder goes into the file-name box, so the dialog opens on that path
                // text.
                dlg.FileName = folder;
                string filter = "";
                // Each colon-separated pattern becomes both the label and the pattern of one
                // filter entry. For example, "*.m3u" plus "*.txt:*.xml" gives
                // "*.m3u|*.m3u|*.txt|*.txt|*.xml|*.xml".
                foreach (string s in (extMask + ":" + extMaskList).Split(':'))
                {
                    if (filter.Length > 0) filter += "|";
                    filter += s + "|" + s;
                }
                dlg.Filter = filter;
                // The callback runs only when the user confirms, and the using block disposes the
                // dialog either way.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    SelectChannelEvent(dlg.FileName);
                }
            }
        }

        public void ShowChannelSelectionDlg(ChannelID chID, SelectChannelEventHandler SelectChannelEvent)
        {
        }

       
        public void MessageBox_Tooltip(string text)
        {
        }

        public void AddPurchaseItemIfNeed(List<CPC.UI.MenuPanels.MenuPanelItem> list)
        {

        }

        public void UpdateFontSize()
        {
        }

        public void ApplyTheme()
        {
        }
        public void ApplySkin()
        {
        }

        public int GetCurrentOsdTransparency()
        {
            return 0;
        }

        public void FocusToBackButton()
        {
        }


        public CPC.Helpers.ELockOrientation GetLockOrientation()
        {
            return ELockOrientation.NONE;
        }

        public void SetLockOrientation(ELockOrientation o)
        {
        }



        #region Localization

        public Dictionary<string, string> Localization_GetItems(out string selected, string currentLocalization)
        {
            // The out parameter is set to empty and the dictionary to null, so callers see no
            // localization list.
            selected = "";
            return null;
        }

        public void Localization_Set(string id)
        {
        }

        public void EnableLogs(BaseEngineCP.ELogMode lm)
        {
        }



        #endregion Localization


        #region Android


        public void RefreshChannelAfterUpdateSettings()
        {
        }

        public void LoadSettingsAfterImportConfigs()
        {
        }

        #endregion Android

        #region Winmo

        public void InstallApk(string fname)
        {
        }

        #endregion Winmo

        
        #region OsDepended

        public NoPCL.PclFolder GetDownloadFolder()
        {
            return null;
        }
        public NoPCL.PclFolder GetDefaultChannelLogoFolder()
        {
            // Appends "ChLogos" with no separator, so the result is a proper subfolder only when
            // the root path ends with one.
            return new NoPCLImp.PclFolderImp(CMyOptions.GetMyRootPath() + "ChLogos");
        }

        public void AddOSInfo(StringBuilder sb)
        {
        }

        #endregion OsDepended

        #region Threads
        public void Threads_UIRun(System.Action action)
        {
            // Blocks until the action has run through the controller; the next two methods queue
            // it with BeginInvoke instead.
            PEMain.st.InitParameters.SyncController.SyncController_Invoke(action);
        }
        public void Threads_AsyncUIRun(System.Action action)
        {
            PEMain.st.InitParameters.SyncController.SyncController_BeginInvoke(action);
        }
        public void Threads_AlwaysAsyncUIRun(System.Action action)
        {
            PEMain.st.InitParameters.SyncController.SyncController_BeginInvoke(action);
        }

        public bool Threads_IsAppNotStoped()
        {
            // Logs on every call and always reports the app as running.
            System.Console.WriteLine("Threads_IsAppNotStoped not impl!");
            return true;
        }


        #endregion



        #region PlaybackPanel
        public UIC.Managers.ChRightDescriptionPanelBase CreateChRightDescriptionPanel()
        {
            return null;
        }

        public UIC.UIManager.PlaybackPanelManager.IPlaybackPanelBase CreatePlaybackPanel(bool isRadio)
        {
            return null;
        }


        #endregion PlaybackPanel

        #region Background

        public void BackgroudManager_OnChangeMode(CPC.UI.EVideoPanelMode mode)
        {
        }



        #endregion Background




        #region MultiWindow


        public bool MultiWindow_IsSupported2()
        {
            return false;
        }


        public bool MultiWindow_IsAndroidPIPSupported()
        {
            return false;
        }

        public EFullScreenMode MultiWindow_GetFullscreenMode()
        {
            return EFullScreenMode.NotChangesInMultiwindowMode;
        }

        public void MultiWindow_SetFullscreen(bool v)
        {
        }


        #endregion

        #region MyKeyProcessor

        public bool MyKeyProcessor(CPC.Actions.MyKeycode k, bool isDown, int RepeatCount)
        {
            return false;
        }

        public bool FocusSearch(bool toLeft)
        {
            return false;
        }


        #endregion MyKeyProcessor
    }
    /// <summary>
    /// Handles OS-level calls through .NET and WinForms APIs.
    /// </summary>
    class OsDependedOwnerApiWrapperc : IOsDepended
    {
        public bool OpenURL(string s)
        {
            // Process.Start hands the string to the shell. Any exception is swallowed, and the
            // method returns true whether or not the launch succeeded.
            try
            {
                System.Diagnostics.Process.Start(s);
            }
            catch
            { }
            return true;
        }

        public void DumpAndroidLogToFile()
        {
        }

        public string GetClipboardLine()
        {
            // Clipboard access must happen on an STA thread. GetText yields an empty string when
            // the clipboard holds no text.
            return System.Windows.Forms.Clipboard.GetText();
        }

        public void SetClipboardLine(string s)
        {
            System.Windows.Forms.Clipboard.SetText(s);
        }

        public bool VirtKeyboard_IsVisible()
        {
            return false;
        }
        public void SetWaitingMouseCursor(bool en)
        {
            UIApi._m.ActionList_WaitCursorOn(false, en);
        }


    }

    /// <summary>
    /// Answers engine queries with fixed values: the prog engine is possible and loaded, media
    /// codecs are not available, and the codec class is Windows. Lists, dictionaries, device IDs
    /// and package names come back null.
    /// </summary>
    class AdcEngines : IAdcEngines
    {
        #region Engine
        public void OnStart()
        {
        }
        public void OnStop()
        {
        }



        public void AudioAndroidOnExit()
        {
        }


        public string GetEngineModeCaption(CPC.Engines.EnginesSettings.EEngine m)
        {
            // The enum member's name serves directly as its caption.
            return m.ToString();
        }

        public bool IsProgEnginePossible()
        {
            return true;
        }
        
        public bool IsProgEngineLoaded()
        {
            return true;
        }

        public bool IsMediaCodecsPossible()
        {
            return false;
        }

        public EngineWrapper.ProgEngine.ECodecPossible GetCodecsPossible()
        {
            return EngineWrapper.ProgEngine.ECodecPossible.Windows;
        }

        public void GetCodecsText(string header, StringBuilder sb,bool NeedAudio)
        {
            return;
        }

        public List<string> GetCodecList(CPC.Engines.ProgEngine.EChannelCodecClass type,
                    bool onlySupporttedByEngine
                    )
        {
            return null;
        }

        public bool WinCodecs_ShowNativeCondecDialog(string caption, string id)
        {
            return false;
        }


        public Dictionary<string, string> WinCodecs_GetGraphCodecs()
        {
            return null;
        }
        #endregion Engine



        public Dictionary<string, string> GetExtPlayersListPkgToCaption(out string currentPkg)
        {
            currentPkg = null;
            return null;
        }

        public string ExternalPlayer_GetPackageName()
        {
            return null;
        }

        public void ExternalPlayer_SetPackageName(string s)
        {
        }

        public string GetMAC()
        {
            return null;
        }

        public string GetSerialNumber()
        {
            return null;
        }

        public BaseEngineCP.IEnginePlatformApi GetEnginePlatformApi()
        {
            // Both platform getters read members of the shared default EnginePlatformApiCPCImp
            // instance, so every caller gets that instance's objects.
            return EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
        }
        public BaseEngineCP.EngineScannerApi GetScannerAPI()
        {
            return EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._ScannerAPI;
        }
    }

}
