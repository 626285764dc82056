/*
 * Builds the OSD page: a skin combo wired to a colour scheme combo and a transparency panel, two
 * checkboxes about channel info and time display, an auto-hide delay panel, and a hint element
 * from the view factory. Simple mode hides the two checkboxes. ApplyOptions always saves the
 * audio/video settings and reapplies settings to the current engine, whatever the base result was.
 * BeforeDestroy releases the colour scheme combo.
 */
using UIC.LeftSide;
using UIC.UIElementModels;

namespace UIC.OptionsPages
{
    public class ProgDvbOsdOptions : LeftSideBasePage
    {
        #region UIElements

        UIElementModels.CheckBox.ShowChannelInfoAfterSelectFromList _ShowChannelInfoAfterSelectFromList;

        UIElementModels.ComboBox.SkinComboBox _Skin;
        UIElementModels.ComboBox.ColorScheme _ColorScheme;
        UIElementModels.NumberUpDownPanel.OsdTransparency _OsdTransparency;

        UIElementModels.NumberUpDownPanel.ChannelInfoAutoHideDelay _ChannelInfoAutoHideDelay;
        UIElementModels.CheckBox.AlwaysToShowTime _AlwaysToShowTime;
        #endregion //UIElements
        bool _bSimpleMode = false;

        public ProgDvbOsdOptions(object parentView, ContextParams cp) : base(cp)
        {
            var creator = cp.Creator;
            
            _Skin = new UIElementModels.ComboBox.SkinComboBox(this);
            _ColorScheme = new UIElementModels.ComboBox.ColorScheme(this, false);
            _OsdTransparency = new UIElementModels.NumberUpDownPanel.OsdTransparency(this, Creator.RootGroup);
            // The skin combo is given the colour scheme and transparency controls to work with;
            // the middle slot is passed as null.
            _Skin.SetControls(_ColorScheme, null, _OsdTransparency);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

            _ShowChannelInfoAfterSelectFromList = new CheckBox.ShowChannelInfoAfterSelectFromList(this);
            _AlwaysToShowTime = new CheckBox.AlwaysToShowTime(this);

            _ChannelInfoAutoHideDelay = new UIElementModels.NumberUpDownPanel.ChannelInfoAutoHideDelay(this, Creator.RootGroup);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
            UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.OsdProgTVHint);
        }

        #region API

        public override string GetCaption()
        {
            // A fixed caption that is not looked up through Loc.
            return "OSD";
        }

        public override void BeforeDestroy()
        {
            // The colour scheme combo needs explicit teardown before the base page is destroyed.
            _ColorScheme.OnDestroy();
            base.BeforeDestroy();
        }

        public override void SwitchSimpleMode(bool simple)
        {
            // Returns early when the mode is unchanged, so the owner lays the page out again only
            // on a real switch.
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;

            _ShowChannelInfoAfterSelectFromList.SetVisible(!simple);
            _AlwaysToShowTime.SetVisible(!simple);

            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
        }

        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult rv = base.ApplyOptions();
            // Saved and reapplied on every apply, even when rv reports no change.
            CPC.Engines.Settings.EnginesSettings.AV.Save();
            var engine = CPC.Engines.Main.Engines.Current;
            engine?.Engine_ApplySettings();
            return  rv;
        }

        #endregion //API
    }
}
