/*
 * Builds the OSD options page in three groups split by dividers. The first holds the skin, colour
 * scheme and transparency controls, linked through the skin box. The second holds the channel-info
 * display options and the auto-hide delay, and the last a factory-made OSD hint element. Simple
 * mode hides the two channel-info check boxes. Every apply saves the AV settings and asks the
 * current engine, if any, to reapply them.
 */
using CPC.Customization;
using CPC.Engines.Settings;
using static CPC.Loc;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class ProgDvbOsdOptions : BaseDlgPanel
    {
        //-----Оформление------
        ShowChannelInfoAfterSelectFromList _ShowChannelInfoAfterSelectFromList;
        UIElementModels.ComboBox.ColorScheme _ColorScheme;
        OsdTransparency _OsdTransparency;
        ChannelInfoAutoHideDelay _ChannelInfoAutoHideDelay;
        AlwaysToShowTime _AlwaysToShowTime;
        /// <summary>
        /// Although it starts null, the constructor always assigns it before SetControls is called.
        /// </summary>
        SkinComboBox _Skin = null;

        bool _bSimpleMode = false;

        public ProgDvbOsdOptions(ContextParams cp)
            : base(cp)
        {
            var uem = cp.Creator;

            // The skin box must exist before the colour scheme and transparency controls, because
            // it is linked to them right after they are built.
            _Skin = new SkinComboBox(this);
            _ColorScheme = new UIElementModels.ComboBox.ColorScheme(this, false);
            _OsdTransparency = new OsdTransparency(this, Creator.RootGroup);
            // The skin box is given the colour scheme and transparency controls so that changing
            // the skin can update them.
            _Skin.SetControls(_ColorScheme, null, _OsdTransparency);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(uem.RootGroup);
            _ShowChannelInfoAfterSelectFromList = new ShowChannelInfoAfterSelectFromList(this);
            _AlwaysToShowTime = new AlwaysToShowTime(this);
            _ChannelInfoAutoHideDelay = new ChannelInfoAutoHideDelay(this, Creator.RootGroup);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(uem.RootGroup);

            UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.OsdProgTVHint);
        }

        public override string GetCaption()
        {
            // Unlike the other pages, this caption is not passed through g.GetString, so it is
            // never localized.
            return "OSD";
        }

        /// <summary>
        /// The colour scheme gets its own teardown before the base class.
        /// </summary>
        public override void BeforeDestroy()
        {
            _ColorScheme.OnDestroy();
            base.BeforeDestroy();
        }

        public override void SwitchSimpleMode(bool simple)
        {
            // Repeated calls with the same mode return early, so visibility is set and a relayout
            // requested only on a real switch.
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;

            _ShowChannelInfoAfterSelectFromList.SetVisible(!simple);
            _AlwaysToShowTime.SetVisible(!simple);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void UpdateSettingsOnUI(AllSettings s)
        {
        }

        //----------------------------------------- IOptions --------------------
        public override EApplyDialogResult ApplyOptions()
        {
            // The base result is returned unchanged; saving the AV settings and reapplying them
            // never alters it.
            EApplyDialogResult ret = base.ApplyOptions();
            // AV settings are saved and the running engine reapplies them on every apply, even
            // when nothing changed.
            EnginesSettings.AV.Save();
            var eng = CPC.Engines.Main.Engines.Current;
            if (eng != null) eng.Engine_ApplySettings();
            return ret;
        }
    }
}
