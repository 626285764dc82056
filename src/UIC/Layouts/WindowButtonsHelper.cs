/*
 * Creates the window-control buttons (minimize, maximize/fullscreen, close) on WinFormENG,
 * WinFormRUS and Linux, or a single picture-in-picture button on touch platforms that support it.
 * Create appends the new buttons to the caller's list and keeps them in public fields, which
 * AddTopPanelItems and SetUseOtherButtons read later. On WinFormENG and Linux it also adds a
 * divider whose effective width follows the minimize button's visibility.
 */
using System.Collections.Generic;
using CPC.Customization;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;
using UIC.AppWindows;

namespace UIC.Layouts
{
    public class WindowButtonsHelper
    {
        public TopButtonWindowMinimization TopButtonWindowMinimization = null;
        public TopButtonWindowFullscreen TopButtonWindowFullscreen = null;
        /// <summary>
        /// On non-desktop platforms the fullscreen field holds the picture-in-picture button, so
        /// this alias returns the same object.
        /// </summary>
        public TopButtonWindowFullscreen TopButtonAndroidPIP { get { return TopButtonWindowFullscreen; } }
        public TopButtonWindowClose TopButtonWindowClose = null;

        private HorizontalDivModel _HorizontalDivModel = null;
        /// <summary>
        /// Stays 0 unless a divider was created; after that it is either the full divider width or
        /// 0, following the minimize button's visibility.
        /// </summary>
        public double CurrentHorizontalDivModelWidth = 0.0;
        private double HorizontalDivModelWidth = 0.0;

        public void Create(List<ITopPanelItem> topButtons, IGroup buttonsGroup, TopButtonsParams btnParams, EOwner owner, bool needPip)
        {
            // Buttons are created only for the app header or for the main window; other owners in
            // secondary windows get nothing.
            if (owner != EOwner.AppHeader && btnParams.OwnerAppWindow.WindowClassID != MultiAppWindow.EWCID.Main) return;

            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinFormENG || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinFormRUS || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Linux)
            {
                if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinFormENG || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Linux)
                {
                    // The divider model gets half a button width, and the stored width adds the
                    // button spacing. For example, size 32 and div 4 give a 16-wide model and a
                    // stored width of 20.
                    HorizontalDivModelWidth = btnParams._LocalToolBarButtonSize / 2;
                    _HorizontalDivModel = new HorizontalDivModel(buttonsGroup, HorizontalDivModelWidth);
                    HorizontalDivModelWidth += btnParams._LocalToolBarButtonDiv;
                    CurrentHorizontalDivModelWidth = HorizontalDivModelWidth;

                    // Minimize exists only in the main window, even when the app header of another
                    // window reaches this point.
                    if (btnParams.OwnerAppWindow.WindowClassID == MultiAppWindow.EWCID.Main)
                    {
                        topButtons.Add(TopButtonWindowMinimization = new TopButtonWindowMinimization(buttonsGroup, btnParams, owner));
                        TopButtonWindowMinimization.VisibleChangedEvent += TopButtonWindowMinimization_VisibleChangedEvent;
                    }
                }

                if (MultiAppWindow.IsNeedMaximizationButton(btnParams.OwnerAppWindow.WindowClassID)) topButtons.Add(TopButtonWindowFullscreen = new TopButtonWindowFullscreen(buttonsGroup, btnParams, owner));

                topButtons.Add(TopButtonWindowClose = new TopButtonWindowClose(buttonsGroup, btnParams, owner));
            }
            else
            {
                // Requires the caller to ask for it, touch input to be present, and the OS
                // picture-in-picture API to exist and report it as possible.
                if (needPip && Managers.InputTypeManager.bTouchPresent && PlatformDepended.API.OsPictureInPicture != null && PlatformDepended.API.OsPictureInPicture.IsPossible())
                {
                    topButtons.Add(TopButtonWindowFullscreen = new TopButtonWindowFullscreen(buttonsGroup, btnParams, owner));
                }
            }
        }

        public void AddTopPanelItems(List<ITopPanelItem> items)
        {
            if (TopButtonWindowFullscreen != null) items.Add(TopButtonWindowFullscreen);
            if (TopButtonWindowClose != null) items.Add(TopButtonWindowClose);
            if (TopButtonWindowMinimization != null) items.Add(TopButtonWindowMinimization);
        }

        private void TopButtonWindowMinimization_VisibleChangedEvent(object sender, bool v)
        {
            // The divider's width counts only while minimize is visible. With the 20 from the
            // example above, hiding minimize drops it to 0.
            CurrentHorizontalDivModelWidth =(v && _HorizontalDivModel != null) ? HorizontalDivModelWidth : 0.0;
            if (_HorizontalDivModel != null) _HorizontalDivModel.SetVisible(v);
        }

        public void SetUseOtherButtons(bool useOtherButtons)
        {
            // Applies only to the buttons Create actually made; the others are still null and are
            // skipped.
            if (TopButtonWindowClose != null) TopButtonWindowClose.bUsedOtherButton = useOtherButtons;
            if (TopButtonWindowMinimization != null) TopButtonWindowMinimization.bUsedOtherButton = useOtherButtons;
            if (TopButtonWindowFullscreen != null) TopButtonWindowFullscreen.bUsedOtherButton = useOtherButtons;
        }

        public enum EOwner { LeftMenuCaption, Toolbar, AppHeader }
    }
}
