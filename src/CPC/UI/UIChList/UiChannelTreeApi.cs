/*
 * Holds the tree shown by the channel list and filters it by a mask. A non-empty mask swaps in a
 * filtered copy while keeping the original, and an empty mask swaps the original back. Applying
 * another tree drops any mask first and restores the new tree's saved state. Except on the
 * HtcPocket platform, it then selects the tree's first top-level node in the UI state. Most view
 * operations are empty and SaveState returns null.
 */
using ChList;
using System.Collections.Generic;

namespace CPC.UI.UIChList
{
  public class UiChannelTreeApi : IUIChannelTree
	{
    ChannelTree m_SourceTree;
    int m_BeginUpdateCounter;
    string m_Mask;
    ChannelTree m_OrigenalSourceTree;
    object m_StateBeforeMask;


    public UiChannelTreeApi()
    {
    }

    

    /// <summary>
    /// Returns at once for the tree already applied. With a mask active, the original tree gets its
    /// pre-mask state back and the filtered copy is dropped; otherwise the outgoing tree stores its
    /// own state.
    /// </summary>
    public void ApplyNewChannelTree(ChannelTree tree)
    {
      if (m_SourceTree == tree) 
         return;

      if (m_OrigenalSourceTree != null)
      {
         m_OrigenalSourceTree.m_SavedState = m_StateBeforeMask;
         m_OrigenalSourceTree = null;
         m_StateBeforeMask = null;
         m_Mask = "";
      }
      else if (m_SourceTree != null)
         m_SourceTree.m_SavedState = SaveState();

      m_SourceTree = tree;
      m_SourceTree.OnSelectOfList();
      TotalRecreate();

      if (tree.RootNode.Nodes.Count > 0)
      {
         if (UIC.AppWindows.AppWindowsManager.MainWindow != null)
         {
            switch (CPC.Customization.GlobalCPC.CpcPlatform)
            {
               case Platforms.EPlatformFlags.HtcPocket:
                  break;
               default:
                  UIC.AppWindows.AppWindowsManager.MainWindow.UIChListState.Set2(tree.RootNode.Nodes[0], false);
                  break;
            }
         }
      }

      if (m_SourceTree != null && m_SourceTree.m_SavedState != null)
      {
         RestoreState(m_SourceTree.m_SavedState);
         m_SourceTree.m_SavedState = null;
      }
    }

    #region IChannelTreeInternal

    public void SelectCurrentChannel()
    {

    }

    public void BeginUpdate()
    {
      m_BeginUpdateCounter++;
    }

    /// <summary>
    /// Nested BeginUpdate calls are counted. Only the call that brings the counter back to zero
    /// recreates, and extra calls at zero are ignored.
    /// </summary>
    public void EndUpdate()
    {
      if (m_BeginUpdateCounter > 0)
      {
        m_BeginUpdateCounter--;

        if (m_BeginUpdateCounter == 0)
          TotalRecreate();

      }
    }

    public object SaveState()
    {
      return null;
    }

    public void RestoreState(object state)
    {
    }

    public void TotalRecreate()
    {
    }

    public void RefreshDataInNodes(Node node)
    {
      UIC.AppWindows.AppWindowsManager.PlaybackWindow.LeftSideManager.UpdateNodeIfChannelList(node);
    }

    public void Expand(Node node)
    {
    }

	public ChannelTree GetSourceTree() 
	{
		return m_SourceTree;
	}

	public void SelectNode(Node node) {

	}

    public Node GetSelectedNode()
    {
      return null;
    }

    public void SelectNodes(List<Node> selected_list)
    {
    }

    /// <summary>
    /// Uses the given node, else the UI state's current node, which may trigger its lazy
    /// initialization. The list is empty when both are null.
    /// </summary>
    public List<Node> GetSelectedNodes(Node currentNode)
    {
      List<Node> l = new List<Node>();
      if (currentNode != null)
         l.Add(currentNode);
      else
      {
         Node cu = UIC.AppWindows.AppWindowsManager.PlaybackWindow.UIChListState.CurrentNode;
         if (cu != null)
            l.Add(cu);
      }
      return l;
    }

    public void UpdateStyle()
    {
    }

    public void OnChangeCaption(string caption, ChannelTree tree)
    {
    }

    /// <summary>
    /// The filtered tree shares the original's Parameters. In digit mode the mask is parsed as a
    /// number and passed with a null text; otherwise the text filters with number 0. An unchanged
    /// mask skips refiltering, so typing the same text twice copies once.
    /// </summary>
    public void UpdateMask(string s, bool onlyNum, ref Node strictNode)
    {
      if (string.IsNullOrEmpty(s))
      {
        if (m_OrigenalSourceTree != null)
        {
          m_Mask = "";

          m_SourceTree = m_OrigenalSourceTree;
          m_OrigenalSourceTree = null;
          this.TotalRecreate();

          if (m_StateBeforeMask != null)
          {
            this.RestoreState(m_StateBeforeMask);
            m_StateBeforeMask = null;
          }
        }
      }
      else
      {
        if (m_OrigenalSourceTree == null)
        {
          m_StateBeforeMask = this.SaveState();

          m_OrigenalSourceTree = m_SourceTree;
          m_SourceTree = new ChannelTree();
          m_SourceTree.Parameters = m_OrigenalSourceTree.Parameters;
        }

        if (m_Mask != s)
        {
          this.m_Mask = s;

          m_SourceTree.CopyFrom(m_OrigenalSourceTree, onlyNum ? Tools.MyStrings.SafeToInt(m_Mask) : 0, onlyNum ? null : m_Mask, ref strictNode);
          this.TotalRecreate();

          SelectCurrentChannel();
        }
      }
    }


    #endregion
  }
}
