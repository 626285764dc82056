/*
 * Tree actions for the TV sources editor: adding a network provider for a device, and inserting a
 * switch in front of an item in a satellite tuner's tree. The switch actions pick a suitable node
 * and give the new switch that node's port in its parent. They then hang the old item on port 0 of
 * the switch and rebuild the tree. The multiswitch variant skips the settings dialog and presets
 * the switch type.
 */
using System.Windows.Forms;

using BaseEngine;
using BaseTypes;
using ElmeVex.PEWrapper;
using ProvidersEngine;
using Providers.Devices;
using Providers.Satellite.Objects;

namespace ElmeVex.TvSources
{
  /// <summary>
  /// Add new provider controll
  /// </summary>
  internal class AddNetProviderAction : Action
  {
    DeviceInfoWrapper m_Device;

    public AddNetProviderAction( ActionManager f, DeviceInfoWrapper dev, bool div )
      : base( f )
    {
      m_Device = dev;
      IsDiv	= div;
    }

    override public string GetCaption()
    {
      return "+" + m_Device.Name;
    }

    /// <summary>
    /// Offered only when no source item is selected.
    /// </summary>
    public override bool IsPossible( Providers.TvSourceItem tvsItemOrNull )
    {
      if ( tvsItemOrNull != null ) return false;
      return true;
    }

    override public bool Do()
    {
      // Filled in by the dialog; a non-null provider means one was created, after which the device
      // list is applied again.
      Providers.ProvidersManager.MyProviderResultAction result = new Providers.ProvidersManager.MyProviderResultAction( null, null );
      Providers.ProvidersManager.ShowDialogForAddNewProvider( new DialogOwner( m_Form.ActionManager_GetParent() ), m_Device, "", result );
      if ( result._Provider != null )
      {
        m_Form.ActionManager_AplyDeviceList( false );
        return true;
      }
      return false;
    }

    override public void InitButton( Control control )
    {
      // Runs once; later calls keep the button as already set up.
      if ( m_Button != null ) return;

      base.InitButton( control );
      m_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    }
  }

  internal class AddSwitchAction : SatelliteAction
  {
    public AddSwitchAction( ActionManager f )
      : base( f )
    { }

    override public string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString( "NewDeviceTree_Actions_AddSwitch" );
    }

    /// <summary>
    /// Besides the nodes the base accepts, a node holding an Lnb may also be replaced.
    /// </summary>
    protected override bool IsGoodNodeReplace( TreeNode node )
    {
      if ( base.IsGoodNodeReplace( node ) ) return true;
      if ( node.Tag is Lnb ) return true;
      return false;
    }

    /// <summary>
    /// Returns true only when the dialog is confirmed; on cancel the tree is left unchanged.
    /// </summary>
    protected virtual bool CreateNewSwitch( TreeNode selected_node )
    {
      Providers.TvSourceItem oldtsitem = (Providers.TvSourceItem)selected_node.Tag;

      Switch new_swich = new Switch( (Providers.TvSourceItem)selected_node.Parent.Tag );

      DialogResultActionWithResult	 result_action = new DialogResultActionWithResult();
      new_swich.ShowDialog( new Providers.ProviderType.ShowBasicDialogParams( new DialogOwner( m_Form.ActionManager_GetParent() ), result_action ) );
      if ( result_action.Result )
      {
        // Order matters: the switch first takes the old item's index in the parent, then the old
        // item moves to port 0 of the switch. Example: an Lnb at index 2 ends up on port 0 of a
        // switch now at index 2.
        int old_index = selected_node.Index;
        new_swich.GetParent().SetPort( old_index, new_swich );
        new_swich.SetPort( 0, oldtsitem );
        m_Form.ActionManager_RecreateTree();
        return true;
      }

      return false;
    }

    override public bool Do()
    {
      TreeNode selected_node = m_Form.ActionManager_GetTree().SelectedNode;

      TreeNode satTuner = FindSatelliteTunerNode();
      if ( satTuner == null ) return false;

      // Stops before any tree change when the limit check fails.
      if ( !CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage() ) return false;

      // When the selected node holds an item that is not a switch, FindGoodNode2 may find another
      // node under the tuner, which is used when the returned level is positive.
      if ( selected_node.Tag != null && ( !( selected_node.Tag is Switch ) ) )
      {
        TreeNode good_node = null;
        int switch_level = FindGoodNode2( satTuner, ref good_node );
        if ( switch_level > 0 )
        {
          selected_node = good_node;
        }
      }

      if ( IsGoodNodeReplace( selected_node ) )
      {
        CreateNewSwitch( selected_node );
        return true;
      }
      return false;
    }
  }

  internal class AddDiseqMultiSwitchAction : AddSwitchAction
  {
    public AddDiseqMultiSwitchAction( ActionManager f )
      : base( f )
    { }

    override public string GetCaption()
    {
      return CPC.Loc.g.GetString( "Switch_Multiswitch" );
    }

    protected override bool CreateNewSwitch( TreeNode selected_node )
    {
      Providers.TvSourceItem oldtsitem = (Providers.TvSourceItem)selected_node.Tag;

      Switch new_swich = new Switch( (Providers.TvSourceItem)selected_node.Parent.Tag );

      // The type is set before insertion, and no settings dialog is shown.
      new_swich.SetSwitchType( EDiseqTypes.dtDiSeqC_2c );

      int old_index = selected_node.Index;
      new_swich.GetParent().SetPort( old_index, new_swich );
      new_swich.SetPort( 0, oldtsitem );
      m_Form.ActionManager_RecreateTree();
      return true;
    }

    override public bool Do()
    {
      return base.Do();
    }
  }
}
