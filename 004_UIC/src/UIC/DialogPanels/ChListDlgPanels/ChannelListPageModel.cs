/*
 * Shows the channel list as a dialog panel by wrapping a ChannelListModelController: the
 * constructor builds the controller's view, and commands, node queries and the list-mode view
 * object are passed straight to it. The menu caption is the channel list folder caption built on
 * the default video panel caption, which is cached in _RootCaption. The caption is pushed again
 * when the controller changes folder or the window's video mode changes. AfterCreateLeftPanel
 * subscribes to ChangedVideoMode and BeforeDestroy removes that handler, so the two calls are
 * meant to come as a pair.
 */
using ChList;
using CPC.Customization;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.DialogPanels.BasicOptionsDlgPanels;
using UIC.LeftSide;
using UIC.Layouts;
using UIC.Messages;
using UIC.Panels;

namespace UIC.DialogPanels.ChListDlgPanels
{
    public class ChannelListPageModel : BaseDlgPanel
    {
        protected ChannelListModelController _ChannelListModelController;
        /// <summary>
        /// Last default video panel caption seen; it is the root passed to GetFolderCaption and
        /// lets OnVideoPanelChanged skip updates when nothing changed.
        /// </summary>
        string _RootCaption;

        public ChannelListPageModel(DlgPanelsFactory.CreateParams p, bool bBeforeSearch, IChNodesSource source = null) :
            base(new ContextParams(p.State, p.Creator, p.OwnerAppWindow))
        {
            CPC.UILog.Log("ChListPanel. Init bf=" + bBeforeSearch.ToString());
            _RootCaption = OwnerAppWindow.IUIMainApi_GetDefaultVideoPanelCaption();
            _ChannelListModelController = new ChannelListModelController(OwnerAppWindow, source);
            _ChannelListModelController.CreateView(p.Creator);
            // Each folder change re-sends the whole caption, so the menu shows the new folder
            // under the current root caption.
            _ChannelListModelController.OnChangeFolder += () => { OwnerAppWindow.IUIMainApi_SetMenuCaption(GetCaption(), ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList); };
        }

        public override void AfterCreateLeftPanel()
        {
            _ChannelListModelController.AfterCreate(IsNeedFocusAfterCreate(OwnerAppWindow), true);
            // Subscribed only once the left panel exists; BeforeDestroy removes it again.
            OwnerAppWindow.ChangedVideoMode += OnVideoPanelChanged;
        }
        
        public void OnVideoPanelChanged()
        {
            string curVideoCap = OwnerAppWindow.IUIMainApi_GetDefaultVideoPanelCaption();
            // Same caption as before means the menu already shows the right text, so no update is
            // sent.
            if( curVideoCap == _RootCaption ) return;
            _RootCaption = curVideoCap;
            OwnerAppWindow.IUIMainApi_SetMenuCaption(GetCaption(), ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList);
        }

        override public string GetCaption()
        {
            return OwnerAppWindow.ChannelListState.GetFolderCaption(_RootCaption);
        }

        public override object GetViewObjectForListMode()
        {
            return _ChannelListModelController.RootMauiView;
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
        {
            return _ChannelListModelController.SendSimpleCommand(cmd);
        }

        override public bool OnMenuButton(MenuEventParams menuEventParams, ref MenuListResult result)
        {
            // When channel list options are hidden this returns true without assigning result, so
            // the caller's value stays as it was.
            if( Manager.Current.IsHide(BaseCustom.EHideFlags.HideChannelListsOption) ) return true;

            result = new MenuListResult(EMenuMode.ChannelListContext);
            return true;
        }

        public override ChList.Node GetCurrentNodeIfChannelList()
        {
            return _ChannelListModelController.GetCurrentNodeIfChannelList();
        }

        public override void UpdateNodeIfChannelList(ChList.Node node)
        {
            _ChannelListModelController.UpdateNodeIfChannelList(node);
        }

        override public EResult DoSelfOK(bool isHardwareKey)
        {
            // A hardware OK opens the current channel; if that succeeds the panel stays open
            // (NoClose), otherwise it closes normally.
            if( isHardwareKey )
            {
                if( OwnerAppWindow.OpenCurrentChannelAndClearDialogHistory() ) return EResult.NoClose;
                return EResult.Normal;
            }

            // A non-hardware OK moves up one folder; the panel stays open only if DoBack
            // succeeded.
            if( !OwnerAppWindow.ChannelListState.DoBack() ) return EResult.Normal;
            return EResult.NoClose;
        }

        void UpdateListCaption()
        {
        }
        
        public override void BeforeDestroy()
        {
            // Removed before the controller is destroyed, so the window stops calling
            // OnVideoPanelChanged on this panel.
            OwnerAppWindow.ChangedVideoMode -= OnVideoPanelChanged;
            _ChannelListModelController.BeforeDestroy();
            base.BeforeDestroy();
        }
    }
}
