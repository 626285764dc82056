using System;
using System.Collections.Generic;
using System.Text;

namespace UIC.Actions.MenuHotKeysActions
{
#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    /// <summary>
    /// Combined key flags for menu commands; KeyCode2String turns them into their display text.
    /// </summary>
    public class Shortcuts
    {
        // Menu

        public static MyKeycode OpenFile = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Num1 | MyKeycode.D | MyKeycode.CONTROL;
        public static MyKeycode OpenURL = MyKeycode.SoftLeft | MyKeycode.Num9 | MyKeycode.D | MyKeycode.CONTROL;
        public static MyKeycode ScreenShot = MyKeycode.F12;
        public static MyKeycode Vod = MyKeycode.F9;
        public static MyKeycode Maximization = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Num9 | MyKeycode.WINDOWS;
        public static MyKeycode Exit = MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.MediaClose | MyKeycode.ALT;

        public static MyKeycode Undo = MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.Num9 | MyKeycode.D | MyKeycode.CONTROL;
        public static MyKeycode Redo = MyKeycode.SoftLeft | MyKeycode.Back | MyKeycode.Num9 | MyKeycode.D | MyKeycode.CONTROL;
        public static MyKeycode Copy = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.Num1 | MyKeycode.Num9 | MyKeycode.CONTROL;
        public static MyKeycode Cut = MyKeycode.Back | MyKeycode.Num9 | MyKeycode.D | MyKeycode.CONTROL;
        public static MyKeycode Paste = MyKeycode.SoftRight | MyKeycode.Num9 | MyKeycode.D | MyKeycode.CONTROL;
        public static MyKeycode Delete = MyKeycode.Del;
        public static MyKeycode SelectAll = MyKeycode.SoftLeft | MyKeycode.Back | MyKeycode.Num1 | MyKeycode.Num9 | MyKeycode.CONTROL;
        public static MyKeycode Find = MyKeycode.SoftRight | MyKeycode.D | MyKeycode.CONTROL;
        public static MyKeycode FindNext = MyKeycode.F3;
        public static MyKeycode Rename = MyKeycode.F2;
        public static MyKeycode DeleteChannel = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Explorer | MyKeycode.CONTROL;

        public static MyKeycode ShowToolbar = MyKeycode.Num9 | MyKeycode.D | MyKeycode.ALT | MyKeycode.CONTROL;
        public static MyKeycode ShowStatusbar = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.Num1 | MyKeycode.D | MyKeycode.ALT | MyKeycode.CONTROL;
        public static MyKeycode ShowChannelList = MyKeycode.Num1 | MyKeycode.D | MyKeycode.ALT | MyKeycode.CONTROL;
        public static MyKeycode ShowNavigationBar = MyKeycode.SoftRight | MyKeycode.Num1 | MyKeycode.D | MyKeycode.ALT | MyKeycode.CONTROL;
        public static MyKeycode ShowQuickLine = MyKeycode.SoftLeft | MyKeycode.Back | MyKeycode.Num1 | MyKeycode.D | MyKeycode.ALT | MyKeycode.CONTROL;
        public static MyKeycode ShowEqualizer = MyKeycode.SoftLeft | MyKeycode.D | MyKeycode.ALT | MyKeycode.CONTROL;
        public static MyKeycode ShowVideoPanel = MyKeycode.SoftRight | MyKeycode.Num9 | MyKeycode.D | MyKeycode.ALT | MyKeycode.CONTROL;
        public static MyKeycode Mosaic = MyKeycode.SoftLeft | MyKeycode.Num1 | MyKeycode.D | MyKeycode.ALT;
        public static MyKeycode Guide = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.D | MyKeycode.ALT;
        public static MyKeycode Teletext = MyKeycode.Num9 | MyKeycode.D | MyKeycode.ALT;
        public static MyKeycode Scheduler = MyKeycode.Back | MyKeycode.D | MyKeycode.ALT;
        public static MyKeycode RecordInfo = MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.Num1 | MyKeycode.D | MyKeycode.ALT | MyKeycode.CONTROL;
        public static MyKeycode UpdateAndScanEpg = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.D | MyKeycode.ALT | MyKeycode.CONTROL;

