/*
 * An on-screen channel picker driven by remote-control keys, which moves between four views: all
 * channel trees, the top-level nodes of one tree, the contents of one folder, and the rows
 * matching a typed number. CreateListForCurrentLevel fills m_SourceNodeList for the current
 * m_Level and copies each node into m_CopySourceNodeList. The virtual view then builds its rows on
 * demand through RetrieveVirtualChannelNode, and UpdateNode later refreshes their EPG text.
 * SendRcKey turns keys into level changes, selection moves or a channel switch. IsRequestClose
 * tunes the first row once three seconds pass after the last digit. Row index i in the view,
 * m_SourceNodeList[i] and m_CopySourceNodeList[i] all refer to the same node, and the handlers
 * rely on that.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseTypes;
using ChList;

using CPC.Actions;

using ElmeVex.PEWrapper;
using System.Drawing;
using System.Drawing.Design;
using DaldeRix.Skins;
using DaldeRix.Skins.Channels;
using System.ComponentModel;

namespace ElmeVex
{
  public class OSDNewChannelListForm : BaseOsdForm
  {
    /// <summary>
    /// Created only when m_bForDesign is true, to give fake rows random EPG states.
    /// </summary>
    Random m_RandomForDesign = null;
    
    private DaldeRix.Skins.OSDChannelListView ChannelListView;
    private ImageList ChannelTreeImageList;
    private DaldeRix.Skins.SkinLabel skinLabel1;
    private DaldeRix.Skins.SkinLabel ChannelListNameLabel;
    private DaldeRix.Skins.SkinLabel NumberTextBox;
    private DaldeRix.Skins.SkinLabel skinLabel2;

    public override bool IsDialogWnd()
    {
      return true;
    }

    public override bool IsAutoHideMode()
    {
      return false;
    }


    /// <summary>
    /// The cast throws InvalidCastException if ChannelList._m is not a ChannelListWF.
    /// </summary>
    private TabControl GetTabControl()
    {
        ChannelListWF channelList = (ChannelListWF)(ChList.ChannelList._m);
        return channelList.GetTabControl();
    }

    /// <summary>
    /// ChannelLists shows every tree, Folders the top-level nodes of m_CurrentTree, Mask the
    /// matches for the digits in NumberTextBox, and Channels2 the children of one folder.
    /// </summary>
    enum ELevel
    {
      ChannelLists = 0,
      Folders,
      Mask,
      Channels2
    }

    bool m_bForDesign = false;
    int m_ForDesignIndex = 0;

    /// <summary>
    /// Copied from the OSD manager in the constructor; when true, a digit search spans all lists
    /// through GlobalCopyFrom, otherwise it covers only m_CurrentTree.
    /// </summary>
    bool m_bGlobalNumberMode = true;
    private ELevel m_Level;
    /// <summary>
    /// MaxValue means no digit entry is pending: now minus MaxValue is negative, so the
    /// three-second check in IsRequestClose cannot pass until a digit stores a real time.
    /// </summary>
    private DateTime m_LastNumberEnter = DateTime.MaxValue;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// The real nodes behind the current rows, used for key handling, path display and tuning.
    /// </summary>
    private List<Node> m_SourceNodeList = new List<Node>();
    private List<Node> m_CopySourceNodeList = new List<Node>();//копия для многопоточности
    /// <summary>
    /// Reloaded from the view selection at the start of SendRcKey, so it matches what the user has
    /// highlighted.
    /// </summary>
    private Node m_CurrentNode = null;
    /// <summary>
    /// The tree shown at the Folders and Channels2 levels, and the scope of a non-global number
    /// search.
    /// </summary>
    private ChannelTree m_CurrentTree = null;

    //------------------------------------------------------------------------
    public OSDNewChannelListForm()
    {
      m_bGlobalNumberMode = COSDManager.manager.m_bCreateChannelListInGlobalMode;

      InitializeComponent();
      ChannelListView.ExpandMode = ExpandMode.None;

      m_bForDesign = false;
      // With the flag on, the view would get 10 fake top rows. Indexes 0–4 become folders with 5
      // children each.
      if ( m_bForDesign == true )
      {
        ChannelListView.VirtualSize = 10;
        m_RandomForDesign = new Random();
      }

      m_LastNumberEnter = System.DateTime.MaxValue;
    }
    //------------------------------------------------------------------------
    private void ChannelListView_RetriveVirtualChannelNode( object sender, RetrieveVirtualChannelNodeEventArgs e )
    {
      // The view calls this for each row it needs; e.Index is the row, and e.Parent is null for
      // top-level rows.
      if ( m_bForDesign == true )
      {
        if ( e.Index < 5 && e.Parent == null )
        {
          e.Node = new ChannelNode( "Folder " + e.Index.ToString() );
          e.Node.VirtualSize = 5;
        }
        else
        {
          ChannelInfo ci = new ChannelInfo();

          ci.Caption = "channel " + m_ForDesignIndex.ToString();
          ci.Logo = null;
          ci.Type = ( e.Index % 6 ) + 1;
          ci.Description = "description ...";
          // Random.Next(0, 1) returns 0 every time because its upper bound is exclusive, so each
          // fake row gets a state from 0 to 99.
          ci.EpgState = ( m_RandomForDesign.Next( 0, 1 ) == 0 ? m_RandomForDesign.Next( 0, 100 ) : - 1 );

          e.Node = new ChannelNode( ci );

          m_ForDesignIndex++;
        }
      }
      else
      {
        // May be null; it is only used to apply the tree's channel-number style.
        ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
        // Rows are built from the copy list, so they do not share node objects with
        // m_SourceNodeList.
        Node node = m_CopySourceNodeList[ e.Index ];

        switch ( node.Type )
        {
          case Node.EType.Folder:
            e.Node = new ChannelNode( node.Text );
            // Giving the folder its child count lets the view size it without building its
            // children.
            e.Node.VirtualSize = node.Nodes.Count;
            break;

          case Node.EType.ItemFolder:
            ChannelInfo ci4 = new ChannelInfo();
            ci4.Caption = node.Text;
            ci4.Logo = null;
            // The icon type comes from the caption's file extension through
            // PlaylistTreeView.GetImageByExt.
            ci4.Type = (int)PlaylistTreeView.GetImageByExt( ci4.Caption );
            ci4.EpgState = -1;
            e.Node = new ChannelNode( ci4 );
            break;

          case Node.EType.Channel:

            ChannelInfo ci = new ChannelInfo();
            Channel ch = node.Channel;
            ci.Caption = ch.m_Caption;
            ci.Logo = ChannelLogosManagerBC._m.GetImage( ch );
            ci.Type = (int)ch.GetImageIndex();

            if ( tree != null )
              ChTreeGuiControl.GetDaldeRixChannelNumberStyleForChannel( tree, ci, ch );

            string description = "";
            int state = -1;
            // If the EPG has no current state for the channel, an IPTV channel shows its stream
            // status text instead. Other channels keep whatever description the call returned.
            if ( EPG.EpgInstance.MainStorage.GetCurrentStateOfChannel( ch.m_ID, out description, out state, false, true ) == false )
            {
                if (ch.m_TunerType == ETunerTypes.IPTV)
                {
                    description = Tools.ItvFunctions.GetStatusText(ch);
                }
            }

            ci.Description = description;
            ci.EpgState = state;

            e.Node = new ChannelNode( ci );
            break;
        }

        // The tag holds the copied node; UpdateNode casts it back to find the channel.
        e.Node.Tag = node;
      }
    }
    //------------------------------------------------------------------------
    private void ChannelListView_UpdateNode( object sender, UpdateChannelInfoEventArgs e )
    {
      // Defaults to no redraw; only channel rows can change.
      e.Updated = false;

      Node node = ( Node )( e.Node.Tag );
      if ( node.Type == Node.EType.Channel )
      {
        string description;
        int state;
        if ( EPG.EpgInstance.MainStorage.GetCurrentStateOfChannel( node.Channel.m_ID, out description, out state, false, true ) == false )
        {
          if (node.Channel.m_TunerType == ETunerTypes.IPTV)
          {
            description = Tools.ItvFunctions.GetStatusText(node.Channel);
          }
        }

        // A redraw is requested only on a real change. For example, a state going from 40 to 41
        // triggers one, while identical values and text do not.
        e.Updated = ( e.Node.Info.EpgState != state || e.Node.Info.Description != description );
        e.Node.Info.Description = description;
        e.Node.Info.EpgState = state;
      }      
    }
    //------------------------------------------------------------------------
    private void CreateListForCurrentLevel()
    {
      // The view and both lists are cleared together, so rows never point into a stale list.
      ChannelListView.ClearAndDisposeNodes();
      m_SourceNodeList.Clear();
      m_CopySourceNodeList.Clear();

      // Row 0 is selected when the current node is not found in the new list.
      int selnode = 0;

      switch ( m_Level )
      {
        case ELevel.ChannelLists:
          // список каналов
          foreach ( ChannelTree tree in ChList.ChannelList._m.GetTreesList() )
          {
            NodesCollection nc = new NodesCollection();

            // Each tree is wrapped in a node whose Source is the tree itself; the OK key later
            // casts Source back to ChannelTree to open it.
            Node node = new Node( tree.GetTreeCaption(), nc, tree );
            m_SourceNodeList.Add( node );

            if ( tree == m_CurrentTree )
            {
              selnode = m_SourceNodeList.Count - 1;
            }
          }

          break;

        case ELevel.Folders:
          // содержимое списка
          if ( m_CurrentTree != null )
          {
            // For a top-level node this picks the node itself. For a nested node it picks the
            // owner of its parent collection, so returning from a folder highlights that folder.
            Node node_from = ( m_CurrentNode == null ? null : ( m_CurrentNode.Parent == null ? m_CurrentNode : m_CurrentNode.ParentNodes.Parent ) );

            foreach ( Node node in m_CurrentTree.Nodes )
            {
              m_SourceNodeList.Add( node );

              if ( node == node_from )
              {
                selnode = m_SourceNodeList.Count - 1;
              }
            }
          }
          break;

        case ELevel.Mask:
          // SafeToInt turns the typed digits into the search number; for example, "12" becomes 12.
          int mask = Tools.MyStrings.SafeToInt( NumberTextBox.Text );
          ChannelTree temp = new ChannelTree();
          if ( m_bGlobalNumberMode == true )
          {
            ChList.ChannelList._m.GlobalCopyFrom( temp, mask );
          }
          else
          {
            if ( m_CurrentTree != null )
            {
              Node n = null;
              temp.CopyFrom( m_CurrentTree, mask, null, ref n );
            }
          }

          // Search results are copies. Folder headers are flattened into their children, and
          // SourceNode maps each one back to the original node, so the list holds real nodes that
          // can be compared with m_CurrentNode.
          foreach ( Node node in temp )
          {
            if ( node.Type == Node.EType.Folder )
            {
              // папка в заголовке
              foreach ( Node nn in node.Nodes )
              {
                Node source = nn.SourceNode;

                m_SourceNodeList.Add( source );

                if ( source == m_CurrentNode )
                {
                  selnode = m_SourceNodeList.Count - 1;
                }
              }
            }
            else
            {
              Node source = node.SourceNode;

              m_SourceNodeList.Add( source );

              if ( source == m_CurrentNode )
              {
                selnode = m_SourceNodeList.Count - 1;
              }
            }
          }

          break;

        case ELevel.Channels2:
          // найденные каналы
          if ( m_CurrentTree != null )
          {
            // The whole tree is the default. A folder shows its own contents, a nested channel
            // shows its parent's children, and a top-level channel keeps the whole tree.
            Node from = m_CurrentTree;

            if ( m_CurrentNode != null )
            {
              if ( m_CurrentNode.Type == Node.EType.Folder )
              {
                from = m_CurrentNode;
              }
              else
              {
                if ( m_CurrentNode.Parent != null )
                {
                  from = m_CurrentNode.Parent;
                }
              }
            }

            if ( from != null )
            {
              foreach ( Node node in from.Nodes )
              {
                m_SourceNodeList.Add( node );

                if ( node == m_CurrentNode )
                {
                  selnode = m_SourceNodeList.Count - 1;
                }
              }
            }
          }

          break;
      }

      // Copies are made only after the list is complete, and before the view size is set, because
      // rows are read from the copy list by index.
      foreach ( Node node in m_SourceNodeList )
      {
        m_CopySourceNodeList.Add( new Node( node ) );
      }

      ChannelListView.VirtualSize = m_SourceNodeList.Count;

      // On an empty list selnode 0 is not below the count, so nothing is selected.
      if ( selnode < m_SourceNodeList.Count )
        ChannelListView.SelectedNode = ChannelListView.Nodes[ selnode ];
    }



    private void OSDNewChannelListForm_Load(object sender, EventArgs e)
    {
      NumberTextBox.Text = "";
      ChannelListNameLabel.Text = "";

      // Starts from the node selected in the main channel tree, or null when there is no main
      // tree.
      m_CurrentNode = ( ChList.ChannelList._m.m_UiChannelTree == null ? null : ChList.ChannelList._m.m_UiChannelTree.GetSelectedNode() );
      m_Level = ELevel.ChannelLists;

      if ( m_CurrentNode == null )
      {
        m_Level = ELevel.ChannelLists;
      }
      else
      {
        // A nested node opens its folder at Channels2; a top-level node opens the tree at Folders.
        m_CurrentTree = ChList.ChannelList._m.m_UiChannelTree.GetSourceTree();

        if ( m_CurrentNode.Parent != null )
        {
          m_Level = ELevel.Channels2;
        }
        else
        {
          m_Level = ELevel.Folders;
        }
      }

      CreateListForCurrentLevel();
    }
    //------------------------------------------------------------------------
    private int GetCountOfChannels( out Node firstChannel )
    {
      // Counts every row at the current level, folders included, and returns the first one.
      firstChannel = null;

      if ( m_SourceNodeList.Count > 0 )
        firstChannel = m_SourceNodeList[ 0 ];

      return m_SourceNodeList.Count;
	}
    //-----------------------------------------------------------------
    private void ChangeList( int Step )
    {
      // Used by the old-style control to step through the trees; it returns early when
      // m_CurrentTree is not in the list, for example when it is null.
      int CurrentCHListID = ChList.ChannelList._m.GetTreesList().IndexOf( m_CurrentTree );

      if ( CurrentCHListID < 0 ) return;

      m_Level = ELevel.Folders;

      // Wraps in both directions. With 3 trees, index 0 and Step -1, (0 - 1 + 3) % 3 = 2 selects
      // the last tree.
      CurrentCHListID = ( CurrentCHListID + Step + ChList.ChannelList._m.GetTreesList().Count ) % ChList.ChannelList._m.GetTreesList().Count;

      m_CurrentTree = ChList.ChannelList._m.GetTreesList()[CurrentCHListID];
      m_CurrentNode = null;

      // The playing channel is selected in the new tree if it is there; otherwise the tree's first
      // node is selected.
      Channel ch = BaseEngine.CurrentGraph.GetCurrentChannel();
      if ( ch != null )
      {
        m_CurrentNode = m_CurrentTree.FindChannel( ch );
      }

      if ( m_CurrentNode == null )
      {
        if ( m_CurrentTree.Nodes.Count > 0 )
        {
          m_CurrentNode = m_CurrentTree.Nodes[ 0 ];
        }
      }

      CreateListForCurrentLevel();
    }
    //-----------------------------------------------------------------
    private void SetChannelHelper( Node node )
    {
      // меняем базу если она другая
      if ( node.ParentChannelTree.m_Parameters != null )
      {
        // The list is switched only when the node's tree has parameters, using the tree's file
        // name.
        ChList.ChannelList._m.SelectList( node.ParentChannelTree.m_Parameters.m_FileName, false );
      }

      // The channel is set only after the list switch, so it is set within the tree that holds the
      // node.
      CPC.Engines.Main.SetCurrentChannel( new CPC.Engines.SetChannelParams( node, true ) );

      if ( Form.ActiveForm != null )
        Form.ActiveForm.ActiveControl = null;//для скинов
    }
    //-----------------------------------------------------------------
    public override bool SendRcKey( BaseAction.EOsdKeys key )
    {
      // Any key cancels a pending timed switch; only a digit re-arms it further down.
      m_LastNumberEnter = System.DateTime.MaxValue;

      // сейчас меняться может в потоках
      DaldeRix.Skins.Channels.ChannelNode selected_node = ChannelListView.SelectedNode;
      // Reads the real node for the highlighted row through the shared row index.
      m_CurrentNode = ( selected_node == null ? null : m_SourceNodeList[ selected_node.Index ] );

      switch ( key )
      {
        case BaseAction.EOsdKeys.Num0:
        case BaseAction.EOsdKeys.Num1:
        case BaseAction.EOsdKeys.Num2:
        case BaseAction.EOsdKeys.Num3:
        case BaseAction.EOsdKeys.Num4:
        case BaseAction.EOsdKeys.Num5:
        case BaseAction.EOsdKeys.Num6:
        case BaseAction.EOsdKeys.Num7:
        case BaseAction.EOsdKeys.Num8:
        case BaseAction.EOsdKeys.Num9:
          // Each digit narrows the Mask list. If exactly one row remains it is tuned at once;
          // otherwise the time is stored so that IsRequestClose tunes the first row three seconds
          // later.
          NumberTextBox.Text = NumberTextBox.Text + ( (int)key ).ToString();
          m_Level = ELevel.Mask;
          CreateListForCurrentLevel();

          {
            Node channel;
            if ( GetCountOfChannels( out channel ) == 1 )
            {
              if ( channel != null )
              {
                SetChannelHelper( channel );
                return true;
              }
            }
          }

          m_LastNumberEnter = System.DateTime.UtcNow;
          break;

        case BaseAction.EOsdKeys.Escape:
          // Escape first deletes the last digit, so "125" becomes "12". Removing the last digit
          // returns to the Folders level.
          if ( NumberTextBox.Text.Length > 0 )
          {
            NumberTextBox.Text = NumberTextBox.Text.Substring( 0, NumberTextBox.Text.Length - 1 );
            if ( NumberTextBox.Text.Length == 0 )
            {
              m_Level = ELevel.Folders;
            }

            CreateListForCurrentLevel();
          }
          else
          {
            // In the old style, Escape steps to the previous tree instead of going up a level.
            if ( CMyOptions._m.UI.m_bOldStyleOsdChannelListControl == true )
            {
              ChangeList( -1 );
            }
            else
            {
              // In the new style, Escape goes up one level. From Folders it goes to ChannelLists.
              // From Channels2 it goes to ChannelLists for a top-level node and to Folders
              // otherwise. At ChannelLists it opens the main OSD menu instead.
              ELevel newLevel = m_Level;

              if ( m_Level == ELevel.Folders )
              {
                newLevel = ELevel.ChannelLists;
              }
              else if ( m_Level == ELevel.Channels2 )
              {
                if ( m_CurrentNode == null || m_CurrentNode.IsTopLevel == true )
                {
                  newLevel = ELevel.ChannelLists;
                }
                else
                {
                  newLevel = ELevel.Folders;
                }
              }
              else if ( m_Level == ELevel.ChannelLists )
              {
                UIC.Actions.ActionsManager._m.ExecuteByAlias( "ShowOSDMainMenu", "" );
                return true;
              }

              if ( newLevel != m_Level )
              {
                m_Level = newLevel;

                CreateListForCurrentLevel();
              }
            }
          }
          break;

        case BaseAction.EOsdKeys.Right:
        case BaseAction.EOsdKeys.OK:
          // In the old style, Right steps to the next tree; OK always opens or tunes the
          // highlighted row.
          if ( CMyOptions._m.UI.m_bOldStyleOsdChannelListControl == true && key == BaseAction.EOsdKeys.Right )
          {
            ChangeList( 1 );
          }
          else
          {
            // find selected channel
            if ( m_CurrentNode != null )
            {
              if ( m_Level == ELevel.ChannelLists )
              {
                m_Level = ELevel.Folders;

                // At the ChannelLists level each row's Source is its tree, and clearing the node
                // makes the new list select its first row.
                m_CurrentTree = ( ChannelTree )( m_CurrentNode.Source );
                m_CurrentNode = null;

                CreateListForCurrentLevel();
              }
              else
              {
                if ( m_CurrentNode.Type == Node.EType.Folder )
                {
                  m_Level = ELevel.Channels2;
                  CreateListForCurrentLevel();
                }
                else
                {
                  // A non-folder row is tuned and the key is reported as handled.
                  SetChannelHelper( m_CurrentNode );
                  return true;
                }
              }
            }
          }
          break;

        case BaseAction.EOsdKeys.Up:
        case BaseAction.EOsdKeys.Up10:
          if ( ChannelListView.Nodes.Count > 0 )
          {
            // The count * 100 term keeps the dividend non-negative for steps up to 100 times the
            // count. With 20 rows: from row 3, Up10 clamps to 0. From row 0, Up wraps to 19 and
            // Up10 goes to (2000 - 10) % 20 = 10.
            int mov = ( key == BaseAction.EOsdKeys.Up10 ? 10 : 1 );
            int count = ChannelListView.Nodes.Count;

            if ( ChannelListView.SelectedNode == null )
            {
              ChannelListView.SelectedNode = ChannelListView.Nodes[ count - 1 ];
            }
            else
            {
              int current = ChannelListView.SelectedNode.Index;

              if ( current - mov < -1 )
              {
                if ( current > 0 )
                {
                  current = 0;
                }
                else
                {
                  current = ( count * 100 + current - mov ) % count;
                }
              }
              else
              {
                current = ( count * 100 + current - mov ) % count;
              }

              ChannelListView.SelectedNode = ChannelListView.Nodes[ current ];
            }
          }
          break;

        case BaseAction.EOsdKeys.Down:
        case BaseAction.EOsdKeys.Down10:
          if ( ChannelListView.Nodes.Count > 0 )
          {
            int mov = ( key == BaseAction.EOsdKeys.Down10 ? 10 : 1 );

            if ( ChannelListView.SelectedNode == null )
            {
              ChannelListView.SelectedNode = ChannelListView.Nodes[ 0 ];
            }
            else
            {
              int current = ChannelListView.SelectedNode.Index;
              int count = ChannelListView.Nodes.Count;

              // With 20 rows: from 15, Down10 clamps to 19, and from 19 it wraps to 29 % 20 = 9.
              // From 10, Down10 gives 20, which is not above the count, so it wraps to 0.
              if ( current + mov > count )
              {
                if ( current + 1 < count )
                {
                  current = count - 1;
                }
                else
                {
                  current = ( current + mov ) % count;
                }
              }
              else
              {
                current = ( current + mov ) % count;
              }

              ChannelListView.SelectedNode = ChannelListView.Nodes[ current ];
            }
          }
          break;
      }	  

      // Every key that is not consumed above is passed on to the base form, whose result is
      // returned.
      return base.SendRcKey(key);
    }

    private void OSDNewChannelListForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      // The view's nodes are disposed when the form closes.
      ChannelListView.ClearAndDisposeNodes();
    }

    public override bool IsRequestClose(DateTime now, TimeSpan visible_time)
    {
      // Three seconds after the last digit, the first row of the current list is tuned, provided
      // the list has any rows.
      if ( now - m_LastNumberEnter > TimeSpan.FromSeconds( 3 ) )
      {
        Node channel;

        if ( GetCountOfChannels( out channel ) > 0 )
        {
          if ( channel != null )
          {
            SetChannelHelper( channel );
            return true;
          }
        }
      }

      return base.IsRequestClose(now, visible_time);
    }

    private void ChannelListView_SelectedNodeChanged( object sender, EventArgs e )
    {
      ChannelNode node = ChannelListView.SelectedNode;

      if ( node == null )
      {
        ChannelListNameLabel.Text = "";
      }
      else
      {
        if ( m_Level == ELevel.ChannelLists )
        {
          ChannelListNameLabel.Text = "";
        }
        else
        {
          // The path begins with the tree caption and appends each parent while walking upward. A
          // channel in folder "News" of tree "Cable" shows "Cable\News"; a top-level row shows
          // only the caption.
          Node parent = m_SourceNodeList[ node.Index ];
          string path = parent.ParentChannelTree.GetTreeCaption();

          while ( parent.IsTopLevel == false )
          {
            parent = parent.Parent;

            path = path + "\\" + parent.Text;
          }

          ChannelListNameLabel.Text = path;
        }
      }
    }

    #region Component Designer generated code
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Lays out the 400×500 form and wires the view's three row events plus the form's Load and
    /// FormClosed handlers. Load builds the first list.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDNewChannelListForm));
            this.ChannelListView = new DaldeRix.Skins.OSDChannelListView();
            this.ChannelTreeImageList = new System.Windows.Forms.ImageList(this.components);
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.ChannelListNameLabel = new DaldeRix.Skins.SkinLabel();
            this.NumberTextBox = new DaldeRix.Skins.SkinLabel();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // ChannelListView
            // 
            this.ChannelListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ChannelListView.ChannelCompactStyle.Unselected.Caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ChannelListView.ChannelCompactStyle.Unselected.Description.ForeColor = System.Drawing.Color.DimGray;
            this.ChannelListView.ChannelLargeStyle.Unselected.Caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ChannelListView.ChannelLargeStyle.Unselected.Description.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.ChannelListView.ChannelLargeStyle.Unselected.Description.ShadowColor = System.Drawing.Color.DimGray;
            this.ChannelListView.FolderStyle.CollapsedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.CollapsedImage")));
            this.ChannelListView.FolderStyle.ExpendedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.ExpendedImage")));
            this.ChannelListView.FolderStyle.Unselected.BackColor = System.Drawing.Color.LightSkyBlue;
            this.ChannelListView.FolderStyle.Unselected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ChannelListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.ChannelListView.ImageList = this.ChannelTreeImageList;
            this.ChannelListView.Location = new System.Drawing.Point(5, 28);
            this.ChannelListView.Name = "ChannelListView";
            this.ChannelListView.ScrollBarStyleSettings.HScrollBarVisibility = DaldeRix.Skins.ScrollBarVisibility.Hidden;
            this.ChannelListView.Size = new System.Drawing.Size(389, 444);
            this.ChannelListView.TabIndex = 0;
            this.ChannelListView.Text = "ChannelListView";
            this.ChannelListView.SelectedNodeChanged += new System.EventHandler(this.ChannelListView_SelectedNodeChanged);
            this.ChannelListView.RetrieveVirtualChannelNode += new DaldeRix.Skins.RetrieveVirtualChannelNodeEventHandler(this.ChannelListView_RetriveVirtualChannelNode);
            this.ChannelListView.UpdateNode += new DaldeRix.Skins.UpdateChannelInfoEventHandler(this.ChannelListView_UpdateNode);
            // 
            // ChannelTreeImageList
            // 
            this.ChannelTreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ChannelTreeImageList.ImageStream")));
            this.ChannelTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.ChannelTreeImageList.Images.SetKeyName(0, "folder2_pr.png");
            this.ChannelTreeImageList.Images.SetKeyName(1, "v2_green_pr.png");
            this.ChannelTreeImageList.Images.SetKeyName(2, "v2_red_pr.png");
            this.ChannelTreeImageList.Images.SetKeyName(3, "R2_green_pr.png");
            this.ChannelTreeImageList.Images.SetKeyName(4, "R2_red_pr.png");
            this.ChannelTreeImageList.Images.SetKeyName(5, "data2_green_pr.png");
            this.ChannelTreeImageList.Images.SetKeyName(6, "data2_red_pr.png");
            // 
            // skinLabel1
            // 
            this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.skinLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.skinLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel1.ImageOpacity = 0;
            this.skinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.NoStretch;
            this.skinLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel1.Location = new System.Drawing.Point(0, 0);
            this.skinLabel1.Name = "skinLabel1";
            this.skinLabel1.Size = new System.Drawing.Size(400, 23);
            this.skinLabel1.TabIndex = 7;
            this.skinLabel1.Text = " Channel list";
            this.skinLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ChannelListNameLabel
            // 
            this.ChannelListNameLabel.BackColor = System.Drawing.Color.LightBlue;
            this.ChannelListNameLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ChannelListNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.ChannelListNameLabel.ImageOpacity = 0;
            this.ChannelListNameLabel.ImageStretch = DaldeRix.Skins.ImageStretchType.NoStretch;
            this.ChannelListNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ChannelListNameLabel.Location = new System.Drawing.Point(0, 477);
            this.ChannelListNameLabel.Name = "ChannelListNameLabel";
            this.ChannelListNameLabel.Size = new System.Drawing.Size(400, 23);
            this.ChannelListNameLabel.TabIndex = 8;
            this.ChannelListNameLabel.Text = "name of list";
            this.ChannelListNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NumberTextBox
            // 
            this.NumberTextBox.BackColor = System.Drawing.Color.White;
            this.NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.NumberTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.NumberTextBox.ImageOpacity = 0;
            this.NumberTextBox.ImageStretch = DaldeRix.Skins.ImageStretchType.NoStretch;
            this.NumberTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NumberTextBox.Location = new System.Drawing.Point(323, 2);
            this.NumberTextBox.Name = "NumberTextBox";
            this.NumberTextBox.Size = new System.Drawing.Size(70, 19);
            this.NumberTextBox.TabIndex = 10;
            this.NumberTextBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // skinLabel2
            // 
            this.skinLabel2.AutoSize = true;
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.skinLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel2.ImageOpacity = 0;
            this.skinLabel2.ImageStretch = DaldeRix.Skins.ImageStretchType.NoStretch;
            this.skinLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel2.Location = new System.Drawing.Point(306, 6);
            this.skinLabel2.Name = "skinLabel2";
            this.skinLabel2.Size = new System.Drawing.Size(15, 13);
            this.skinLabel2.TabIndex = 9;
            this.skinLabel2.Text = "#";
            // 
            // OSDNewChannelListForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(400, 500);
            this.Controls.Add(this.NumberTextBox);
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.ChannelListNameLabel);
            this.Controls.Add(this.skinLabel1);
            this.Controls.Add(this.ChannelListView);
            this.Left = 160;
            this.Name = "OSDNewChannelListForm";
            this.Text = "OSDNewChannelListForm";
            this.Top = 38;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDNewChannelListForm_FormClosed);
            this.Load += new System.EventHandler(this.OSDNewChannelListForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion
  }
}
