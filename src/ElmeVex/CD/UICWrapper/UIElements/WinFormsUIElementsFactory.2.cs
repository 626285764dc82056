/*
 * Implements IUIElementsFactory for Windows Forms. Most Create methods ask the given IGroup for
 * its parent through IGroup_GetParent, cast that object to System.Windows.Forms.Control and pass
 * it with the model to a matching WF view class. The casts rely on the group returning a Control,
 * as WFRootGroup does; any other object type makes the cast throw InvalidCastException, while null
 * passes through the cast unchanged. Many methods return null or do nothing, so callers get no
 * view for those element kinds. CreateProgDVBElement differs from the rest: it builds option model
 * objects from an EProgDVBElements value, not views.
 */
using System;
using System.Collections.Generic;
using UIC.UIElementModels;
using UIC.DialogPanels;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Has no fields, so calls do not depend on each other or on their order, and one instance can
    /// serve any number of groups.
    /// </summary>
    internal class WinFormsUIElementsFactory : IUIElementsFactory
    {
        #region Checkboxes
        /// <summary>
        /// The view receives only the parent control and the model, not the IGroup wrapper itself.
        /// </summary>
        public UIC.UIElementModels.CheckBox.ICheckPanelView CreateCheckPanelView(IGroup group, UIC.UIElementModels.CheckBox.BaseModel model)
        {
            return new CheckBoxWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        #endregion Checkboxes

        #region Options buttons
        /// <summary>
        /// Same pattern as the check box creator: parent control plus model, with no extra
        /// settings.
        /// </summary>
        public UIC.UIElementModels.IOptionsButtonView CreateButtonView(IGroup group, UIC.UIElementModels.ButtonModel model)
        {
            return new ButtonWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        #endregion Options buttons
        #region Labels
        /// <summary>
        /// Only caption, isCaption, isWrapContent and isFocusable reach LabelWFView. The LabelModel
        /// argument is not passed on, and the view's fourth argument is fixed to false.
        /// </summary>
        public UIC.UIElementModels.ILabelView CreateLabelTextView(IGroup group, UIC.UIElementModels.LabelModel model, string caption, bool isCaption, bool isWrapContent, bool isFocusable)
        {
            return new LabelWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), caption, isCaption, isWrapContent, false, isFocusable);
        }
        #endregion Labels
        #region URL panels
        public UIC.UIElementModels.IOptionsUrlPanelView CreateUrlPanelView(IGroup group, UIC.UIElementModels.UrlPanelModel model)
        {
            return new UrlPanelWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        #endregion URL panels
        #region Status lines
        /// <summary>
        /// A status line reuses LabelWFView with an empty caption string, isCaption and
        /// isWrapContent both true, the fourth argument true and focusability false. Compared with
        /// CreateLabelTextView, the fourth flag is the one that differs for the same view class.
        /// The StatusLineModel is not passed to the view.
        /// </summary>
        public UIC.UIElementModels.ILabelView CreateStatusLineView(IGroup group, UIC.UIElementModels.StatusLineModel model)
        {
            return new LabelWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), "", true, true, true, false);
        }
        #endregion Status lines
        #region Progress bars
        /// <summary>
        /// The parent control and model go straight to ProgressBarWFView.
        /// </summary>
        public UIC.UIElementModels.IOptionsProgressBarView CreateProgressBarView(IGroup group, UIC.UIElementModels.ProgressBarModel model)
        {
            return new ProgressBarWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }

        #endregion Progress bars
        #region Trackbars
        /// <summary>
        /// min, max and current are passed on unchanged, with no range check in this method. For
        /// example, min 0, max 100, current 150 reaches TrackBarWFView exactly as given.
        /// </summary>
        public UIC.UIElementModels.TrackBar.ITrackBarView CreateTrackBarBarView(IGroup group, UIC.UIElementModels.TrackBar.TrackBarBaseModel model, string caption, int min, int max, int current)
        {
            return new TrackBarWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model, caption, min, max, current);
        }
        #endregion Trackbars
        #region Textboxes
        /// <summary>
        /// The three text box style creators share TextBoxBaseModel and the ITextBoxBaseView return
        /// type. Only the concrete view class differs, so the caller chooses plain text, password
        /// or combo box display by picking the method.
        /// </summary>
        public UIC.UIElementModels.ITextBoxBaseView CreateTextBoxView(IGroup group, UIC.UIElementModels.TextBoxBaseModel model)
        {
            return new TextBoxWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        /// <summary>
        /// Same inputs as CreateTextBoxView, but the view class is PasswordTextBoxWFView.
        /// </summary>
        public UIC.UIElementModels.ITextBoxBaseView CreatePasswordView(IGroup group, UIC.UIElementModels.TextBoxBaseModel model)
        {
            return new PasswordTextBoxWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        /// <summary>
        /// A combo box is still returned as ITextBoxBaseView, so callers see the same interface as
        /// for a text box.
        /// </summary>
        public UIC.UIElementModels.ITextBoxBaseView CreateComboBoxView(IGroup group, UIC.UIElementModels.TextBoxBaseModel model)
        {
            return new ComboBoxWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        #endregion Textboxes
        #region Key bindings
        /// <summary>
        /// Returns null: no key binding view is built here, and the group, model and action
        /// arguments are ignored.
        /// </summary>
        public UIC.UIElementModels.IBindKeyItemView CreateBindKeyView(IGroup group, UIC.UIElementModels.BindKeyItemModel model, UIC.Actions.BaseAction a)
        {
            return null;
        }
        #endregion Key bindings
        #region Folders
        /// <summary>
        /// The folder model goes to FolderBoxWFView together with the parent control.
        /// </summary>
        public UIC.UIElementModels.Folder.IFolderView CreateFolderView(IGroup group, UIC.UIElementModels.Folder.BaseModel model)
        {
            return new FolderBoxWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        #endregion Folders
        #region Number Edit Panels
        /// <summary>
        /// Same parent control plus model pattern, using NumberUpDownWFView.
        /// </summary>
        public UIC.UIElementModels.NumberUpDownPanel.INumberUpDownPanelView CreateNumberUpDownPanelView(IGroup group, UIC.UIElementModels.NumberUpDownPanel.BaseModel model)
        {
            return new NumberUpDownWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        #endregion Number Edit Panels
        #region DateTime pickers
        /// <summary>
        /// The date time picker view is built from the parent control and the model.
        /// </summary>
        public UIC.UIElementModels.DateTimePicker.IDateTimePickerView CreateDateTimePicker(IGroup group, UIC.UIElementModels.DateTimePicker.DateTimePickerModel model)
        {
            return new DateTimePickerWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        /// <summary>
        /// Unlike the other creators, this one takes a date time picker view as its parent instead
        /// of an IGroup. It returns null, so no number picker is built for that parent.
        /// </summary>
        public UIC.UIElementModels.DateTimePicker.IMyNumberPicker CreateMyNumberPickerView(UIC.UIElementModels.DateTimePicker.IDateTimePickerView parent, UIC.UIElementModels.DateTimePicker.MyNumberPicker model, UIC.UIElementModels.DateTimePicker.EMyNumberPickerType type, int maxChars)
        {
            return null;
        }
        #endregion DateTime pickers
        #region Divs
        /// <summary>
        /// The body is empty, so nothing is added to the group for vertical button dividers.
        /// </summary>
        public void CreateVerticalDivForButtonsView(IGroup group)
        {
        }
        /// <summary>
        /// The divider view takes only the parent control; no model is involved.
        /// </summary>
        public UIC.UIElementModels.IDivLineView CreateDivLiveView(IGroup group)
        {
            return new DivLineWFView((System.Windows.Forms.Control)group.IGroup_GetParent());
        }
        #endregion Divs
        #region My groups
        /// <summary>
        /// The MyGroupModel argument is not passed on. The layout is built from the parent control
        /// and a fixed true flag.
        /// </summary>
        public UIC.UIElementModels.IMyGroupView CreateMyGroupView(IGroup group, UIC.UIElementModels.MyGroupModel model)
        {
            return new MyGroupWFLayout((System.Windows.Forms.Control)group.IGroup_GetParent(), true);
        }
        /// <summary>
        /// Returns null; the group argument is not used.
        /// </summary>
        public UIC.UIElementModels.IHorisontalGrid CreateMyHorizontalGrid(IGroup group)
        {
            return null;
        }
        #endregion My groups    
        #region Tv sources
        /// <summary>
        /// The TV sources item view gets the parent control and its TvSourcesPanelItem model.
        /// </summary>
        public UIC.DialogPanels.TVSourcesDlgPanel.ITvSourcesMenuPanelItemView CreateTvSourcesMenuPanelItemView(IGroup group, UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesPanelItem model)
        {
            return new TvSourcesItemWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        #endregion Tv sources
        #region Menu item panels
        /// <summary>
        /// Returns null, and the model, menu item, index and radioIndexIndex arguments are all
        /// ignored.
        /// </summary>
        public UIC.UIElementModels.IMenuItemPanelView CreateMenuItemPanelView(IGroup group, UIC.UIElementModels.MenuItemModel model, UIC.MenuModels.UicMenuItem item, int index, int radioIndexIndex)
        {
            return null;
        }
        #endregion Menu item panels
        #region Channel List
        /// <summary>
        /// Returns null whatever the readOnly, columnMode and needPackToGrid arguments are.
        /// </summary>
        public UIC.ChannelList.IChannelListViewBeforeCreate CreateChannelListView(UIC.ChannelList.ChannelListModel model, IGroup group, bool readOnly, UIC.ChannelList.ChannelListModel.EColumnMode columnMode, bool needPackToGrid)
        {
            return null;
        }
        #endregion Channel List

        #region Scanner
        /// <summary>
        /// All four scanner creators return null, so this factory builds no scanner layout, right
        /// label, signal level or state view. The later three take the model first and the group as
        /// place.
        /// </summary>
        public UIC.UIElementModels.Scanner.IScannerLayoutView CreateScannerLayoutView(IGroup group, UIC.UIElementModels.Scanner.ScannerLayoutModel model)
        {
            return null;
        }
        public UIC.UIElementModels.Scanner.IScanerRightLabelView CreateScannerRightLabelView(UIC.UIElementModels.Scanner.ScanerRightLabelModel model, IGroup place, string caption)
        {
            return null;
        }
        public UIC.UIElementModels.Scanner.IScanerSignalLevelView CreateScannerSignalLevelView(UIC.UIElementModels.Scanner.ScanerSignalLevelModel model, IGroup place, string caption)
        {
            return null;
        }
        public UIC.UIElementModels.Scanner.IScanerStateView CreateScannerStateView(UIC.UIElementModels.Scanner.ScanerStateModel model, IGroup place, int stepsCount)
        {
            return null;
        }
        #endregion Scanner
        #region Covers (VOD)
        /// <summary>
        /// Both cover creators return null, so no VOD collection or cover image view is produced
        /// here.
        /// </summary>
        public UIC.UIElementModels.IVodCollectionModelView CreateVodCollectionModelView(UIC.UIElementModels.VodCollectionModel model, IGroup place)
        {
            return null;
        }
        public UIC.UIElementModels.ICoverImageView CreateCoverImageModelView(UIC.UIElementModels.CoverImageModel model, IGroup place)
        {
            return null;
        }
        #endregion Covers (VOD)
        #region Progdvb specifics
        /// <summary>
        /// Maps each EProgDVBElements value to a new option model object built on the given dialog
        /// panel context. For example, EProgDVBElements.Skin yields a ProgDVBSkinComboBox for that
        /// context. A value without a case leaves the switch and reaches the null return below.
        /// </summary>
        public UIC.UIElementModels.UIElementBaseModel CreateProgDVBElement(BaseDlgPanel context, UIC.UIElementModels.EProgDVBElements el)
        {
            switch (el)
            {
                // Enum names and class names do not always match. For example, TraybarCheck builds
                // ShowIconInTreyBar, RecoveryDialog builds DebugRecovery, and RestartAfterCrash2
                // builds RestartAfterCrash, so look up a case by its enum value.
                case EProgDVBElements.Skin: return new ElmeVex.CD.Options.UICElementsForProgDVB.ProgDVBSkinComboBox(context);
                case EProgDVBElements.DarkModeToggle: return new ElmeVex.CD.Options.UICElementsForProgDVB.DarkModeComboBox(context);
                case EProgDVBElements.Localization: return new ElmeVex.CD.Options.UICElementsForProgDVB.ProgDVBLocalization(context);
                case EProgDVBElements.VideoClick: return new ElmeVex.CD.Options.UICElementsForProgDVB.VideoClickProgDVB(context);
                case EProgDVBElements.TraybarCheck: return new ElmeVex.CD.Options.UICElementsForProgDVB.ShowIconInTreyBar(context);
                case EProgDVBElements.TaskBarCheck: return new ElmeVex.CD.Options.UICElementsForProgDVB.ShowInTaskbar(context);
                // FontSize is the one case that also reads context.Creator.RootGroup. It therefore
                // needs context.Creator to be non-null, or a NullReferenceException is thrown
                // before the object is built.
                case EProgDVBElements.FontSize: return new ElmeVex.CD.Options.UICElementsForProgDVB.ProgDVBScale(context, context.Creator.RootGroup);
                case EProgDVBElements.SnapToDesktop: return new ElmeVex.CD.Options.UICElementsForProgDVB.SnapToDesktopBorder(context);
                case EProgDVBElements.DisableScreenSaver: return new ElmeVex.CD.Options.UICElementsForProgDVB.DisableScreenSaver(context);
                case EProgDVBElements.SingleClick: return new ElmeVex.CD.Options.UICElementsForProgDVB.SingleClickSelect(context);
                case EProgDVBElements.TooltipsGuide: return new ElmeVex.CD.Options.UICElementsForProgDVB.ToolTipsEpg(context);
                case EProgDVBElements.DetectVideoSize: return new ElmeVex.CD.Options.UICElementsForProgDVB.DetectRealVideoSize(context);
                case EProgDVBElements.HiQualityResize: return new ElmeVex.CD.Options.UICElementsForProgDVB.HighQualityResize(context);
                case EProgDVBElements.MD_Mode: return new ElmeVex.CD.Options.UICElementsForProgDVB.MultiDisplay_Mode(context);
                case EProgDVBElements.MD_Display: return new ElmeVex.CD.Options.UICElementsForProgDVB.MultiDisplay_Display(context);
                case EProgDVBElements.MuteMinization: return new ElmeVex.CD.Options.UICElementsForProgDVB.MuteMinization(context);
                case EProgDVBElements.OsdProgTVHint: return new ElmeVex.CD.Options.UICElementsForProgDVB.OSDProgTVHint(context);
                case EProgDVBElements.OpenLogsFolder: return new ElmeVex.CD.Options.UICElementsForProgDVB.OpenLogsFolder(context);
                case EProgDVBElements.RecoveryDialog: return new ElmeVex.CD.Options.UICElementsForProgDVB.DebugRecovery(context);
                case EProgDVBElements.RestartAfterCrash2: return new ElmeVex.CD.Options.UICElementsForProgDVB.RestartAfterCrash(context);
                case EProgDVBElements.SimpleOSDMode: return new ElmeVex.CD.Options.UICElementsForProgDVB.SimpleOSDMode(context);
                case EProgDVBElements.LockTunerEveryCh: return new ElmeVex.CD.Options.UICElementsForProgDVB.LockTunerEveryCh(context);
                case EProgDVBElements.SendDiseqEveryCh: return new ElmeVex.CD.Options.UICElementsForProgDVB.SendDiseqEveryCh(context);
                case EProgDVBElements.MinSR: return new ElmeVex.CD.Options.UICElementsForProgDVB.MinSymbolRate(context);
                case EProgDVBElements.DisableCAM: return new ElmeVex.CD.Options.UICElementsForProgDVB.DisableCAM(context);
                case EProgDVBElements.UsingNIT: return new ElmeVex.CD.Options.UICElementsForProgDVB.UsingNIT(context);
                case EProgDVBElements.ScanDelay: return new ElmeVex.CD.Options.UICElementsForProgDVB.ScannerTuneDelay(context);
                case EProgDVBElements.ScanPAT: return new ElmeVex.CD.Options.UICElementsForProgDVB.AutoUpdatePAT(context);
                case EProgDVBElements.ScanPMT: return new ElmeVex.CD.Options.UICElementsForProgDVB.AutoUpdateChParams(context);
                case EProgDVBElements.ScanWatchLabel: return new ElmeVex.CD.Options.UICElementsForProgDVB.WatchLabel(context);
                case EProgDVBElements.SchMode: return new ElmeVex.CD.Options.UICElementsForProgDVB.SchedulerMode(context);
                case EProgDVBElements.D3Method: return new ElmeVex.CD.Options.UICElementsForProgDVB.Video3DMethod(context);
                case EProgDVBElements.D3Swap: return new ElmeVex.CD.Options.UICElementsForProgDVB.Video3DSwap(context);
                case EProgDVBElements.D3Parallax: return new ElmeVex.CD.Options.UICElementsForProgDVB.Video3DParallax(context);
                case EProgDVBElements.ColorProfiles: return new ElmeVex.CD.Options.UICElementsForProgDVB.ColorProfiles(context);
                case EProgDVBElements.ChWithoutPlayback: return new ElmeVex.CD.Options.UICElementsForProgDVB.ChWithoutPlayback(context);
                case EProgDVBElements.DualTuner: return new ElmeVex.CD.Options.UICElementsForProgDVB.DualTuner(context);
                case EProgDVBElements.CloseChannelWhenFile: return new ElmeVex.CD.Options.UICElementsForProgDVB.CloseChannelWhenFile(context);
                case EProgDVBElements.PipWindowSize: return new ElmeVex.CD.Options.UICElementsForProgDVB.PipWindowSize(context);
                case EProgDVBElements.VideoRenderHint: return new ElmeVex.CD.Options.UICElementsForProgDVB.VideoRendererHint(context);
                case EProgDVBElements.VideoPostProcessorHint: return new ElmeVex.CD.Options.UICElementsForProgDVB.VideoPostProcessorHint(context);
                case EProgDVBElements.SetParentPassword: return new ElmeVex.CD.Options.UICElementsForProgDVB.SetParentControlPassword(context);
                case EProgDVBElements.ProgLauncherEnable: return new ElmeVex.CD.Options.UICElementsForProgDVB.ProgLauncherEnable(context);
            }
            // Reached for any EProgDVBElements value that has no case above.
            return null;
        }
        /// <summary>
        /// Satellite position items follow the usual pattern: parent control plus model.
        /// </summary>
        public UIC.UIElementModels.ISatPositionItemView CreateSatPositionItemView(IGroup group, UIC.UIElementModels.SatPositionItemModel model)
        {
            return new SatPositionItemWFView((System.Windows.Forms.Control)group.IGroup_GetParent(), model);
        }
        #endregion Progdvb specifics

        #region Color selector
        /// <summary>
        /// The group arrives as the second parameter, place, after the model, which is the reverse
        /// of most creators above. It is still unwrapped through IGroup_GetParent.
        /// </summary>
        public UIC.UIElementModels.ColorSelector.IColorSelectorView CreateColorSelectorView(UIC.UIElementModels.ColorSelector.BaseModel model, IGroup place)
        {
            return new ColorSelectorMFView((System.Windows.Forms.Control)place.IGroup_GetParent(), model);
        }
        #endregion Color selector

        #region TOP panel
        /// <summary>
        /// Both top panel creators return null, so no top button or toolbar label view is built.
        /// </summary>
        public UIC.UIElementModels.TopButtons.ITopButtonView CreateTopButtonView(IGroup group, UIC.UIElementModels.TopButtons.TopButtonBase model)
        {
            return null;
        }
        public UIC.UIElementModels.TopPanel.IToolBarLabelView CreateTopLabelView(IGroup group)
        {
            return null;
        }
        #endregion TOP panel
        #region Search panel on LDef
        /// <summary>
        /// Returns null; the search text model is ignored.
        /// </summary>
        public UIC.UIElementModels.SearchPanel.ISearchTextPanelView CreateSearchTextPanelView(IGroup group, UIC.UIElementModels.SearchPanel.SearchTextModel model)
        {
            return null;
        }
        #endregion Search panel on LDef

        /// <summary>
        /// Returns null, and the width argument has no effect.
        /// </summary>
        public UIC.UIElementModels.TopPanel.IHorizontalDivView CreateHorizontalDivView(IGroup group, double width)
        {
            return null;
        }
        /// <summary>
        /// Returns null; the AppWindow and group arguments are not used.
        /// </summary>
        public UIC.UIElementModels.TopPanel.ILeftMenuCaptionView CreateLeftMenuCaptionView(UIC.AppWindows.AppWindow wnd, IGroup group)
        {
            return null;
        }
        /// <summary>
        /// Returns null whatever forceShowDescription is, so no EPG list view is created by this
        /// factory.
        /// </summary>
        public UIC.RightSide.UicEpg.IEpgListView CreateEpgListView(UIC.RightSide.UicEpg.EpgListModel model, IGroup group, bool forceShowDescription)
        {
            return null;
        }
    }//class

}//namespace
