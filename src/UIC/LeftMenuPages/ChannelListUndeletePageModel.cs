/*
 * Lists deleted channels and restores one on click. Source supplies the list, with no current node
 * or tree. A click asks for confirmation. On confirm, the node's channel is undeleted in the
 * current tree and the tree is saved. The list is then refreshed, and the page steps back when the
 * refresh returns false.
 */
using ChList;
using ChList.Tree;
using CPC.Customization;
using CPC.PlatformDepended;
using CPC.Settings;
using System.Collections.Generic;
using UIC;
using UIC.AppWindows;
using UIC.LeftMenuPages.ChListModel;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using CPC.Loc;

namespace UIC.LeftMenuPages
{
	internal class ChannelListUndeletePageModel : ChannelListPageModel
	{
		public ChannelListUndeletePageModel(LeftMenuPageModelContext.CreateParams p, bool bBeforeSearch) : base(p, bBeforeSearch, new ChannelListUndeletePageModel.Source())
		{
			// Node clicks reach OnClick through the controller's CustomClick event.
			this._ChannelListModelController.CustomClick += this.OnClick;
		}

		public override string GetCaption()
		{
			return g.GetString("Undelete");
		}

		public void OnClick(ChList.Node node)
		{			
			string text = string.Format("{0}\n({1})", g.GetString("Do you wish to undelete"), node.Text);
			NoPCL.SimpleEventHandler r = delegate()
			{
				this.UndeleteNode(node);
				return;
			};
			MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"), text, r, OwnerAppWindow);
		}

		private void UndeleteNode(ChList.Node node)
		{
            // The channel goes back into whichever tree is current; with no current tree nothing
            // is undeleted or saved.
            ChannelTree currentTree = ChannelList._m.GetCurrentTree();
			if (currentTree == null)
			{
				return;
			}
			List<BaseTypes.Channel> list = new List<BaseTypes.Channel>();
			list.Add(node.Channel);
			currentTree.UndeleteChannels(list);
			currentTree.Save(null);
			if (!this._ChannelListModelController.RefreshList(false))
			{
				this.OwnerAppWindow.IUIMainApi_Back(EBackType.Normal);
			}
		}

		private class Source : IChNodesSource
		{
			public List<ChList.Node> GetCurrentItems(out ChList.Node current, out ChannelTree curentTree)
			{
				current = null;
				curentTree = null;
				return InfoFunctions.GetListForUndelete();
			}
		}
	}
}