        public static MyKeycode SwitchToProgTV = MyKeycode.Back | MyKeycode.Num1 | MyKeycode.D | MyKeycode.CONTROL;

        public static MyKeycode AppWndZoom50 = MyKeycode.Num1 | MyKeycode.ALT;
        public static MyKeycode AppWndZoom100 = MyKeycode.SoftLeft | MyKeycode.Num1 | MyKeycode.ALT;
        public static MyKeycode AppWndZoom150 = MyKeycode.SoftRight | MyKeycode.Num1 | MyKeycode.ALT;
        public static MyKeycode AppWndZoom200 = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Num1 | MyKeycode.ALT;
        public static MyKeycode AppWndZoom2Width = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.Num1 | MyKeycode.ALT;
        public static MyKeycode AppWndZoom2Height = MyKeycode.Num9 | MyKeycode.ALT;
        public static MyKeycode AppWndAutoZoom = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.ALT;

        public static MyKeycode SettingsTVSources = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.Num1 | MyKeycode.D | MyKeycode.ALT;
        public static MyKeycode SettingsOptions = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Num1 | MyKeycode.D | MyKeycode.ALT;
        public static MyKeycode SettingsCAM = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.Num1 | MyKeycode.Num9 | MyKeycode.ALT;
        public static MyKeycode SettingsDeviceOptions = MyKeycode.D | MyKeycode.ALT;
        public static MyKeycode Update = MyKeycode.SoftLeft | MyKeycode.Num9 | MyKeycode.D | MyKeycode.ALT;

        public static MyKeycode Help = MyKeycode.F1;
    }
#endif

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    /// <summary>
    /// A menu command with its caption and hotkey; Execute returns false when there was nothing to
    /// do.
    /// </summary>
    public abstract class BaseMenuHotKeyAction
    {
        public MyKeycode Key;
        public string Caption;

        public abstract bool Execute();
        
        public BaseMenuHotKeyAction(string caption, MyKeycode key)
        {
            Key = key;
            Caption = caption;
        }
    }
#endif

    //----------------------------------------------------------

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    public class FindChannelInListMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public FindChannelInListMenuHotKeyAction() : base(CPC.Loc.g.GetString("Find channel"), Shortcuts.Find) { }

        public override bool Execute()
        {
            BaseAction.ActionsWindow.AppWindowSearchManager.CommonDoSearch(new Helpers.UICKeyEventArgs(MyKeycode.Unknown, false));
            return true;
        }
    }
#endif

    //----------------------------------------------------------

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    public class DeleteChannelInListMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public DeleteChannelInListMenuHotKeyAction() : base(CPC.Loc.g.GetString("Delete"), Shortcuts.DeleteChannel) { }

        public override bool Execute()
        {
            return true;
        }
    }
#endif
    
    //----------------------------------------------------------

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    public class OpenFileMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public OpenFileMenuHotKeyAction() : base(CPC.Loc.g.GetString("Open file"), Shortcuts.OpenFile) { }

        public override bool Execute()
        {
            // Uses the multi-file picker when the platform has one, otherwise falls back to a
            // folder dialog.
            if (UIC.PlatformDepended.API.PlatformDialogs.IsOsOpenMultiFilesPossible())
            {
                PlatformDepended.API.PlatformDialogs.OsOpenMultiFiles("", (System.Collections.Generic.List<System.String> files) =>
                  {
                      // Plays an error sound when the chosen files could not be opened.
                      if (Managers.OpenFilesManager.Do(null, files) == false)
                          UIC.PlatformDepended.API.UiSounds.PlayError();
                  });
            }
            else
                Managers.OpenFilesManager.OpenFolderWithDialog();
            return true;
        }
    }
#endif

    //----------------------------------------------------------

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    public class OpenURLMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public OpenURLMenuHotKeyAction() : base(CPC.Loc.g.GetString("OpenURL"), Shortcuts.OpenURL) { }

        public override bool Execute()
        {
            AppWindows.AppWindowsManager.CurrentWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.OpenURL, new DialogPanels.DlgPanelInitParams());
            return true;
        }
    }
