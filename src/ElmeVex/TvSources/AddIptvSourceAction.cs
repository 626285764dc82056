using System;
using System.Windows.Forms;

namespace ElmeVex.TvSources
{
    /// <summary>
    /// Action:
    /// do not have any iptvsource -> create it
    /// has iptvsource -> edit it
    /// </summary> 
	internal class AddIptvSourceAction:Action
	{
		public AddIptvSourceAction(ActionManager f):base(f)
		{

		}
        public override string GetCaption()
        {
            return Loc.GetString("NewDeviceTree_Actions_AddIPTVSource");
        }

        /// <summary>
        /// Only top-level tree nodes are scanned, and the first node tagged with an IPTV tuner
        /// wins, so null means no IPTV tuner is active.
        /// </summary>
        private TreeNode FindIptvDeviceNode()
		{
			TreeNode xNode=null;
			foreach(TreeNode node in m_Form.ActionManager_GetTree().Nodes)
			{
				if (node.Tag!=null && node.Tag is Diseq.CTuner && ((Diseq.CTuner)node.Tag).m_DeviceID.m_Type==BaseTypes.ETunerTypes.IPTV)
				{
					xNode=node;
					break;
				}
			}
			return xNode;
		}

		public override bool IsPossible()
		{
            return true;
		}

        /// <summary>
        /// neni iptv device -> nejdrive se musi zapnout iptv device
        /// pak se otevre 
        /// </summary>
        /// <returns></returns>
		public override bool Do()
		{
			TreeNode devNode=FindIptvDeviceNode();
			if (devNode!=null)//uz je tam zapnute iptv udelame url sources
			{
				Diseq.CTuner device=(Diseq.CTuner)devNode.Tag;
				// A tuner with a blank address gets its own settings dialog instead of a new URL
				// source.
				if (string.IsNullOrEmpty(device.IptvUrl.Trim())) //edituj iptv device
				{
					device.ShowDialog(m_Form.ActionManager_GetParent());
					return true;
				}

				Diseq.CUrlSource port=new Diseq.CUrlSource(device);
				if (port.ShowDialog(m_Form.ActionManager_GetParent()))
				{
					// The port count is used as the index, so the new source is appended after the
					// existing ports.
					device.SetPort(device.GetPortCount(), port);
					m_Form.ActionManager_RecreateTree();
				}
			}
			else // vytvreni iptv device
			{
				MinoBex.CDeviceInfo iptvDev=null;
				foreach(TreeNode node in m_Form.ActionManager_GetTree().Nodes) //najde se iptv device
				{
					if (node.Tag!=null && node.Tag is MinoBex.CDeviceInfo)
					{
						MinoBex.CDeviceInfo xtmpDev=(MinoBex.CDeviceInfo)node.Tag;
						if (Diseq.CManager.IsIptvDevice(xtmpDev))
						{
							// The search stops at the first IPTV device either way; an already
							// enabled one leaves iptvDev null and the action fails.
							if (!IsDeviceEnabled(xtmpDev.m_State))
							{
								iptvDev=xtmpDev;
								break;
							}		
							else
							{
								break;
							}
						}
					}
				}
				if (iptvDev==null)
				{
					UILog.Log("iptvDev==null");
					GuiSounds.ErrorBeep();
					return false;
				}

				//nesml by se cyklit
				m_Form.ActionManager_WaitMode(true);
				iptvDev.m_State=MinoBex.EDeviceState.StateEnabled;
				m_Form.ActionManager_AplyDeviceList();
				m_Form.ActionManager_WaitMode(false);

				//uz musi byt iptvDev zapnuty
				devNode=FindIptvDeviceNode();
				if (devNode!=null) 
				{
					Diseq.CTuner device=(Diseq.CTuner)devNode.Tag;
					device.ShowDialog(m_Form.ActionManager_GetParent()); //ale nepodarilo se je zapnout - edituje se device (TransponderList)
				}
				return true;
			}
			// Also reached when the URL source dialog is cancelled.
			return false;
		}
	}
}
