/*
 * Builds a page for wiping stored data through four checkboxes: logos, guide, channels and app
 * configs. The dialog's custom button performs the reset. The OK button is suppressed, and the
 * custom button is visible only while at least one box is checked. Tooltips show the current disk
 * size of logos, guide and channels, and they are recomputed after each reset. A status line
 * reports progress and completion.
 */
using System;
using UIC;
using UIC.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;

using Helpers = UIC.DialogPanels.OptionsDlgPanels.Helpers;
using Tools;
using ChList;
using EPG;

using CPC.Customization;
using static CPC.PlatformDepended;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    internal class ResetAppOptions : BaseDlgPanel
    {
        BaseModel2 _Logos;
        BaseModel2 _Guide;
        BaseModel2 _Channels;
        BaseModel2 _Configs;
        StatusLineModel _StatusLine;

        public ResetAppOptions(ContextParams cp): base(cp)
        {
            // The three data boxes go into the root group with a tooltip placeholder that
            // UpdateSize fills in. The configs box uses the model's default placement.
            _Logos = new BaseModel2(this, Loc.g.GetString("Downloaded logos"), false, cp.Creator.RootGroup, " ");
            _Guide = new BaseModel2(this, Loc.g.GetString("Guide"), false, cp.Creator.RootGroup, " ");
            _Channels = new BaseModel2(this, Loc.g.GetString("All channels"), false, cp.Creator.RootGroup, " ");
            _Configs = new BaseModel2(this, Loc.g.GetString("Reset app configs"), false);

            UpdateSize();

            _Logos.Changed += UpdateResetButton;
            _Guide.Changed += UpdateResetButton;
            _Channels.Changed += UpdateResetButton;
            _Configs.Changed += UpdateResetButton;

            // Platform value 516 gets no separator before the status line.
            if ((int)GlobalCPC.CpcPlatform != 516)
            {
          UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
     
            }

            _StatusLine = new StatusLineModel(this, Creator.RootGroup);

        }


        /// <summary>
        /// The custom button starts hidden, because no box is checked when the panel opens.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
            base.AfterCreateLeftPanel();

            Creator.ButtonsControl.SetButtonVisible( UIC.AppWindows.ELeftSideDialogButton.Custom, false);
        }

        /// <summary>
        /// The argument is ignored. Visibility is recomputed from all four boxes, so any box can
        /// call this.
        /// </summary>
        void UpdateResetButton(bool v)
        {
            Creator.ButtonsControl.SetButtonVisible( UIC.AppWindows.ELeftSideDialogButton.Custom, _Logos.GetValueFromUI() || _Guide.GetValueFromUI() || _Channels.GetValueFromUI() || _Configs.GetValueFromUI());
        }

        /// <summary>
        /// Collects sizes from the logs, record and timeshift folders. Any exception is swallowed
        /// and the tooltips keep their previous text.
        /// </summary>
        void UpdateSize()
        { 
            try
            {
                Tools.FileSizes fs = Tools.FileSizes.Collect(Tools.MyFolders.GetLogsPath(), NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.Record.RecordPath), NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsFolder));
                _Logos.SetToolTip(Tools.MyStrings.MyInt64SizeToStringSize(fs.Logos));
                _Guide.SetToolTip(Tools.MyStrings.MyInt64SizeToStringSize(fs.GuideBase));
                _Channels.SetToolTip(Tools.MyStrings.MyInt64SizeToStringSize(fs.ChannelsBase));
            }
            catch
            {

            }
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Reset of data");
        }

        /// <summary>
        /// The page offers only Cancel and the custom reset button.
        /// </summary>
        public override string GetOKButtonCaptionOrNull()
        {
            return NO_OK_BUTTON;
        }

        public override string GetCancelCaption()
        {
            return Loc.g.GetString("Button_Cancel");
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return Loc.g.GetString("Relation reset");
        }

        /// <summary>
        /// Each checked item is reset and then unchecked. The guide reset also clears the channel
        /// list's folder-logos manager before resetting the EPG base.
        /// </summary>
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
                ChList.ChannelList._m._FoldersLogosManager.Clear();
                EpgInstance.MainStorage.ResetBase();
                _Guide.SetValue(false);
            }

            if (_Channels.GetValueFromUI())
            {
                ChList.ChannelList._m.ResetBase(true);
                _Channels.SetValue(false);
            }

            if (_Configs.GetValueFromUI())
            {
                // On platform 516, the config reset is deferred to a confirmation dialog whose
                // callback clears the config and restarts. Elsewhere, configs are removed from the
                // data folder immediately and new config files are used.
                if ((int)GlobalCPC.CpcPlatform == 516)
                {
                    string txt = Loc.g.GetString("Result_Your_must_restart").Replace("ProgTV", Manager.OriginalAppName);
                    UIC.Helpers.ShortFunctions.MessageBox_Dlg(Loc.g.GetString("Caption_Confirmation"), txt, 
                        () => { 
                              Application.ClearConfigAndRestartMeldaTra();
                          },
                          OwnerAppWindow);
                }
                else
                {
                            Tools.ExportImport.RemoveConfigs(Tools.MyFolders.GetDataPath());

                        
                        AppDataOptions.UseNewConfigFiles();


                }
                _Configs.SetValue(false);
            }

            // Sizes and button state are refreshed. SetWaitState(false) clears the status, which
            // is then replaced by the completion text, so this order matters.
            UpdateSize();
            UpdateResetButton(false);
                SetWaitState(false);
            _StatusLine.SetNormalText(Loc.g.GetString("Completed"));
                    
            return true;
        }

        /// <summary>
        /// Entering the wait state hides the reset button to block a second click. Leaving it
        /// restores the button according to the boxes.
        /// </summary>
        private void SetWaitState(bool isWait)
        {
            if (isWait)
            {
                Creator.ButtonsControl.SetButtonVisible( UIC.AppWindows.ELeftSideDialogButton.Custom, false);
                _StatusLine.SetNormalText(Loc.g.GetString("This process can take time"));
            }
            else
            {
                UpdateResetButton(false);
                _StatusLine.SetNormalText("");
            }
        }
    }
}