#endif

    //----------------------------------------------------------

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    public class SchedulerMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public SchedulerMenuHotKeyAction() : base(CPC.Loc.g.GetString("Scheduler"), Shortcuts.Scheduler) { }

        public override bool Execute()
        {
            BaseAction.ActionsWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.SchedulerCommandsMenu, UIC.RightSide.ERightSideMode.Scheduler, new DialogPanels.DlgPanelInitParams());
            return true;
        }
    }
#endif
    
    
    //----------------------------------------------------------

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    public class UicRecordInfoMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public UicRecordInfoMenuHotKeyAction() : base("", Shortcuts.RecordInfo) { }

        public override bool Execute()
        {
            return ShowRecordParamsDialog(null);
        }

        public virtual void ShowDialog(BaseEngine.RecordProcessID id)
        {
            ShowRecordParamsDialog(id);
        }

        /// <summary>
        /// A null id means the user must pick from the active recordings: none returns false, one
        /// opens directly, and several show a list.
        /// </summary>
        public static bool ShowRecordParamsDialog(BaseEngine.RecordProcessID id)
        {
            if (id != null)
            {
                var p = new DialogPanels.DlgPanelInitParams();
                p.ObjectParam = id;
                BaseAction.ActionsWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.RecordingInfoDlg, p);
                return true;
            }

            var records = CPC.Engines.MultiChannel.RecordIdCollection._m.GetStatusAll();
            if (records.Count == 0)
                return false;
            if (records.Count == 1)
                return ShowRecordParamsDialog(records[0].m_RecordProcessID);
            List<string> captions = new List<string>();
            foreach (var rec in records)
            {
                var desc = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.GetDescription(rec.m_RecordProcessID.GetGraphID());
                captions.Add(desc.m_Caption + ": " + Tools.MyFolders.RemoveRecordPathIfNeed(rec.m_FileName));
            }
            UIC.PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(captions, -1, "", (int n) =>
            {
                // n indexes records, since captions were built in the same order.
                ShowRecordParamsDialog(records[n].m_RecordProcessID);
            }, false);

            return true;
        }


    }
#endif



    //----------------------------------------------------------

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    public class UpdateMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public UpdateMenuHotKeyAction() : base(CPC.Loc.g.GetString("Update"), Shortcuts.Update) { }

        public override bool Execute()
        {
            UIC.Helpers.ShortFunctions.Update();
            BaseAction.ActionsWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.UpdatingStatus, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
            return true;
        }
    }
#endif

    //----------------------------------------------------------

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    public class UicTVSourcesMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public UicTVSourcesMenuHotKeyAction() : base(CPC.Customization.Manager.Current.GetStringValue(CPC.Customization.BaseCustom.EString.TvSources), Shortcuts.SettingsTVSources) { }

        public override bool Execute()
        {
            // если надо - запрашиваем пароль, и вызываем следующую функцию
            CheckParentControlAndShowTvSourcesDialog(() =>
            {
                var appwin = BaseAction.ActionsWindow;
                appwin.MouseManager.SetWaitingCursor(true);
                // Перенесено в класс Manager, потому что этот диалог может быть вызван не только через горячие клавиши, но и через меню Options
                CPC.Customization.Manager.Current.OnShowTvSources(BaseTypes.DeviceID.Empty);
                appwin.MouseManager.SetWaitingCursor(false);
            });
            return true;
        }

        /// <summary>
        /// proc runs immediately, or only after OK in the password or parental-control panel; if
        /// that panel is cancelled, proc never runs.
        /// </summary>
        public static void CheckParentControlAndShowTvSourcesDialog(NoPCL.SimpleEventHandler proc)
        {
            // Флаворный запрос пароля
            var s = CPC.Customization.Manager.Current.GetFixedCodeForTvSourcesAndOptions();
            // A fixed code from the customization takes priority over the standard parental
            // control.
            if (s != null)
            {
                var p2 = new DialogPanels.DlgPanelInitParams();
                p2.ErrorText2 = s;
                p2.PopupOKEvent = () => { proc(); };
                BaseAction.ActionsWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.AskPassword, p2);
            }
            else
                // Если у флавора не запрашивается пароль - проверяем стандартный родительский контроль
            if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.NotAskParentControlPswForTvSources) == false
                && ChList.ChListOptions.g_ParentControl.IsParentControlRequested() == true)
            {
                var p2 = new DialogPanels.DlgPanelInitParams();
                p2.PopupOKEvent = () => { proc(); };
                BaseAction.ActionsWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.ParentControl, p2);
            }
            else
                proc();
        }
    }
