/*
 * Configures an edition that enables one extra network provider, turns off new-version
 * notification and installs an engine customization that adds no meta providers. Its overrides
 * supply the edition and registration text and hide three UI items, leaving every other hide
 * decision to BaseCustom.
 */
namespace UIC.Customization
{
    using System.Collections.Generic;
    using UIC.Helpers;
    using UIC.RightSide;
    using UIC.Menu;
    using UIC.MenuModels;
    using UIC.MenuModels.PageMenus;
    using UIC.DialogPanels;
    using UIC.LeftSide;
    using UIC.PopupDialogs;
    using AppData;
    using BaseTypes;
    using CPC;
    using CPC.Customization;
    using CPC.Loc;
    using UIC.Actions;
    using UIC.AppWindows;
    using UIC.Drawings;
    using UIC.UIElementModels.List;
    using static UIC.MenuModels.PageMenus.ChListTVSourcesMenu;
    using static UIC.Options;
    using static UIC.RightSide.Video.PopupTipVideoModel;
    using static UIC.MenuModels.UicMenuItemList;
    using static UIC.Drawings.DrawHelpers;
    using static UIC.Player.Thumbnails;
    using static CPC.Helpers.NetLocalization;
    using static Providers.Devices.DeviceList;
    using static Providers.Devices.DeviceLogins;
    using static Providers.Devices.NetProviders;

    using static CPC.Loc.g;

    class TordetraSimpleCustom : BaseCustom
    {
        /// <summary>
        /// Writes process-wide settings, so constructing this class changes the provider list, the
        /// notification mode and the current engine customization.
        /// </summary>
        public TordetraSimpleCustom()
        {
            Providers.Devices.NetProviders.g_TolkunTV.m_bEnabled = true;
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.Disable;
            CPC.Customization.CpcEnginesCustomManager.Current = new MyCustomCPC();
        }

        /// <summary>
        /// The leading space is part of the returned edition text.
        /// </summary>
        public override string GetAppEdition() => " TORDETRA";
        public override string GetCustomRegistrationStateOrNull() => "TORDETRA";

        /// <summary>
        /// Only the splash delay, upgrade prompt and rating item are forced hidden; the base
        /// decides every other flag.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.SplashDelay: return true;
                case EHideFlags.UpgradeToProfessional: return true;
                case EHideFlags.AboutMe_Rate: return true;
                default: return base.IsHide(f);
            }
        }

        /// <summary>
        /// Engine customization whose override leaves the meta provider list unchanged.
        /// </summary>
        class MyCustomCPC : CpcEnginesBaseCustom
        {
            public override void AddCustomMetaProviders(System.Collections.Generic.List<Providers.Devices.NetProviders.MetaProvider> list)
            {
            }
        }

    }
}
