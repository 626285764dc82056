/*
 * Windows Forms view factory for option models: each Create method builds a concrete view inside
 * the control that the given group reports as its parent, and returns it through the model-side
 * view interface. Kinds marked as special types, such as progress bars, date pickers, key
 * bindings, menu items, scanner and channel-list views, are not built here and come back as null,
 * so callers must accept a null view. The factory is itself a group whose parent is the control
 * passed to its constructor, and it also maps ProgDVB option identifiers to their model objects.
 */
using System.Windows.Forms;
using UIC.UIElemetModels.CheckBox;
using UIC.UIElemetModels;
using UIC.UIElemetModels.Folder;
using ElmeVex.CD.UICWrapper.UIElements;
using CPC.UI;
using CPC.Windows.WinAPI;
using UIC.UIElemetModels.NumberUpDownPanel;
using DaldeRix.Skins;
using UIC.UIElemetModels.DateTimePicker;
using UIC.Remote;
using UIC.UIElemetModels.Scanner;
using PromoDisplay;
using ProgDVB;
using UIC.TVSources;
using CPC.UI.MenuPanels;
using ElmeVex.CD.Options.UICElementsForProgDVB;
using UIC.ChannelList;
using UIC.Remote.Recorder;
using UIC.Actions;
using UIC.LeftMenuPages;
using CPC.Customization;
using CPC.Actions;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class UIElemetModelsViewCreatorWinForms : UIElemetModelsViewCreator, IGroup
    {
        /// <summary>
        /// The control that root-level views are created in; it is returned as this group's parent,
        /// and its child controls are what GetChildCount counts.
        /// </summary>
        Control _Parent;


        /// <summary>
        /// The parent is stored without a null check; with null, GetChildCount throws
        /// NullReferenceException.
        /// </summary>
        public UIElemetModelsViewCreatorWinForms(Control parent)
        {
            _Parent = parent;
        }

        #region IOptionsCreater

        #region LAYOUT

        public override void CreateVerticalDivForButtonsView(IGroup group)
        {
            // div used between move buttons, out of design
        }







        #endregion
        #endregion

        public override ICheckPanelView CreateCheckPanelView(IGroup group, UIC.UIElemetModels.CheckBox.BaseModel model)
        {
            // The group's parent must be a Control; any other object makes this cast throw
            // InvalidCastException, and the same holds for every factory here that casts
            // IGroup_GetParent.
            return new CheckBoxWFView((Control)group.IGroup_GetParent(), model);
        }

        public override IOptionsButtonView CreateButtonView(IGroup group, ButtonModel model)
        {
            // Buttons, like check boxes, are built directly from their models inside the group's
            // parent control.
            return new ButtonWFView((Control)group.IGroup_GetParent(), model);
        }

        public override ILabelView CreateLabelTextView(IGroup group, LabelModel model, string caption, bool isCaption, bool isWrapContent, bool isFocusable)
        {
            // The label is built from the caption and flags alone, with the fourth flag fixed to
            // false; the status line below uses the same view with that flag set to true.
            return new LabelWFView((Control)group.IGroup_GetParent(), caption, isCaption, isWrapContent, false, isFocusable);
        }

        public override IOptionsUrlPanelView CreateUrlPanelView(IGroup group, UrlPanelModel model)
        {
            // URL panels get their own composite view with history, an action menu and an optional
            // EPG alias box.
            return new UrlPanelWFView((Control)group.IGroup_GetParent(), model);
        }

        public override ILabelView CreateStatusLineView(IGroup group, StatusLineModel model)
        {
            //special type
            return new LabelWFView((Control)group.IGroup_GetParent(), "", true, true, true, false);
        }

        public override IOptionsProgressBarView CreateProgressBarView(IGroup group, ProgressBarModel model)
        {
            //special type
            return null;
        }

        public override ITextBoxBaseView CreateTextBoxView(IGroup group, TextBoxBaseModel model)
        {
            // Plain text, password and combo box editors share the TextBoxBaseModel; only the view
            // class differs.
            return new TextBoxWFView((Control)group.IGroup_GetParent(), model);
        }

        public override ITextBoxBaseView CreatePasswordView(IGroup group, TextBoxBaseModel model)
        {
            return new PasswordTextBoxWFView((Control)group.IGroup_GetParent(), model);
        }

        public override ITextBoxBaseView CreateComboBoxView(IGroup group, TextBoxBaseModel model)
        {
            return new ComboBoxWFView((Control)group.IGroup_GetParent(), model);
        }


        /// <summary>
        /// Key binding rows are another special type and always come back null.
        /// </summary>
        public override IBindKeyItemView CreateBindKeyView(IGroup group, BindKeyItemModel model, BaseAction a)
        {
            // special type
            return null;
        }

        /// <summary>
        /// Folder and number up-down models each have their own BaseModel type, qualified by
        /// namespace to tell them apart.
        /// </summary>
        public override IFolderView CreateFolderView(IGroup group, UIC.UIElemetModels.Folder.BaseModel model)
        {
            return new FolderBoxWFView((Control)group.IGroup_GetParent(), model);
        }

        public override INumberUpDownPanelView CreateNumberUpDownPanelView(IGroup group, UIC.UIElemetModels.NumberUpDownPanel.BaseModel model)
        {
            return new NumberUpDownWFView((Control)group.IGroup_GetParent(), model);
        }

        #region DateTimePicker
        /// <summary>
        /// Date-time pickers and their number pickers are not built by this factory, so both
        /// methods return null.
        /// </summary>
        public override IDateTimePickerView CreateDateTimePicker(IGroup group, DateTimePickerModel model)
        {
            // special type
            return null;
        }


        public override IMyNumberPicker CreateMyNumberPickerView(IDateTimePickerView parent, MyNumberPicker model, EMyNumberPickerType type, int maxChars)
        {
            // special type
            return null;
        }

        #endregion

        public override IDivLineView CreateDivLiveView(IGroup group)
        {
            // The divider line is built only from the parent control; no model is involved.
            return new DivLineWFView((Control)group.IGroup_GetParent());
        }

        public override IMyGroupView CreateMyGroupView(MyGroupModel model)
        {
            // Groups are always placed in the root group's parent control rather than a
            // caller-supplied group, and the final argument is always true.
            return new MyGroupWFLayout((Control)RootGroup.IGroup_GetParent(), model, true);
        }

        public override IHorisontalGrid CreateMyHorisontalGrid()
        {
            // No horizontal grid exists in this view set, so this always returns null.
            return null;
        }

        public override ITvSourcesMenuPanelItemView CreateTvSourcesMenuPanelItemView(IGroup group, TvSourcesMenuPanelItem model)
        {
            // Builds the check box row for a TV source, whose height is later reported through its
            // IWfUiElementSize member.
            return new TvSourcesItemWFView((Control)group.IGroup_GetParent(), model);
        }

        /// <summary>
        /// Menu item panels are not built here either; the result is null for every index.
        /// </summary>
        public override UIC.UIElemetModels.IMenuItemPanelView CreateMenuItemPanelView(MenuItemModel model, MenuPanelItem item, int index, int radioIndexIndex)
        {
            // special type
            return null;
        }

        /// <summary>
        /// Channel lists, scanner views, VOD collections and cover images likewise come back null
        /// whatever arguments are given.
        /// </summary>
        public override IChannelListViewBeforeCreate CreateChannelListView(ChannelListModel model, IGroup group, bool readOnly, ChannelListModel.EСolumnMode СolumnMode, bool needPackToGrid)
        {
            // special type
            return null;
        }

        public override IScannerLayoutView CreateScannerLayoutView(ScannerLayoutModel model)
        {
            // special type
            return null;
        }

        public override IScanerRightLabelView CreateScanerRightLabelView(ScanerRightLabelModel model, UIC.UIElemetModels.IGroup place, string caption)
        {
            // special type
            return null;
        }

        public override IScanerSignalLevelView CreateScanerSignalLevelView(ScanerSignalLevelModel model, UIC.UIElemetModels.IGroup place, string caption)
        {
            // special type
            return null;
        }

        public override IScanerStateView CreateScanerStateView(ScanerStateModel model, UIC.UIElemetModels.IGroup place, int stepsCount)
        {
            // special type
            return null;
        }

        public override UIC.UIElemetModels.IVodCollectionModelView CreateVodCollectionModelView(VodCollectionModel model, UIC.UIElemetModels.IGroup place)
        {
            // special type
            return null;
        }

        public override UIC.UIElemetModels.ICoverImageView CreateCoverImageModelView(CoverImageModel model, UIC.UIElemetModels.IGroup place)
        {
            // special type
            return null;
        }

        /// <summary>
        /// Maps an option identifier to a new model bound to the given context; each call creates a
        /// fresh instance, and any identifier not listed returns null.
        /// </summary>
        public override UIElemetBaseModel CreateProgDVBElement(LeftMenuPageModelContext context, EProgDVBElememts el)
        {
            switch (el)
            {
                case EProgDVBElememts.SkinName:
                    return new ProgDVBSkinComboBox(context);
                case EProgDVBElememts.OsdSkinName:
                    return new ProgDVBOSDSkinComboBox(context);
                case EProgDVBElememts.Language:
                    return new ProgDVBLocalization(context);
                case EProgDVBElememts.ShowIconInTreyBar:
                    return new ShowIconInTreyBar(context);
                case EProgDVBElememts.ShowInTaskbar:
                    return new ShowInTaskbar(context);

                case EProgDVBElememts.ScaleCoeff:
                    // The scale option is the only one that also receives the context creator's
                    // root group.
                    return new ProgDVBScale(context, context.Creater.RootGroup);
                case EProgDVBElememts.SnapToDesktopBorder:
                    return new SnapToDesktopBorder(context);
                case EProgDVBElememts.DisableScreenSaver:
                    return new DisableScreenSaver(context);

                case EProgDVBElememts.SingleClickSelect:
                    return new SingleClickSelect(context);
                case EProgDVBElememts.DetectRealVideoSize:
                    return new DetectRealVideoSize(context);
                case EProgDVBElememts.HighQualityResize:
                    return new HighQualityResize(context);


                case EProgDVBElememts.MultiDisplayMode:
                    return new MultiDisplay_Mode(context);
                case EProgDVBElememts.MultiDisplayNumber:
                    return new MultiDisplay_Display(context);
                case EProgDVBElememts.MuteMinization:
                    return new MuteMinization(context);
                case EProgDVBElememts.SubtitlesDelayMS:
                    return new SubtitlesDelayMS(context);
                case EProgDVBElememts.SubtitlesDisplayTime:
                    return new SubtitlesDisplayTime(context);


                case EProgDVBElememts.OSDuseGui:
                    return new OSD_UseGui(context);
                case EProgDVBElememts.OSDHDMode:
                    return new OSD_HDMode(context);
                case EProgDVBElememts.OSDDisplaytime:
                    return new OSD_Displaytime(context);

                case EProgDVBElememts.OSDProgTVHint:
                    return new OSDProgTVHint(context);

                case EProgDVBElememts.OpenLogsFolder:
                    return new OpenLogsFolder(context);
                case EProgDVBElememts.DebugRecovery:
                    return new DebugRecovery(context);
                case EProgDVBElememts.RestartAfterCrash:
                    return new RestartAfterCrash(context);

                case EProgDVBElememts.LockTunerEveryCh:
                    return new LockTunerEveryCh(context);
                case EProgDVBElememts.SendDiseqEveryCh:
                    return new SendDiseqEveryCh(context);
                case EProgDVBElememts.DisableCAM:
                    return new DisableCAM(context);
                case EProgDVBElememts.MinSymbolRate:
                    return new MinSymbolRate(context);
                case EProgDVBElememts.UsingNIT:
                    return new UsingNIT(context);

                case EProgDVBElememts.ScannerTuneDelay:
                    return new ScannerTuneDelay(context);
                case EProgDVBElememts.Watch_label:
                    return new WatchLabel(context);
                case EProgDVBElememts.AutoUpdateChParams:
                    return new AutoUpdateChParams(context);
                case EProgDVBElememts.AutoUpdatePAT:
                    return new AutoUpdatePAT(context);

                case EProgDVBElememts.SchedulerMode:
                    return new SchedulerMode(context);
                case EProgDVBElememts.SchedulerLogin:
                    return new SchedulerLogin(context);
                case EProgDVBElememts.SchedulerPassword:
                    return new SchedulerPassword(context);
                case EProgDVBElememts.SchedulerAddTime:
                    return new SchedulerAddTime(context);

                case EProgDVBElememts.Video3DMethod:
                    return new Video3DMethod(context);
                case EProgDVBElememts.Video3DSwap:
                    return new Video3DSwap(context);
                case EProgDVBElememts.Video3DParallax:
                    return new Video3DParallax(context);

                default:
                    return null;
            }
        }

        #region IGroup

        public object IGroup_GetParent()
        {
            // Returns the constructor's control unchanged; Create methods that receive this
            // factory as their group cast it back to Control.
            return _Parent;
        }

        public int GetChildCount()
        {
            // Counts every control directly in the parent, including ones not added through this
            // factory.
            return _Parent.Controls.Count;
        }

        #endregion
    }
}