#endif


    //----------------------------------------------------------

#if DUPLICATE // built from src/UIC/Actions/MenuHotKeysActions/MenuHotKeysActions.cs
    public class UicOptionsMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public UicOptionsMenuHotKeyAction() : base(CPC.Loc.g.GetString("UI Options"), Shortcuts.SettingsOptions) { }

        public override bool Execute()
        {
            ShowOptionsDialog();
            return true;
        }

        public static void ShowOptionsDialog()
        {
            // Флаворный запрос пароля
            var s = CPC.Customization.Manager.Current.GetFixedCodeForTvSourcesAndOptions();
            if (s != null)
            {
                var p2 = new DialogPanels.DlgPanelInitParams();
                p2.ErrorText2 = s;
                p2.PopupOKEvent = () => { BaseAction.ActionsWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.Menu, UIC.RightSide.ERightSideMode.NoChange, 
                     new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.OptionsRoot2)); };
                BaseAction.ActionsWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.AskPassword, p2);
            }
            else
                if (IsGoodForRightSideOpeion() )
                    BaseAction.ActionsWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.Menu, UIC.RightSide.ERightSideMode.RightOptions2, new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.OptionsRoot2));
                else
                    BaseAction.ActionsWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.Menu, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.OptionsRoot2));
        }

        public static bool IsGoodForRightSideOpeion()
        {
            return CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform || DisplayState.DisplayFormat2 >= ChList.EDisplayFormat2.FullHD;
        }
    }
#endif
    
    //----------------------------------------------------------

    public class UicCurrentDeviceOptionsHotKeyAction : BaseMenuHotKeyAction
    {
        public UicCurrentDeviceOptionsHotKeyAction() : base("", Shortcuts.SettingsDeviceOptions) { }

        /// <summary>
        /// Returns false when there is no current channel or when no provider owns its device.
        /// </summary>
        public override bool Execute()
        {
            var ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch == null)
                return false;
            var provider = Providers.ProvidersManager._m.FindProviderForDeviceID(ch.m_ID.m_DevID);
            if (provider == null)
                return false;
            ShowOptionsDevice(provider.GetProviderType());
            return true;
        }

        public void ShowOptionsDevice(Providers.ProviderType pt)
        {
            UicTVSourcesMenuHotKeyAction.CheckParentControlAndShowTvSourcesDialog(() =>
            {
                var compObj = new DialogPanels.TVSourcesDlgPanel.DiseqTreeComparer();
                if (pt != null)
                {
                    var owner = new CPC.PEWrapper.DialogOwner(null);
                    pt.ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(owner, new MyDialogResultActionWithResult()));
                }
            });
        }

        class MyProviderResultActiont : ProvidersEngine.DialogResultAction
        {
            public MyProviderResultActiont() : base(null) { }

            public override void Action(bool result)
            {
                Providers.TvSourcesManager._m.SaveTree(null,null); 
                base.Action(result);
            }
        }

        class MyDialogResultActionWithResult : ProvidersEngine.DialogResultActionWithResult
        {
            public UIC.DialogPanels.TVSourcesDlgPanel.DiseqTreeComparer SaveScanPoints = new DialogPanels.TVSourcesDlgPanel.DiseqTreeComparer();
    
            /// <summary>
            /// The source tree and scan points are saved only when the dialog ends with OK.
            /// </summary>
            public override void Action(bool result)
            {
                if (result)
                {
                    Providers.TvSourcesManager._m.SaveTree(null, null);
                    SaveScanPoints.Check(null, null);
                }
            }

        }

    }

}
