/*
 * Offers a reset page with four checkboxes, for downloaded logos, guide data, channels and app
 * configs, and a custom button that runs the chosen resets. The custom button is visible only
 * while at least one box is ticked, and there is no OK button. UpdateSize shows the current data
 * sizes as tooltips on the first three boxes and runs again after a reset. DoCustomButton_ clears
 * each ticked item in turn, unticks it and reports completion on the status line.
 */
using System;

using ChList;

using EPG;

using Tools;

using UIC.AppWindows;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;

using CPC;
using CPC.Customization;
using CPC.PlatformDepended;

namespace UIC.DialogPanels.OptionsDlgPanels
  {
  class ResetAppOptions : BaseDlgPanel
    {
    UIElementModels.CheckBox.BaseModel2 _Logos;
    UIElementModels.CheckBox.BaseModel2 _Guide;
    UIElementModels.CheckBox.BaseModel2 _Channels;
    UIElementModels.CheckBox.BaseModel2 _Configs;

    StatusLineModel _StatusLine;

    public ResetAppOptions(ContextParams cp)
      : base (cp)
      {
      _Logos    = new UIElementModels.CheckBox.BaseModel2(this, CPC.Loc.g.GetString("Downloaded logos"   ), false, cp.Creator.RootGroup, " ");
      _Guide    = new UIElementModels.CheckBox.BaseModel2(this, CPC.Loc.g.GetString("Guide"), false, cp.Creator.RootGroup, " ");
      _Channels = new UIElementModels.CheckBox.BaseModel2(this, CPC.Loc.g.GetString("All channels"  ), false, cp.Creator.RootGroup, " ");
      // The config box gets no group and no tooltip text, and UpdateSize never sets a size for it.
      _Configs  = new UIElementModels.CheckBox.BaseModel2(this, CPC.Loc.g.GetString("Reset app configs" ), false, null, null);

      UpdateSize();

      _Logos   .Changed += UpdateResetButton;
      _Guide   .Changed+= UpdateResetButton;
      _Channels.Changed += UpdateResetButton;
      _Configs .Changed += UpdateResetButton;

      if (GlobalCPC.CpcPlatform != GlobalCPC.ECpcPlatform.UWP)
        UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

      _StatusLine = new StatusLineModel(this, Creator.RootGroup);
      }

    /// <summary>
    /// Hides the custom button as soon as the left panel exists, which matches the all-unticked
    /// start state.
    /// </summary>
    public override void AfterCreateLeftPanel()
      {
      base.AfterCreateLeftPanel();
      Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Custom, false);
      }


    /// <summary>
    /// Any box change re-checks all four boxes. The argument is ignored.
    /// </summary>
    void UpdateResetButton(bool v) => Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Custom, _Logos.GetValueFromUI() || _Guide.GetValueFromUI() || _Channels.GetValueFromUI() || _Configs.GetValueFromUI());


    /// <summary>
    /// Any exception from collecting sizes is swallowed and the tooltips stay as they were, so the
    /// constructor still completes.
    /// </summary>
    void UpdateSize()
      {
      try
        {
        var sizes = FileSizes.Collect(MyFolders.GetLogsPath(), NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.Record.RecordPath), NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsFolder));
        _Logos   .SetToolTip(sizes.Logos    .MyInt64SizeToStringSize());
        _Guide   .SetToolTip(sizes.GuideBase.MyInt64SizeToStringSize());
        _Channels.SetToolTip(sizes.ChannelsBase.MyInt64SizeToStringSize());
        }
      catch {}
      }



    public override string GetCaption          () => Loc.g.GetString("Reset of data"  );
    public override string GetOKButtonCaptionOrNull() => NO_OK_BUTTON;
    public override string GetCancelCaption () => Loc.g.GetString("Button_Cancel" );
    public override string GetCustomButtonCaptionOrNull () => Loc.g.GetString("Relation reset");
    public override bool   DoCustomButton    () => DoCustomButton_();


    /// <summary>
    /// Always returns true. The guide reset clears the folder logos manager before the EPG base.
    /// For configs, non-UWP platforms remove the config files and switch to new ones at once. UWP
    /// only shows a confirmation box whose callback clears the config and restarts.
    /// </summary>
    bool DoCustomButton_()
      {
      SetWaitState(true);

      if (_Logos.GetValueFromUI())
        {
        ExchangeHub.LogosDownloader.ClearLogosOnDisk();
        _Logos.SetValue(false);
        }

      if (_Guide.GetValueFromUI())
        {
        ChannelList._m._FoldersLogosManager.Clear();
        EpgInstance.MainStorage.ResetBase();
        _Guide.SetValue(false);
        }

      if (_Channels.GetValueFromUI())
        {
        ChannelList._m.ResetBase();
        _Channels.SetValue(false);
        }

      if (_Configs.GetValueFromUI())
        {
        if (GlobalCPC.CpcPlatform != GlobalCPC.ECpcPlatform.UWP)
          {
          MyFolders.GetDataPath().RemoveConfigs();
          AppDataOptions.UseNewConfigFiles();
          }
        else
          {
          var s = CPC.Loc.g.GetString("Result_Your_must_restart").Replace("ProgTV", CPC.Customization.Manager.OrigenalAppName);

          UIC.Helpers.ShortFunctions.MessageBox_Dlg(CPC.Loc.g.GetString("Caption_Confirmation"), s, () => CPC.PlatformDepended.Application.ClearConfigAndRestartMeldaTra(), OwnerAppWindow);
          }

        _Configs.SetValue(false);
        }

      // Refreshes the size tooltips. The completion message then replaces the status text that
      // SetWaitState(false) cleared.
      UpdateSize();
      UpdateResetButton(false);

      SetWaitState(false);

      _StatusLine.SetNormalText(Loc.g.GetString("Completed"));
      return true;
      }

    /// <summary>
    /// While waiting, the custom button is hidden. Leaving the wait state shows it again only if a
    /// box is still ticked.
    /// </summary>
    void SetWaitState(bool isWait)
      {
      if (isWait)
        {
        Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Custom, false);
        _StatusLine.SetNormalText(CPC.Loc.g.GetString("This process can take time"));
        }
      else
        {
        UpdateResetButton(false);
        _StatusLine.SetNormalText("");
        }
      }
    }
  }
