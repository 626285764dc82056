/*
 * Header button for the channel list's edit mode. Outside edit mode a click turns editing on;
 * inside it, a click inverts the selection. The image and tooltip follow EditModeManager.Changed,
 * and both are read from EditModeManager.Enabled. Visibility is limited to the main window with a
 * channel list on the left. It is re-evaluated when the list selection moves between root and
 * non-root, using the managers' current side modes. OnDestroy removes both subscriptions made in
 * the constructor.
 */
using UIC.RightSide;
using UIC.AppWindows;
using UIC.ChannelList;
using DAL;
using UIC.LeftSide;
using CPC.Loc;


namespace UIC.UIElementModels.TopButtons
{
    public class TopButtonEditMode : TopButtonBase
    {
        /// <summary>
        /// Null until the first selection event, so that event always triggers a visibility update;
        /// after that, only root/non-root transitions do.
        /// </summary>
        private bool? _bLastChannelListRoot;

        public TopButtonEditMode(IGroup group, TopButtonsParams prms)
            : base(group, prms)
        {
            _ButtonBaseParams.OwnerAppWindow.EditModeManager.Changed += OnChange;
            _ButtonBaseParams.OwnerAppWindow.ChannelListState.SelectedChanged += ChannelListState_SelectedChanged;
        }

        void ChannelListState_SelectedChanged(bool IsSameFolder)
        {
            bool newRoot = _ButtonBaseParams.OwnerAppWindow.ChannelListState.IsRoot;
            if (_bLastChannelListRoot == newRoot)
                return; // no changed
            _bLastChannelListRoot = newRoot;
            // The side modes come from the managers, because the selection event carries only a
            // same-folder flag.
            OnUpdateVisible(_ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode, _ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode);
        }

        public override void OnDestroy()
        {
            _ButtonBaseParams.OwnerAppWindow.ChannelListState.SelectedChanged -= ChannelListState_SelectedChanged;
            _ButtonBaseParams.OwnerAppWindow.EditModeManager.Changed -= OnChange;
        }

        private void OnChange(object sender, bool v)
        {
            // Both tooltip and image are refreshed, since both depend on EditModeManager.Enabled.
            _TopButtonView.ITopButtonView_ToolTipTextAsync();
            _TopButtonView.ITopButtonView_UpdateImage(false);
        }

        public override string GetImageName()
        {
            if (!_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled)
                return "view_check_unchecked_enabled";
            else
                return "view_check_checked_enabled";
        }

        public override string GetToolTipText()
        {
            return g.GetString(_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled ? "Invert" : "Edit list");
        }

        public override void OnClick()
        {
            // Once editing is enabled, further clicks invert the selection rather than leaving
            // edit mode.
            if (_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled)
                _ButtonBaseParams.OwnerAppWindow.EditModeManager.InvertSelection();
            else
                _ButtonBaseParams.OwnerAppWindow.EditModeManager.Enable(true, null);
        }


        public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode m, ERightSideMode vm)
        {


            if (_ButtonBaseParams.OwnerAppWindow.WindowClassID != AppWindow.EWindowClass.Main)
            {
                _bEnabled = false;
            }
            else
            {

                // Visible over a channel list; it enters edit mode and acts as the invert
                // control once editing started.
                _bEnabled = UIC.LeftSide.LeftSideMode.IsChannelList(m);
            }
            // Applies the result for both branches, including the disabled one for non-main
            // windows.
            ApplyVisible();
        }


    }
}
