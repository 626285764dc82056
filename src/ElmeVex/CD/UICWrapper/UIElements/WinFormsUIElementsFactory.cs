/*
 * Builds Windows Forms view objects for UI element models and option items for an options dialog.
 * Most Create methods ask the supplied group for its parent, cast it to a WinForms Control and
 * hand that parent to a matching view constructor, along with the model or only some of the
 * arguments. Several methods return null or do nothing, so callers get no view from those paths.
 * CreateProgDVBElement instead maps an enum value to a new option model bound to a dialog panel.
 * The class keeps no fields, so its methods share no state and can be called in any order.
 */
using System.Windows.Forms;
using ElmeVex;
using System.Windows;
using Control = System.Windows.Forms.Control;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.DialogPanels;
using UIC.DialogPanels.TVSourcesDlgPanel;
using UIC.MenuModels;
using UIC.RightSide.UicEpg;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ColorSelector;
using UIC.UIElementModels.DateTimePicker;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;
using UIC.UIElementModels.TrackBar;
using ElmeVex.CD.Options.UICElementsForProgDVB;
using ElmeVex.CD.Options.UICElementsForMeldaTra;
using UIC.Actions;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.Scanner;
using ChannelListModel = UIC.ChannelList.ChannelListModel;
using LabelModel = UIC.UIElementModels.LabelModel;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Windows Forms side of IUIElementsFactory. Each view is created as a child of the object the
    /// group returns from IGroup_GetParent. The `as Control` cast gives null rather than throwing
    /// when that parent is not a WinForms Control.
    /// </summary>
    class WinFormsUIElementsFactory : IUIElementsFactory
    {
        #region IUIElementsFactory Members

        public ICheckPanelView CreateCheckPanelView(IGroup group, UIC.UIElementModels.CheckBox.BaseModel model)
        {
            // The parent is looked up on every call and the factory never stores it, so a view
            // gets whatever parent the group reports at the moment it is built.
            return new CheckBoxWFView(group.IGroup_GetParent() as Control, model);
        }

        public IOptionsButtonView CreateButtonView(IGroup group, ButtonModel model)
        {
            // The whole button model is forwarded, so the view reads its settings from the model
            // rather than from separate arguments.
            return new ButtonWFView(group.IGroup_GetParent() as Control, model);
        }

        public ILabelView CreateLabelTextView(IGroup group, LabelModel model, string caption, bool isCaption,
            bool isWrapContent, bool isFocusable)
        {
            // The model is not forwarded here. The label is built only from the caption and flags,
            // and the fourth flag is always false on this path.
            return new LabelWFView(group.IGroup_GetParent() as Control, caption, isCaption, isWrapContent, false, isFocusable);
        }

        public IOptionsUrlPanelView CreateUrlPanelView(IGroup group, UrlPanelModel model)
        {
            // Same pattern as the button: parent control plus the full model, with no extra
            // arguments.
            return new UrlPanelWFView(group.IGroup_GetParent() as Control, model);
        }

        public ILabelView CreateStatusLineView(IGroup group, StatusLineModel model)
        {
            // A status line is a label with empty initial text, marked as caption, wrapping, with
            // the fourth flag set to true and not focusable. The model argument is not passed to
            // the view.
            return new LabelWFView(group.IGroup_GetParent() as Control, "", true, true, true, false);
        }

        public IOptionsProgressBarView CreateProgressBarView(IGroup group, ProgressBarModel model)
        {
            // The progress bar receives the model directly. Any range or initial value comes from
            // the model, not from this factory.
            return new ProgressBarWFView(group.IGroup_GetParent() as Control, model);
        }

        public ITrackBarView CreateTrackBarBarView(IGroup group, TrackBarBaseModel model, string caption, int min,
            int max, int current)
        {
            // The min, max and current values reach the track bar unchanged. No range check or
            // clamping happens at this level.
            return new TrackBarWFView(group.IGroup_GetParent() as Control, model, caption, min, max, current);
        }

        public ITextBoxBaseView CreateTextBoxView(IGroup group, TextBoxBaseModel model)
        {
            // Plain, password and combo text boxes all take a TextBoxBaseModel and return
            // ITextBoxBaseView. Only the concrete view class differs, so the same model type can
            // back any of the three.
            return new TextBoxWFView(group.IGroup_GetParent() as Control, model);
        }

        public ITextBoxBaseView CreatePasswordView(IGroup group, TextBoxBaseModel model)
        {
            return new PasswordTextBoxWFView(group.IGroup_GetParent() as Control, model);
        }

        public ITextBoxBaseView CreateComboBoxView(IGroup group, TextBoxBaseModel model)
        {
            return new ComboBoxWFView(group.IGroup_GetParent() as Control, model);
        }

        public IBindKeyItemView CreateBindKeyView(IGroup group, BindKeyItemModel model, BaseAction a)
        {
            // The view is built before the action is touched. If a is null, the next line throws
            // and the constructed view is not returned.
            BindKeyItemWFView v = new BindKeyItemWFView(group.IGroup_GetParent() as Control, model);
            // The model never sets the caption: the row shows the action's name.
            v.SetCaption(a.GetCaption());
            return v;
        }

        public IFolderView CreateFolderView(IGroup group, UIC.UIElementModels.Folder.BaseModel model)
        {
            // The Folder namespace's BaseModel is a different type from the CheckBox and
            // ColorSelector BaseModel types in this class, which is why each parameter is fully
            // qualified.
            return new FolderBoxWFView(group.IGroup_GetParent() as Control, model);
        }

        public UIC.UIElementModels.NumberUpDownPanel.INumberUpDownPanelView CreateNumberUpDownPanelView(IGroup group,
            UIC.UIElementModels.NumberUpDownPanel.BaseModel model)
        {
            return new NumberUpDownWFView(group.IGroup_GetParent() as Control, model);
        }

        public IDateTimePickerView CreateDateTimePicker(IGroup group, DateTimePickerModel model)
        {
            // Only the date-time picker itself is created here. Its number picker parts go through
            // CreateMyNumberPickerView, which returns null in this factory.
            return new DateTimePickerWFView(group.IGroup_GetParent() as Control, model);
        }

        public IMyNumberPicker CreateMyNumberPickerView(IDateTimePickerView parent, MyNumberPicker model,
            EMyNumberPickerType type, int maxChars)
        {
            // None of the arguments are used. The parent, model, picker type and maxChars are all
            // ignored and the caller receives null.
            return null;
        }

        /// <summary>
        /// The body is empty: no divider control is added to the group, and nothing is returned
        /// that could be checked.
        /// </summary>
        public void CreateVerticalDivForButtonsView(IGroup group)
        {
        }

        public IDivLineView CreateDivLiveView(IGroup group)
        {
            // The divider gets only the parent control. The method takes no model argument, so it
            // has nothing else to pass.
            return new DivLineWFView(group.IGroup_GetParent() as Control);
        }

        public IMyGroupView CreateMyGroupView(IGroup group, MyGroupModel model)
        {
            // The group model is not passed on. The layout receives only the parent control and a
            // fixed true flag.
            return new MyGroupWFLayout(group.IGroup_GetParent() as Control, true);
        }

        public IHorisontalGrid CreateMyHorizontalGrid(IGroup group)
        {
            // Returns null for every group, so any caller that lays out children in a horizontal
            // grid gets no grid object.
            return null;
        }

        public ITvSourcesMenuPanelItemView CreateTvSourcesMenuPanelItemView(IGroup group, TvSourcesPanelItem model)
        {
            // The TV sources item view receives the full panel item model.
            return new TvSourcesItemWFView(group.IGroup_GetParent() as Control, model);
        }

        public IMenuItemPanelView CreateMenuItemPanelView(IGroup group, MenuItemModel model, UicMenuItem item,
            int index, int radioIndexIndex)
        {
            // Only the menu item and its index reach the view. The model and radioIndexIndex
            // arguments are not passed, so any radio grouping they describe has no effect here.
            return new MenuItemPanelWFView(group.IGroup_GetParent() as Control, item, index);
        }

        public IChannelListViewBeforeCreate CreateChannelListView(ChannelListModel model, IGroup group, bool readOnly,
            ChannelListModel.EColumnMode columnMode, bool needPackToGrid)
        {
            // Only the model goes to the view. readOnly, columnMode and needPackToGrid are
            // accepted but not forwarded, so every channel list built here gets the same
            // construction regardless of those flags.
            return new ChannelListWFView(group.IGroup_GetParent() as Control, model);
        }

        public IScannerLayoutView CreateScannerLayoutView(IGroup group, ScannerLayoutModel model)
        {
            // The scanner layout view gets the parent control alone. The ScannerLayoutModel
            // argument is not passed.
            return new ScannerLayoutWFView(group.IGroup_GetParent() as Control);
        }

        public IScanerRightLabelView CreateScannerRightLabelView(ScanerRightLabelModel model, IGroup place, string caption)
        {
            // The three scanner indicators share ScannerIndicatorWFView and differ only in caption
            // and the third argument. This one passes the given caption and 0, and the model is
            // not forwarded.
            return new ScannerIndicatorWFView(place.IGroup_GetParent() as Control, caption, 0);
        }


        public IScanerSignalLevelView CreateScannerSignalLevelView(ScanerSignalLevelModel model, IGroup place, string caption)
        {
            // Same indicator class as the right label, with the caption and 100 as the third
            // argument.
            return new ScannerIndicatorWFView(place.IGroup_GetParent() as Control, caption, 100);
        }

        public IScanerStateView CreateScannerStateView(ScanerStateModel model, IGroup place, int stepsCount)
        {
            // The caption is empty, and the third argument is stepsCount minus one. For example, 5
            // steps pass 4. There is no guard, so 0 steps pass -1.
            return new ScannerIndicatorWFView(place.IGroup_GetParent() as Control, "", stepsCount - 1);
        }


        public IVodCollectionModelView CreateVodCollectionModelView(VodCollectionModel model, IGroup place)
        {
            // Returns null, so no VOD collection view exists for this factory.
            return null;
        }

        public ICoverImageView CreateCoverImageModelView(CoverImageModel model, IGroup place)
        {
            // Returns null for every cover image model.
            return null;
        }


        /// <summary>
        /// Maps a viewer-specific option identifier to a new option item bound to the given dialog
        /// panel, with a fresh instance on every call. Identifiers without a case fall through to
        /// default and return null, so callers must handle null for any enum member not listed.
        /// </summary>
        public UIElementBaseModel CreateProgDVBElement(BaseDlgPanel context, EProgDVBElements el)
        {
            // Every case except eProgDVBScale passes only the context. The context is not
            // null-checked here, so a null context reaches each option class constructor as is.
            switch (el)
            {
                case EProgDVBElements.eProgDVBSkinComboBox:
                    return new ProgDVBSkinComboBox(context);

                case EProgDVBElements.eDarkMode_ComboBox:
                    return new DarkModeComboBox(context);

                case EProgDVBElements.eProgDVBLocalization:
                    return new ProgDVBLocalization(context);

                case EProgDVBElements.eVideoClickProgDVB:
                    return new VideoClickProgDVB(context);

                case EProgDVBElements.eShowTrayBarIcon:
                    // Some class names do not match their enum names; here eShowTrayBarIcon builds
                    // ShowIconInTreyBar. Search this switch rather than by enum name when tracing
                    // an option.
                    return new ShowIconInTreyBar(context);

                case EProgDVBElements.eShowInTaskBar:
                    return new ShowInTaskbar(context);

                case EProgDVBElements.eProgDVBScale:
                    // This is the only item that also receives the creator's root group.
                    // context.Creator must therefore be non-null before eProgDVBScale is
                    // requested, or this line throws NullReferenceException.
                    return new ProgDVBScale(context, context.Creator.RootGroup);

                case EProgDVBElements.eSnapToDesktopBorder:
                    return new SnapToDesktopBorder(context);

                case EProgDVBElements.eDisableScreenSaver:
                    return new DisableScreenSaver(context);

                case EProgDVBElements.eSingleClickSelect:
                    return new SingleClickSelect(context);

                case EProgDVBElements.eToolTipsEpg:
                    return new ToolTipsEpg(context);

                case EProgDVBElements.eDetectRealVideoSizeLAW:
                    return new DetectRealVideoSize(context);

                case EProgDVBElements.eHighQualityResize:
                    return new HighQualityResize(context);

                case EProgDVBElements.eMultiDisplay_Mode:
                    return new MultiDisplay_Mode(context);

                case EProgDVBElements.eMultiDisplay_Display:
                    return new MultiDisplay_Display(context);

                case EProgDVBElements.eMuteMinization:
                    return new MuteMinization(context);

                case EProgDVBElements.eOpenLogsFolder:
                    return new OpenLogsFolder(context);

                case EProgDVBElements.eDebugRecovery:
                    return new DebugRecovery(context);

                case EProgDVBElements.eRestartAfterCrash:
                    return new RestartAfterCrash(context);

                case EProgDVBElements.eSimpleOSDMode:
                    return new SimpleOSDMode(context);

                case EProgDVBElements.eLockTunerEveryCh:
                    return new LockTunerEveryCh(context);

                case EProgDVBElements.eSendDiseqEveryCh:
                    return new SendDiseqEveryCh(context);

                case EProgDVBElements.eMinSymbolRate:
                    return new MinSymbolRate(context);

                case EProgDVBElements.eDisableCAM:
                    return new DisableCAM(context);

                case EProgDVBElements.eUsingNIT:
                    return new UsingNIT(context);
                    
                case EProgDVBElements.eScannerTuneDelay:
                    return new ScannerTuneDelay(context);
                
                case EProgDVBElements.eWatchLabel:
                    return new WatchLabel(context);
                
                case EProgDVBElements.eAutoUpdatePAT:
                    return new AutoUpdatePAT(context);

                case EProgDVBElements.eAutoUpdateChParams:
                    return new AutoUpdateChParams(context);
                
                case EProgDVBElements.eSchedulerMode:
                    return new SchedulerMode(context);

                case EProgDVBElements.eVideo3DMethod:
                    return new Video3DMethod(context);

                case EProgDVBElements.eVideo3DSwap:
                    return new Video3DSwap(context);

                case EProgDVBElements.eVideo3DParallax:
                    return new Video3DParallax(context);

                case EProgDVBElements.eColorProfiles:
                    return new ColorProfiles(context);

                case EProgDVBElements.eChWithoutPlayback:
                    return new ChWithoutPlayback(context);

                case EProgDVBElements.eDualTVTuner:
                    // eDualTVTuner maps to DualTuner, and below eVideoRenderer and
                    // eVideoPostProcessor map to the Hint classes. These are further cases where
                    // the class name differs from the enum name.
                    return new DualTuner(context);

                case EProgDVBElements.eCloseChannelWhenFile:
                    return new CloseChannelWhenFile(context);

                case EProgDVBElements.ePipWindowSize:
                    return new PipWindowSize(context);

                case EProgDVBElements.eVideoRenderer:
                    return new VideoRendererHint(context);

                case EProgDVBElements.eVideoPostProcessor:
                    return new VideoPostProcessorHint(context);

                case EProgDVBElements.eParentControlPasswordPanel:
                    return new SetParentControlPassword(context);
                
                case EProgDVBElements.eProgLauncherEnable:
                    return new ProgLauncherEnable(context);

                default:
                    // Reaching default neither throws nor logs. A new EProgDVBElements member
                    // therefore needs its own case here, or requests for it quietly yield null.
                    return null;
            }
        }

        public UIC.UIElementModels.ISatPositionItemView CreateSatPositionItemView(IGroup group, SatPositionItemModel model)
        {
            // The satellite position item view receives the full model.
            return new SatPositionItemWFView(group.IGroup_GetParent() as Control, model);
        }

        public IColorSelectorView CreateColorSelectorView(UIC.UIElementModels.ColorSelector.BaseModel model, IGroup place)
        {
            // Takes the parent from `place` instead of a `group` argument, under the same cast
            // rule as the other views.
            return new ColorSelectorMFView(place.IGroup_GetParent() as Control, model);
        }

        public ITopButtonView CreateTopButtonView(UIC.UIElementModels.IGroup group, UIC.UIElementModels.TopButtons.TopButtonBase model)
        {
            // The top button view gets the parent control and the whole TopButtonBase model.
            return new TopButtonWFView(group.IGroup_GetParent() as Control, model);
        }

        public IToolBarLabelView CreateTopLabelView(UIC.UIElementModels.IGroup group)
        {
            // The top label takes only the parent control. No caption or model is supplied at
            // creation.
            return new TopLabelWFView(group.IGroup_GetParent() as Control);
        }

        public ISearchTextPanelView CreateSearchTextPanelView(IGroup group, SearchTextModel model)
        {
            // Returns null, so no search text panel view is created for this factory.
            return null;
        }

        public IHorizontalDivView CreateHorizontalDivView(UIC.UIElementModels.IGroup group, double width)
        {
            // The width is passed through unchanged as a double. No rounding or bounds check
            // happens at this level.
            return new HorizontalDivWFView(group.IGroup_GetParent() as Control, width);
        }

        public ILeftMenuCaptionView CreateLeftMenuCaptionView(UIC.AppWindows.AppWindow wnd, IGroup group)
        {
            // Returns null. Neither the window nor the group is used.
            return null;
        }

        public IEpgListView CreateEpgListView(UIC.RightSide.UicEpg.EpgListModel model, IGroup group, bool forceShowDescription)
        {
            // Returns null for every EPG list model, whatever forceShowDescription is set to.
            return null;
        }

        #endregion
    }
}
