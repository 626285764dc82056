/*
 * Adapts the channel list to this UI: the current tree is whatever tree the single
 * UiChannelTreeApi control holds, and selecting a list applies the found tree to that control.
 * Loading selects the loaded file or the first list, and importing channels resets the stored
 * remote-control position.
 */
using ChList;
using CPC.Engines;
using CPC.Engines.Storage;
using NoPCL;
using Peer;
using Providers;
using UIC.AppWindows;
using UIC.UIChList;
using Logs = CPC.Engines.Logs2;

namespace CPC.UI.UIChList
{
	public class UiChannelList : ChannelList
  {
		/// <summary>
		/// Null when the global list is not a UiChannelList.
		/// </summary>
		new public static UiChannelList _AL2
		{
			get { return ChannelList._m as UiChannelList; }
		}

      public UiChannelList(PclFolder path)
         : base(path)
      {
      }

      /// <summary>
      /// Creates the control on first call and reuses it afterwards; GetCurrentTree returns null
      /// until it exists.
      /// </summary>
      public UiChannelTreeApi GetUITreeControl()
      {
         if (m_UiChannelTree == null)
            m_UiChannelTree = new UiChannelTreeApi();

         return (UiChannelTreeApi)m_UiChannelTree;
      }

      public override void RefreshChannelLists(ImportChannelsParams p)
      {
      }

      public override bool Load(string fname, bool bRemoveEmptyChannelTreesAfterLoad, ProvidersEngine.IInitProgress ip)
      {
         bool b = base.Load(fname, bRemoveEmptyChannelTreesAfterLoad, ip);
         this.SelectByFileNameOrFirst(fname);
         return b;
      }

      protected override void AfterImportChannels()
      {
         CPC.Engines.Storage.RemoteControlPosition.ResetAfterUpdateOfChannelList();
      }
    
      public override ChannelTree GetCurrentTree()
      {
         if (m_UiChannelTree != null)
            return m_UiChannelTree.GetSourceTree();

         return null;
      }

      public override void UpdateUiBeforeDelete(ChannelTree tree)
      {
      }

      public override bool IsNeedRegoupChannelTreeAfterImport()
      {
         return true;
      }

      /// <summary>
      /// Matches by caption or by file name depending on bycaption. Returns false and leaves the
      /// control unchanged when nothing matches.
      /// </summary>
      public override bool SelectList(string name, bool bycaption)
      {
         int id = m_Trees.FindByCaption(name, bycaption);
         if (id > -1)
            this.GetUITreeControl().ApplyNewChannelTree(m_Trees.m_TreeList[id]);
         return id > -1;
      }

      public override void OnLogoUpdate(BaseTypes.ChannelID id, object tag, string fnameOfNull)
      {
         return;
      }
   }
}
