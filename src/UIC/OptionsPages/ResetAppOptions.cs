/*
 * Presents a page of four check boxes for resetting downloaded logos, the guide, all channels and
 * app configs, and shows the custom reset button only while at least one is ticked. Each check
 * box's Changed event recomputes that visibility, and the sizes of the logo, guide and channel
 * data are shown as tooltips. The custom button runs each ticked reset in turn, unticks it,
 * refreshes sizes and button, and reports completion in the status line. On the Oasis platform the
 * config reset shows a confirmation dialog that clears configs and restarts, instead of removing
 * config files here.
 */
using System;
using CPC.Loc;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;

namespace UIC.OptionsPages
{
    class ResetAppOptions : LeftSideBasePage
    {
        private UIElementModels.CheckBox.BaseModel2 _Logos;
        private UIElementModels.CheckBox.BaseModel2 _Guide;
        private UIElementModels.CheckBox.BaseModel2 _Channels;
        private UIElementModels.CheckBox.BaseModel2 _Configs;
        private StatusLineModel _StatusLine;
        public ResetAppOptions(object parentView, ContextParams cp) : base(cp)
        {
            _Logos = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("Downloaded logos"), false, cp.Creator.RootGroup, " ");
            _Guide = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("Guide"), false, cp.Creator.RootGroup, " ");
            _Channels = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("All channels"), false, cp.Creator.RootGroup, " ");
            // Unlike the other three, this check box gets no root group or tooltip text, and
            // UpdateSize never sets its tooltip.
            _Configs = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("Reset app configs"), false, null, null);
            UpdateSize();
            _Logos.Changed += UpdateResetButton;
            _Guide.Changed += UpdateResetButton;
            _Channels.Changed += UpdateResetButton;
            _Configs.Changed += UpdateResetButton;

            if (CPC.Customization.GlobalCPC.CpcPlatform != EAppPlatfrom.Oasis)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            }
            _StatusLine = new StatusLineModel(this, Creator.RootGroup);
        }

        public override void AfterCreateLeftPanel()
        {
            base.AfterCreateLeftPanel();
            // Hides the reset button at first, since all four check boxes start unticked.
            Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Custom, false);
        }

        /// <summary>
        /// The bool argument is unused; visibility is recomputed from all four check boxes, so
        /// callers may pass false directly.
        /// </summary>
        void UpdateResetButton(bool v)
        {
            Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Custom, _Logos.GetValueFromUI()
                                                 || _Guide.GetValueFromUI()
                                                 || _Channels.GetValueFromUI()
                                                 || _Configs.GetValueFromUI());
        }

        void UpdateSize()
        {
            // Any exception while collecting sizes is swallowed, leaving the tooltips unchanged.
            try
            {
                Tools.FileSizes fs = Tools.FileSizes.Collect(Tools.MyFolders.GetLogsPath()
                                     , NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.Record.RecordPath)
                                     , NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsFolder)
                                    );

                _Logos.SetToolTip(Tools.MyStrings.MyInt64SizeToStringSize(fs.Logos));
                _Guide.SetToolTip(Tools.MyStrings.MyInt64SizeToStringSize(fs.GuideBase));
                _Channels.SetToolTip(Tools.MyStrings.MyInt64SizeToStringSize(fs.ChannelsBase));
            }
            catch { }
        }

        public override string GetCaption()
        {
            return g.GetString("Reset of data");
        }

        public override string GetOKButtonCaptionOrNull()
        {
            // No OK button; the page acts only through the custom reset button and Cancel.
            return NO_OK_BUTTON;
        }

        public override string GetCancelCaption()
        {
            return g.GetString("Button_Cancel");
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return g.GetString("Relation reset");
        }

        public override bool DoCustomButton()
        {
            SetWaitState(true);

            if (_Logos.GetValueFromUI())
            {
                ExchangeHub.LogosDownloader.ClearLogosOnDisk();
                _Logos.SetValue(false);
            }
            if (_Guide.GetValueFromUI())
            {
                // A guide reset also clears the folders logos manager before resetting the guide
                // storage.
                ChList.ChannelList._m._FoldersLogosManager.Clear();
                EPG.EpgInstance.MainStorage.ResetBase(null);
                _Guide.SetValue(false);
            }
            if (_Channels.GetValueFromUI())
            {
                ChList.ChannelList._m.ResetBase(null);
                _Channels.SetValue(false);
            }
            if (_Configs.GetValueFromUI())
            {
                // On Oasis the configs are not removed here; the confirmation dialog's callback
                // clears configs and restarts.
                if (CPC.Customization.GlobalCPC.CpcPlatform != EAppPlatfrom.Oasis)
                {
                    Tools.ExportImport.RemoveConfigs(Tools.MyFolders.GetDataPath());
                    AppDataOptions.UseNewConfigFiles();
                }
                else
                {
                    // Each occurrence of that token in the message is replaced with the app's
                    // name.
                    string txt = g.GetString("Result_Your_must_restart").Replace("GarroDor", CPC.Customization.Manager.OrigenalAppName);
                    ShortFunctions.MessageBox_Dlg(g.GetString("Caption_Confirmation"), txt, () =>
                    {
                        CPC.PlatformDepended.Application.ClearConfigAndRestartMeldaTra();
                    }, OwnerAppWindow);
                }
                // The box is unticked on both platform paths.
                _Configs.SetValue(false);
            }

            UpdateSize();
            // All boxes are unticked by now, so this hides the reset button.
            UpdateResetButton(false);
            SetWaitState(false);
            // Set after SetWaitState(false), which empties the status line, so the completion text
            // stays shown.
            _StatusLine.SetNormalText(g.GetString("Completed"));
            return true;
        }

        void SetWaitState(bool isWait)
        {
            if(isWait)
            {
                // Hides the reset button and shows the may-take-time message before the resets
                // run.
                Creator.ButtonsControl.SetButtonVisible(ELeftSideDialogButton.Custom, false);
                _StatusLine.SetNormalText(g.GetString("This process can take time"));
            }
            else
            { 
                UpdateResetButton(false);
               _StatusLine.SetNormalText("");
            }
            
        }
    }
}
