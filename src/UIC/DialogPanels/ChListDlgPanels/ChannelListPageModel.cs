/*
 * Hosts the channel list as a dialog panel. The constructor builds a ChannelListModelController
 * with its view and listens for folder changes so it can refresh the List menu-button caption.
 * After the left panel exists, the panel also listens for video mode changes, because the caption
 * is the channel list state's folder caption built on the default video panel caption. Commands,
 * current-node queries and node updates are handed straight to the controller. BeforeDestroy drops
 * the video mode handler, then tears down the controller and then the base panel.
 */
using static CPC.Loc;
using CPC.Engines;
using CPC.Customization;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.CheckBox;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.ChannelList;
using UIC.Layouts;
using IChNodesSource = UIC.LeftSide.ChListModel.IChNodesSource;

namespace UIC.DialogPanels.ChListDlgPanels
{
    public class ChannelListPageModel : BaseDlgPanel
    {
        /// <summary>
        /// Owns the list view and folder navigation; the list operations below delegate to it.
        /// </summary>
        protected ChannelListModelController _ChannelListModelController;

        /// <summary>
        /// Last default video panel caption seen, used as the root of GetCaption and compared in
        /// OnVideoPanelChanged to skip needless caption updates.
        /// </summary>
        string _RootCaption ;
        
        /// <summary>
        /// bBeforeSearch is only logged. _RootCaption is read before the controller exists, so
        /// GetCaption has a root once the folder-change handler can fire.
        /// </summary>
        public ChannelListPageModel(DlgPanelsFactory.CreateParams p, bool bBeforeSearch, IChNodesSource source = null):
            base(new BaseDlgPanel.ContextParams(p.State, p.Creator, p.OwnerAppWindow))
        {
            CPC.UILog.Log("ChListPanel. Init bf=" + bBeforeSearch);

            _RootCaption = OwnerAppWindow.IUIMainApi_GetDefaultVideoPanelCaption();

            _ChannelListModelController = new ChannelListModelController(OwnerAppWindow, source);
            _ChannelListModelController.CreateView(p.Creator);
            // Attached after CreateView, so only folder changes from this point on update the
            // menu-button caption.
            _ChannelListModelController.OnChangeFolder += () =>
            {
    //update caption of List menu-button
                OwnerAppWindow.IUIMainApi_SetMenuCaption(GetCaption(), ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList);
            };
        }

        public override void AfterCreateLeftPanel()
        {
            _ChannelListModelController.AfterCreate(BaseDlgPanel.IsNeedFocusAfterCreate(OwnerAppWindow), true);

            // Removal in BeforeDestroy uses a new delegate over the same method and target, which
            // C# delegate equality matches, so this subscription is undone there.
            OwnerAppWindow.ChangedVideoMode += new NoPCL.SimpleEventHandler(OnVideoPanelChanged);
        }

        public void OnVideoPanelChanged()
        {
            string rs = OwnerAppWindow.IUIMainApi_GetDefaultVideoPanelCaption();
            // The menu caption is rewritten only when the text really changed; the same caption
            // again does nothing.
            if (rs != _RootCaption)
            {
                _RootCaption = rs;
    //update caption of List menu-button
                OwnerAppWindow.IUIMainApi_SetMenuCaption(GetCaption(), ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList);
            }
        }
        public override string GetCaption()
        {
            return OwnerAppWindow.ChannelListState.GetFolderCaption(_RootCaption);
        }
        public override object GetViewObjectForListMode()
        {
            return _ChannelListModelController.RootMauiView;
        }

        /// <summary>
        /// args is ignored; only cmd reaches the controller, whose result is returned.
        /// </summary>
        public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
        {
            return _ChannelListModelController.SendSimpleCommand(cmd);
        }

        /// <summary>
        /// Always returns true; when the channel lists option is hidden, result is left as the
        /// caller passed it.
        /// </summary>
        public override bool OnMenuButton(MenuEventParams menuEventParams, ref MenuListResult result)
        {
            if (!Manager.Current.IsHide(BaseCustom.EHideFlags.HideChannelListsOption))
            {
                result = new MenuListResult(EMenuMode.ChannelListContext);
            }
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
  
        /// <summary>
        /// A hardware key tries to open the current channel and clear dialog history; otherwise the
        /// list state steps back. In both branches true maps to NoClose and false to Normal.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            if (isHardwareKey)
            {
                if (OwnerAppWindow.OpenCurrentChannelAndClearDialogHistory())
                {
                    return EResult.NoClose;
                }
                else
                {
                    return EResult.Normal;
                }
            }
            else
                return (OwnerAppWindow.ChannelListState.DoBack() ? EResult.NoClose : EResult.Normal);
        }
        void UpdateListCaption()
        {
        }

        public override void BeforeDestroy()
        {
            // Unhooked first, so a video mode change during teardown no longer reaches this panel
            // or its controller.
            OwnerAppWindow.ChangedVideoMode -= new NoPCL.SimpleEventHandler(OnVideoPanelChanged);

            _ChannelListModelController.BeforeDestroy();
            base.BeforeDestroy();
        }
        
    }
}
