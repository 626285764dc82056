/*
 * Adapts the shared channel list to this UI. The tree it treats as current is whatever the lazily
 * created UiChannelTreeApi holds. Loading a file also selects a list by that file name, or the
 * first list. Selecting by caption hands the found tree to that API, and display hooks are left
 * empty because nothing is drawn here.
 */
using System;
using static CPC.PlatformDepended;
using ProvidersEngine;
using NoPCL;
using BaseTypes;
using ChList;
using CPC.UI;
using Tools;
using CPC.Engines.Storage;

namespace UIC.ChannelList.CpcOwner
{
	public class UiChannelList : ChList.ChannelList
	{
		/// <summary>
		/// The as-cast yields null when the shared list instance is not a UiChannelList.
		/// </summary>
		public new static UiChannelList _AL2 { get { return ChList.ChannelList._m as UiChannelList; } }
		public UiChannelList(PclFolder path)
			: base(path)
		{

		}
		public UiChannelTreeApi GetUITreeControl()
		{
			if (m_UiChannelTree == null) m_UiChannelTree = new UiChannelTreeApi();
			return m_UiChannelTree as UiChannelTreeApi;
		}

		public override void RefreshChannelLists(ChList.ImportChannelsParams p)
		{
			// нет вывода на экран
		}

		public override bool Load(string fname, bool bRemoveEmptyChannelTreesAfterLoad, IInitProgress ip)
		{
			bool ok = base.Load(fname, bRemoveEmptyChannelTreesAfterLoad, ip);
			// Selection runs whether or not the base load reported success, and the load result is
			// returned unchanged.
			SelectByFileNameOrFirst(fname);
			return ok;
		}

		protected override void AfterImportChannels()
		{
			RemoteControlPosition.ResetAfterUpdateOfChannelList();
		}
		public override ChannelTree GetCurrentTree()
		{
			// Null while no tree API exists. Otherwise it is the tree the API currently shows,
			// which is the filtered copy while a search mask is active.
			return m_UiChannelTree == null ? null : m_UiChannelTree.GetSourceTree();
		}
		public override void UpdateUiBeforeDelete(ChannelTree tree)
		{
		}

		public override bool IsNeedRegroupChannelTreeAfterImport()
		{
			return true;
		}
		public override bool SelectList(String name, bool bycaption)
		{
			int i = m_Trees.FindByCaption(name, bycaption);
			if (i > -1)
			{
				// Before showing this tree, the tree API stores the view state of the outgoing
				// tree on that tree.
				GetUITreeControl().ApplyNewChannelTree(m_Trees.m_TreeList[i]);
			};
			return i > -1;
		}
		public override void OnLogoUpdate(ChannelID id, object tag, string fnameOfNull)
		{
		}

	}
}
