using System.Collections.Generic;
using System.Text;
using UIC.Actions.Items;
using BaseEngine;
using CPC.Customization;
using static CPC.Loc;

namespace UIC.Actions.MenuHotKeysActions
{
  public class Shortcuts
  {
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

  /// <summary>
  /// Base for a menu entry with a caption and hotkey; Execute returns whether the action was
  /// handled.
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

  #region actions

  public class FindChannelInListMenuHotKeyAction : BaseMenuHotKeyAction
  {
    public FindChannelInListMenuHotKeyAction()
      : base(CPC.Loc.g.GetString("Find channel"), Shortcuts.Find)
    {
    }

    public override bool Execute()
    {
      // The Unknown key starts a search without any typed character.
      BaseAction.ActionsWindow.AppWindowSearchManager.CommonDoSearch(new UIC.Helpers.UICKeyEventArgs(MyKeycode.Unknown, false));
      return true;
    }
  }

  public class DeleteChannelInListMenuHotKeyAction : BaseMenuHotKeyAction
  {
    public DeleteChannelInListMenuHotKeyAction()
      : base(CPC.Loc.g.GetString("Delete"), Shortcuts.DeleteChannel)
    {
    }
    public override bool Execute()
    {
      return true;
    }
  }

  public class OpenFileMenuHotKeyAction : BaseMenuHotKeyAction
  {
    public OpenFileMenuHotKeyAction()
      : base(CPC.Loc.g.GetString("Open file"), Shortcuts.OpenFile)
    { }
    public override bool Execute()
    {
      // Uses a multiple file picker where the platform offers one, and a folder dialog otherwise.
      if (UIC.PlatformDepended.API.PlatformDialogs.IsOsOpenMultiFilesPossible())
      {
        // open multiple files
        UIC.PlatformDepended.API.PlatformDialogs.OsOpenMultiFiles("", new UIC.PlatformDepended.IPlatformDialogs.SelectMultiFileEventHandler(delegate(System.Collections.Generic.List<string> files)
        {
          if (!Managers.OpenFilesManager.Do(null, files))
          {
            // An error sound plays when none of the selected files could be opened.
            UIC.PlatformDepended.API.UiSounds.PlayError();
          }
        }));
      }
      else
      {
        Managers.OpenFilesManager.OpenFolderWithDialog();
      }
      return true;
    }
  }

  public class OpenURLMenuHotKeyAction : BaseMenuHotKeyAction
  {
    public OpenURLMenuHotKeyAction()
      : base(CPC.Loc.g.GetString("OpenURL"), Shortcuts.OpenURL)
    {
    }
    
    public override bool Execute()
    {
      AppWindows.AppWindowsManager.CurrentWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.OpenURL, new DialogPanels.DlgPanelInitParams());
      return true;
    }
  }

  public class SchedulerMenuHotKeyAction : BaseMenuHotKeyAction
  {
    public SchedulerMenuHotKeyAction()
      : base(CPC.Loc.g.GetString("Scheduler"), Shortcuts.Scheduler)
    {
    }
    
