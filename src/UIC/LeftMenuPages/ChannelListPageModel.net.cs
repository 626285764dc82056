/*
 * Shows the channel list as a left-menu page by building a ChannelListModelController in the
 * constructor and forwarding commands, node queries and the view object to it. The menu caption
 * comes from the channel list state's folder caption, based on the default video panel caption
 * cached in _RootCaption. The caption is pushed to the window when the controller reports a folder
 * change, and when a video mode change alters the cached caption. AfterCreateLeftPanel subscribes
 * to the window's ChangedVideoMode and BeforeDestroy unsubscribes, so the two must run as a pair.
 */
namespace UIC.LeftMenuPages
{
    using CPC;
    using CPC.UI.UIChList;
    using UIC.AppWindows;
    using UIC.UIElementModels;

    public class ChannelListPageModel : LeftMenuPageModelContext
    {
        protected ChListModel.ChannelListModelController _ChannelListModelController;
        /// <summary>
        /// Cached so OnVideoPanelChanged can tell whether the default caption really changed.
        /// </summary>
        private string _RootCaption;

        public ChannelListPageModel(CreateParams p, bool bBeforeSearch, ChListModel.IChNodesSource source = null) :
            base(new ContextParams(p.State, p.Creator, p.OwnerAppWindow))
        {
            UILog.Log("ChListPanel. Init bf=" + bBeforeSearch.ToString());
            _RootCaption = OwnerAppWindow.IUIMainApi_GetDefaultVideoPanelCaption();
            _ChannelListModelController = new ChListModel.ChannelListModelController(OwnerAppWindow, source);
            _ChannelListModelController.CreateView(p.Creator);
            // Changing folder changes the caption text, so the window caption is rebuilt through
            // GetCaption.
            _ChannelListModelController.OnChangeFolder += () =>
               {
                   OwnerAppWindow.IUIMainApi_SetMenuCaption(this.GetCaption());
               };
        }

        public override void AfterCreateLeftPanel()
        {
            // Focus after creation is requested only when the shared helper decides so for the
            // current left panel mode.
            this._ChannelListModelController.AfterCreate(LeftMenuPageModelContext.IsNeedFocusAfterCreate(this.OwnerAppWindow, this.OwnerAppWindow.LeftMenuPanelManager.LeftPanelMode));
            OwnerAppWindow.ChangedVideoMode += this.OnVideoPanelChanged;
        }


        public void OnVideoPanelChanged()
        {
            string s = OwnerAppWindow.IUIMainApi_GetDefaultVideoPanelCaption();
            // A video mode change that keeps the same default caption leaves the menu caption
            // untouched.
            if (s != _RootCaption)
            {
                _RootCaption = s;
                OwnerAppWindow.IUIMainApi_SetMenuCaption(this.GetCaption());
            }
        }


        public override string GetCaption()
        {
            return OwnerAppWindow.UIChListState.GetFolderCaption(_RootCaption);
        }

        public override object GetViewObjectForListMode()
        {
            return this._ChannelListModelController.RootObject;
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            return this._ChannelListModelController.SendSimpleCommand(cmd);
        }

        public override bool OnMenuButton()
        {
            // Reports handled even when customization hides the channel list options and no menu
            // opens.
            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideChannelListsOption))
                OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.Menu, EVideoPanelMode.NoChange, new MenuPanelInitParams(EMenuMode.ChannelListContext));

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

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            // A hardware OK opens the current channel and keeps the page when that succeeds. Any
            // other OK steps back in the channel list state, keeping the page open only when
            // DoBack returns true.
            if (isHardwareKey)
            {
                if (OwnerAppWindow.OpenCurrentChannelAndClearDialogHistory())
                    return EResult.NoClose;
                return EResult.Normal;
            }

            if (!OwnerAppWindow.UIChListState.DoBack())
                return EResult.Normal;
            return EResult.NoClose;
        }

        private void UpdateListCaption()
        {
        }

        public override void BeforeDestroy()
        {
            // Removes the handler added in AfterCreateLeftPanel; without this the window would
            // keep calling into this page after it is destroyed.
            this.OwnerAppWindow.ChangedVideoMode -= this.OnVideoPanelChanged;
            _ChannelListModelController.BeforeDestroy();
            base.BeforeDestroy();
        }
    }
}
