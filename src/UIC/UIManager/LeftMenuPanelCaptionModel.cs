/*
 * Base model for the left caption panel: its virtual hooks do nothing or return false, so any
 * visible behaviour must come from subclasses. The constructor stores the owner and subscribes to
 * the static edit-mode event. Each edit-mode change re-reads the menu and video modes from
 * MainUIManager, passes them to UpdateState2, then calls UpdateBackImage.
 */
using CPC.UI;

namespace UIC.UIManager
{
    /// <summary>
    /// данные и функции для управления левой панелью - шапкой.
    /// разработан для управления графикой
    /// </summary>
    public class LeftMenuPanelCaptionModel
    {
        public LeftMenuPanelCaptionModel(IMenuCaptionPanelOwner o)
        {
            _Owner = o;
            // The subscription is made per instance, so every constructed model reacts to
            // edit-mode changes.
            UIChList.State.EditModeChanged += new UIChList.State.StopSearchModeHandler(State_EditModeChanged);
        }
        protected IMenuCaptionPanelOwner _Owner;


        public virtual void UpdateState2(ELeftPanelMode p, EVideoPanelMode vmp)
        { }
        public void UpdateState3()
        {
            // Calls UpdateState2 on the instance stored in MainUIManager, not necessarily on this
            // one, passing the current left panel and video panel modes.
            MainUIManager.LeftMenuPanelCaptionModel.UpdateState2(MainUIManager.LeftMenuPanelManager.LeftPanelMode, MainUIManager.VideoPanelManager.VideoPanelMode);
        }
        protected virtual void UpdateBackImage(bool resize)
        {
        }
        public virtual void SetCaption(string s)
        {
        }
        public virtual void UpdateAfterScale()
        { }
        /// <summary>
        /// The base version reports that no back button took focus.
        /// </summary>
        public virtual bool FocusToBackButton()
        { return false; }
        public virtual bool IsBackButtonPresent()
        { return false; }

        public virtual void OnResizeBegin(bool fromTouch)
        { }
        public virtual void OnResizeEnd()
        { }
        public virtual void BeforeUpdate()
        { }
        public virtual void ComitUpdate(bool visible)
        { }
        private void State_EditModeChanged()
        {
            // The modes are read through MainUIManager._m here, while UpdateState3 reads them from
            // the panel managers.
            UpdateState2(MainUIManager._m.IUIMainApi_GetMenuMode(), MainUIManager._m.IUIMainApi_VideoPanel_GetMode());
            UpdateBackImage(false);
        }
        public virtual void OnResume()
        {
        }
        public virtual void OnPause()
        {
        }
        public interface IMenuCaptionPanelOwner
        {
            bool IMenuCaptionPanelOwner_IsSearchMode();
            bool IMenuCaptionPanelOwner_ForceRequestSearchButton();
            bool IMenuCaptionPanelOwner_IsMainMenuNow();
            void IMenuCaptionPanelOwner_DoSearchMode();
            bool IMenuCaptionPanelOwner_IsMainActivity();
        }
    }
}
