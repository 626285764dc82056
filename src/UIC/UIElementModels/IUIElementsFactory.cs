/*
 * Declares how platform-neutral models get their platform views. Each Create method gets the
 * parent group or place, usually together with the model so the view can call back into it, and
 * returns a view interface that the model keeps and drives. Models read
 * UIElementModelsViewCreator.Factory inside their constructors, so the factory must be assigned
 * before any model is created.
 */
using UIC.Actions;
using UIC.ChannelList;
using UIC.DialogPanels;
using UIC.DialogPanels.TVSourcesDlgPanel;
using UIC.MenuModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ColorSelector;
using UIC.UIElementModels.DateTimePicker;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.Scanner;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;
using UIC.UIElementModels.TrackBar;

namespace UIC.UIElementModels
{
    /// <summary>
    /// Creates the platform views of the UI element models; set once in UIElementModelsViewCreator.Factory.
    /// </summary>
    public interface IUIElementsFactory
    {
        ICheckPanelView CreateCheckPanelView(IGroup group, CheckBox.BaseModel model);
        IOptionsButtonView CreateButtonView(IGroup group, ButtonModel model);
        ILabelView CreateLabelTextView(IGroup group, LabelModel model, string caption, bool isCaption, bool isWrapContent, bool isFocusable);
        IOptionsUrlPanelView CreateUrlPanelView(IGroup group, UrlPanelModel model);
        ILabelView CreateStatusLineView(IGroup group, StatusLineModel model);
        IOptionsProgressBarView CreateProgressBarView(IGroup group, ProgressBarModel model);
        /// <summary>
        /// Range and start value are passed at creation, unlike the spinner view, which reads Min,
        /// Max and Step from its model.
        /// </summary>
        ITrackBarView CreateTrackBarBarView(IGroup group, TrackBarBaseModel model, string caption, int min, int max, int current);
        /// <summary>
        /// Text box, password and combo box views share one model type and one returned view
        /// interface.
        /// </summary>
        ITextBoxBaseView CreateTextBoxView(IGroup group, TextBoxBaseModel model);
        ITextBoxBaseView CreatePasswordView(IGroup group, TextBoxBaseModel model);
        ITextBoxBaseView CreateComboBoxView(IGroup group, TextBoxBaseModel model);
        IBindKeyItemView CreateBindKeyView(IGroup group, BindKeyItemModel model, UIC.Actions.BaseAction a);
        IFolderView CreateFolderView(IGroup group, Folder.BaseModel model);
        NumberUpDownPanel.INumberUpDownPanelView CreateNumberUpDownPanelView(IGroup group, NumberUpDownPanel.BaseModel model);
        IDateTimePickerView CreateDateTimePicker(IGroup group, DateTimePickerModel model);
        /// <summary>
        /// Parented to a date/time view instead of a group, with a field type and a maximum
        /// character count.
        /// </summary>
        IMyNumberPicker CreateMyNumberPickerView(IDateTimePickerView parent, MyNumberPicker model, EMyNumberPickerType type, int maxChars);
        /// <summary>
        /// Returns nothing, so the caller keeps no handle to this divider.
        /// </summary>
        void CreateVerticalDivForButtonsView(IGroup group);
        IDivLineView CreateDivLiveView(IGroup group);
        IMyGroupView CreateMyGroupView(IGroup group, MyGroupModel model);
        IHorisontalGrid CreateMyHorizontalGrid(IGroup group);
        UIC.DialogPanels.TVSourcesDlgPanel.ITvSourcesMenuPanelItemView CreateTvSourcesMenuPanelItemView(IGroup group, TvSourcesPanelItem model);
        IMenuItemPanelView CreateMenuItemPanelView(IGroup group, MenuItemModel model, UicMenuItem item, int index, int radioIndexIndex);
        IChannelListViewBeforeCreate CreateChannelListView(UIC.ChannelList.ChannelListModel model, IGroup group, bool readOnly, UIC.ChannelList.ChannelListModel.EColumnMode columnMode, bool needPackToGrid);
        IScannerLayoutView CreateScannerLayoutView(IGroup group, ScannerLayoutModel model);
        /// <summary>
        /// The scanner views take the model first and the place second, the reverse of most
        /// methods; ScanerStateModel passes 3 as stepsCount.
        /// </summary>
        IScanerRightLabelView CreateScannerRightLabelView(ScanerRightLabelModel model, IGroup place, string caption);
        IScanerSignalLevelView CreateScannerSignalLevelView(ScanerSignalLevelModel model, IGroup place, string caption);
        IScanerStateView CreateScannerStateView(ScanerStateModel model, IGroup place, int stepsCount);
        IVodCollectionModelView CreateVodCollectionModelView(VodCollectionModel model, IGroup place);
        ICoverImageView CreateCoverImageModelView(CoverImageModel model, IGroup place);
        /// <summary>
        /// The only method that returns a model rather than a view, so the platform code chooses
        /// which element to build for the given enum value.
        /// </summary>
        UIElementBaseModel CreateProgDVBElement(BaseDlgPanel context, EProgDVBElements el);
        ISatPositionItemView CreateSatPositionItemView(IGroup group, SatPositionItemModel model);
        IColorSelectorView CreateColorSelectorView(ColorSelector.BaseModel model, IGroup place);
        ITopButtonView CreateTopButtonView(IGroup group, TopButtonBase model);
        IToolBarLabelView CreateTopLabelView(IGroup group);
        ISearchTextPanelView CreateSearchTextPanelView(IGroup group, SearchTextModel model);
        /// <summary>
        /// Takes only a width; no model is attached.
        /// </summary>
        IHorizontalDivView CreateHorizontalDivView(IGroup group, double width);
        /// <summary>
        /// Built for an app window instead of a model.
        /// </summary>
        ILeftMenuCaptionView CreateLeftMenuCaptionView(UIC.AppWindows.AppWindow wnd, IGroup group);
        UIC.RightSide.UicEpg.IEpgListView CreateEpgListView(UIC.RightSide.UicEpg.EpgListModel model, IGroup group, bool forceShowDescription);
    }
}