    public override bool Execute()
    {
      BaseAction.ActionsWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.SchedulerCommandsMenu,
        RightSide.ERightSideMode.Scheduler, new DialogPanels.DlgPanelInitParams());
      return true;
    }
  }

  public class UicRecordInfoMenuHotKeyAction : BaseMenuHotKeyAction
  {
    /// <summary>
    /// Empty caption, so the entry has no visible menu text.
    /// </summary>
    public UicRecordInfoMenuHotKeyAction()
      : base("", Shortcuts.RecordInfo)
    {
    }
    
    public override bool Execute()
    {
      return ShowRecordParamsDialog(null);
    }

    public virtual void ShowDialog(RecordProcessID id)
    {
      ShowRecordParamsDialog(id);
    }

    /// <summary>
    /// With no id: shows nothing and returns false when no recording is running, goes straight to
    /// the only recording when there is one, and offers a list when there are several.
    /// </summary>
    public static bool ShowRecordParamsDialog(RecordProcessID id)
    {
      if (id != null)
      {
        DialogPanels.DlgPanelInitParams prms = new DialogPanels.DlgPanelInitParams();
        prms.ObjectParam = id;
        BaseAction.ActionsWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.RecordingInfoDlg, prms);
        return true;
      }
      System.Collections.Generic.List<RecordStatus> rs = CPC.Engines.MultiChannel.RecordIdCollection._m.GetStatusAll();
      if (rs.Count == 0)
        return false;
      else if (rs.Count == 1)
      {
        return ShowRecordParamsDialog(rs[0].m_RecordProcessID);
      }
      else
      {
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        foreach (RecordStatus v in rs)
        {
          GraphDescription gd = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.GetDescription(v.m_RecordProcessID.GetGraphID());
          // List order follows rs, so a chosen index n maps back to rs[n].
          list.Add(gd.m_Caption + ": " + Tools.MyFolders.RemoveRecordPathIfNeed(v.m_FileName));
        }
        UIC.PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(
          list, 
          -1, 
          "", 
          delegate(int n) { ShowRecordParamsDialog(rs[n].m_RecordProcessID); }, 
          false);
        return true;
      }
    }
  }

  public class UpdateMenuHotKeyAction : BaseMenuHotKeyAction
  {
    public UpdateMenuHotKeyAction()
      : base(CPC.Loc.g.GetString("Update"), Shortcuts.Update)
    {
    }
    public override bool Execute()
    {
      UIC.Helpers.ShortFunctions.Update();
      BaseAction.ActionsWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.UpdatingStatus, RightSide.ERightSideMode.NoChange
        , new DialogPanels.DlgPanelInitParams());
      return true;
    }
  }

  public class UicTVSourcesMenuHotKeyAction : BaseMenuHotKeyAction
  {
    public UicTVSourcesMenuHotKeyAction()
      : base(CPC.Customization.Manager.Current.GetStringValue(BaseCustom.EString.TvSources),
      Shortcuts.SettingsTVSources)
    {
    }
    public override bool Execute()
    {
      CheckParentControlAndShowTvSourcesDialog(delegate()
      { // ok in password
        AppWindows.AppWindow a = BaseAction.ActionsWindow;
        a.MouseManager.SetWaitingCursor(true);
        CPC.Customization.Manager.Current.OnShowTvSources(BaseTypes.DeviceID.Empty());
        a.MouseManager.SetWaitingCursor(false);
      });
      return true;
    }

    /// <summary>
    /// A fixed code takes priority over the parental-control check, and proc runs only after the
    /// user confirms, or at once when no check applies.
    /// </summary>
    public static void CheckParentControlAndShowTvSourcesDialog(NoPCL.SimpleEventHandler proc)
    {
      string fixCode = Manager.Current.GetFixedCodeForTvSourcesAndOptions();
      if (fixCode != null)
      {
        DialogPanels.DlgPanelInitParams prms = new DialogPanels.DlgPanelInitParams();
        prms.ErrorText2 = fixCode;
        prms.PopupOKEvent = delegate() { proc(); };
        BaseAction.ActionsWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.AskPassword, prms);
      }
      else if (!Manager.Current.IsHide(BaseCustom.EHideFlags.NotAskParentControlPswForTvSources)
        && ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
      {
        DialogPanels.DlgPanelInitParams prms = new DialogPanels.DlgPanelInitParams();
        prms.PopupOKEvent = delegate() { proc(); };
        BaseAction.ActionsWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.ParentControl, prms);
      }
      else
      {
        proc();
      }
    }
  }

  public class UicOptionsMenuHotKeyAction : BaseMenuHotKeyAction
  {
    public UicOptionsMenuHotKeyAction()
      : base(CPC.Loc.g.GetString("UI Options"), Shortcuts.SettingsOptions)
    {
    }
    public override bool Execute()
    {
      ShowOptionsDialog();
      return true;
    }

    public static void ShowOptionsDialog()
    {
      string fixCode = Manager.Current.GetFixedCodeForTvSourcesAndOptions();
      if (fixCode != null)
      {
        DialogPanels.DlgPanelInitParams prms = new DialogPanels.DlgPanelInitParams();
        prms.ErrorText2 = fixCode;
        prms.PopupOKEvent = delegate()
        {

          // Once the password is accepted the options menu opens without the right-hand options
          // panel.
          BaseAction.ActionsWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange
            , new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.OptionsRoot2));
        };
        BaseAction.ActionsWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.AskPassword, prms);
      }
      else
      {
        if (IsGoodForRightSideOption())
        {
          BaseAction.ActionsWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.RightOptions2
          , new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.OptionsRoot2));
        }
        else
        {
          BaseAction.ActionsWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange
          , new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.OptionsRoot2));
        }
      }
    }

    /// <summary>
    /// The right-hand options panel needs Win32 or a display format value of at least 1.
    /// </summary>
    public static bool IsGoodForRightSideOption()
    {
      return CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform || (int)UIC.DisplayState.DisplayFormat2 >= 1;
    }
  }
  #endregion
}
