/*
 * Shows deleted channels as a channel list page and lets the user restore one by clicking it. The
 * nested Source supplies the items. The click handler asks for confirmation, restores the channel
 * into the current tree, saves that tree and refreshes the page, navigating back when the refresh
 * returns false.
 */
using System.Collections.Generic;
using System.Text;
using UIC.PopupDialogs;
using ChList;
using static CPC.Loc;
using ChList.Tree;
using UIC.ChannelList;
using System.Windows.Forms;
using NoPCL;
using IChNodesSource = UIC.LeftSide.ChListModel.IChNodesSource;

namespace UIC.DialogPanels.ChListDlgPanels
{
    class ChannelListUndeleteDlgPanel : ChannelListPageModel
    {
        public ChannelListUndeleteDlgPanel(
            DlgPanelsFactory.CreateParams p,
            bool bBeforeSearch)
            : base(p, bBeforeSearch, new Source())
        {
            // Routes item clicks on this page to OnClick.
            _ChannelListModelController.CustomClick += OnClick;
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Undelete");
        }

        public void OnClick(
            Node node,
            bool byTouch,
            ref bool needSelectItem)
        {
            // The prompt puts the node's text on its own line in parentheses.
            string text = string.Format("{0}\n({1})",
                Loc.g.GetString("Do you wish to undelete"),
                node.Text);

            PopupDialogs.MessageBox.ShowMessageBox(
                Loc.g.GetString("Caption_Confirmation"),
                text,
                 () =>
                {
                    UndeleteNode(node);
                },
             OwnerAppWindow);
        }

        void UndeleteNode(Node node)
        {
            // The channel goes into whichever tree is current when the user confirms; with no
            // current tree, nothing happens.
            ChannelTree chNode = ChList.ChannelList._m.GetCurrentTree();
            if (chNode == null)
                return;

            List<BaseTypes.Channel> l = new List<BaseTypes.Channel>();
            l.Add(node.Channel);

            chNode.UndeleteChannels(l);
            chNode.Save(null);

            // RefreshList returning false makes the panel navigate back.
            if (!_ChannelListModelController.RefreshList(false))
            {
                OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.Normal, AppWindows.ELeftSideDialogButton.Unknow, false);
            }
        }

        /// <summary>
        /// Supplies the undelete list and reports no current node and no current tree.
        /// </summary>
        class Source : IChNodesSource
        {
            public List<Node> GetCurrentItems(out Node current, out ChannelTree currentTree)
            {
                current = null;
                currentTree = null;
                return InfoFunctions.GetListForUndelete();
            }
        }
    }
}
