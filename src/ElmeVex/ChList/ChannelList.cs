/*
 * Holds the channel database inherited from ChannelBase together with a set of channel lists, each
 * a ChTreeView on its own page of the skin tab control. m_TreeList and the tab pages are kept in
 * the same order, so an index refers to the same list in both, and DeleteTree and NewTree rely on
 * this. Load rebuilds the pages from the saved tree-list file. If none load, it falls back to one
 * LNB-type list covering every scan point the Diseq manager reports. After a scan, UpdateChannels
 * merges the scanned channels using m_Tag marks, and UpdateDynamicTrees makes sure an LNB list
 * exists for the scan point and rebuilds all LNB lists. SetTabControl must be called before Load
 * and the tree methods.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using MeldaTraEngine;
using IniFiles;
using System.Collections.Specialized;
using ElmeVex.ScanDialogs;

namespace ElmeVex.ChList
{
	public class ChannelList : ChannelBase
    {
        public ArrayList m_TreeList = new ArrayList();
        public static ChannelList List=new ChannelList();

        DaldeRix.Skins.SkinTabControl m_TabControl;
        public void SetTabControl(DaldeRix.Skins.SkinTabControl tabc)
        {
            m_TabControl=tabc;
        }
        public TabControl GetTabControl()
        {
            return m_TabControl;
        }

		public static string GetChannelsPath()
		{
			return ElmeVex.COptionsClass.GetMyPath() + "Channels\\";
		}

		
		public static bool IsFiltered(CChannel ch)
		{
			return true;
		}

		/// <summary>
		/// Order: each tree writes its own file, then the list of their file names goes to the
		/// channels folder, then the channels are saved through ChannelBase.Save.
		/// </summary>
		public void Save()
		{
			string path=GetChannelsPath();

			foreach(ChTreeView t in m_TreeList)
				t.Save();//save trees

			//save tree list
			string save_file=path;
			{
				StringCollection fnames=new StringCollection();
				foreach(ChTreeView t in m_TreeList)
					fnames.Add(t.m_Parameters.m_FileName);

				ChFormat.List.SaveTreeList(save_file, fnames);
			}

			//save channels
			Save(path);//ChannelBase.Save		
		}

		/// <summary>
		/// Requires the tab control to have a first page that holds a control, because their names
		/// are captured as defaults before the pages are cleared. Always returns true.
		/// </summary>
		public bool Load()
		{
			string path=GetChannelsPath();
			Load(path);

			//load tree list
			{
				m_TreeList.Clear();//don't free ChTreeView.Dispose();
				// Must run before pages.Clear below, which removes this first page.
				ChTreeView.m_TabPageDefaultName=this.m_TabControl.TabPages[0].Name;
				ChTreeView.m_TreeViewDefaultName=this.m_TabControl.TabPages[0].Controls[0].Name;

				TabControl.TabPageCollection pages=this.m_TabControl.TabPages;
				pages.Clear();//don't free

				var list=ChFormat.List.LoadTreeList(path);

                //create all the tree lists based on disk definition
				foreach(string item_list in list)
				{
					//create TabPage
					DaldeRix.Skins.SkinTabPage tab_page=new DaldeRix.Skins.SkinTabPage();
					tab_page.Text="name";
					tab_page.Name=ChTreeView.m_TabPageDefaultName;
					//create TreeView
					ElmeVex.ChList.ChTreeView tree=new ChTreeView(tab_page);

					//add TabPage to the TabControl
					pages.Add(tab_page);
					//add ChTreeView to the ChannelList
					m_TreeList.Add(tree);
                    this.m_TabControl.SizeMode = TabSizeMode.Normal;

					//load tree
					bool ok=tree.Load(GetChannelsPath()+item_list);
					// A list that fails to load loses both its tree and its page, so the two
					// collections stay in step.
					if(!ok)
					{
						m_TreeList.Remove(tree);
						pages.Remove(tab_page);
					}

				}//i
                
                //if no channel lists, load default list
				if(m_TreeList.Count==0)
				{
                    ArrayList points = new ArrayList();
                    // Each scan point found becomes a filter item of the default "all channels"
                    // list below.
                    ElmeVex.Diseq.CManager.Manager.GetScanPoints(new ChFormat.CDynamicListFilterItem(), points); 
                    

					 //create TabPage
					 DaldeRix.Skins.SkinTabPage tab_page=new DaldeRix.Skins.SkinTabPage();
					 tab_page.Name=ChTreeView.m_TabPageDefaultName;
					tab_page.Text=GlobalResources.Strings.GetString("AllChannelsListName");
					//create TreeView
					ElmeVex.ChList.ChTreeView tree=new ChTreeView(tab_page);

					//add TabPage to the TabControl
					pages.Add(tab_page);
                    this.m_TabControl.SizeMode = TabSizeMode.Normal;

					//set tree's type
					tree.New(tab_page.Text, ChFormat.ETreeType.Lnb);

                    // With no scan points, the filter items are left as tree.New set them.
                    if (points.Count > 0)
                    {
                        tree.m_Parameters.m_DynamicListFilterItems=new ChFormat.CDynamicListFilterItem[points.Count];
                        for (int i = 0; i < points.Count; i++)
                            tree.m_Parameters.m_DynamicListFilterItems[i]=(ChFormat.CDynamicListFilterItem)points[i];
                    }

					m_TreeList.Add(tree);
					 //default List
					 this.m_TabControl.SelectedIndex=0;
				}
			}

			return true;
		}

		/// <summary>
		/// Collects the distinct (device, LNB, satellite position) combinations used by the
		/// channels, in order of first appearance. The linear search makes this O(channels ×
		/// points).
		/// </summary>
		public ArrayList GetScanPoints()
		{
			ArrayList points=new ArrayList();
			foreach(CChannel ch in m_Channels)
			{
				bool ok=false;
				foreach(ChFormat.CDynamicListFilterItem fp in points)
				{
					if(fp.m_Lnb==ch.m_ID.m_LNB && fp.m_Position==ch.m_ID.m_SatPosition && 
						fp.m_DeviceID.Compare2(ch.m_ID.m_DevID)==0)
					{
						ok=true;
						break;
					}
				}// fp
				if(ok==false)
				{
					//add
					ChFormat.CDynamicListFilterItem item=new ElmeVex.ChFormat.CDynamicListFilterItem();
					item.m_DeviceID=ch.m_ID.m_DevID;item.m_Lnb=ch.m_ID.m_LNB;item.m_Position=ch.m_ID.m_SatPosition;
					points.Add(item);
				}
			}//ch
			return points;
		}

		public void DeleteLostChannels()
		{
			foreach(ChTreeView tree in this.m_TreeList)
			{
				// The trees are cleaned first, while m_Channels still contains the channels about
				// to be removed.
				tree.DeleteLostChannels();
			}
			
			// Removes channels whose m_Tag is 0. Decrementing i rechecks the slot the next element
			// shifted into.
			for(int i=0;i<m_Channels.Count;i++)
				if(((CChannel)m_Channels[i]).m_Tag==0)
					m_Channels.RemoveAt(i--);
		}

		/// <summary>
		/// Tags: 0 marks a database channel at this scan point that was not found again, 1 marks a
		/// channel at another point or one found again, and 2 marks a scanned channel that is new.
		/// Example: the database holds X and Y at the point and Z elsewhere, and the scan returns
		/// X' and W. Z gets 1, X' matches X so X becomes 1, and W becomes 2. Y stays 0 and is lost.
		/// With can_kill, updatable matches are assigned before the report dialog is shown.
		/// </summary>
		public void UpdateChannels(ArrayList channels, bool can_kill, ChFormat.CDynamicListFilterItem scan_point)
		{
			//actual
			foreach(CChannel ch in m_Channels)
				ch.m_Tag=(ch.m_ID.m_DevID.Compare2(scan_point.m_DeviceID)==0 &&
					ch.m_ID.m_LNB==scan_point.m_Lnb && ch.m_ID.m_SatPosition==scan_point.m_Position)?0:1;
			
			foreach(CChannel ch in channels)
				ch.m_Tag=0;

			//new
			foreach(CChannel ch in channels)
			{
				CChannel db_ch=FindChannel(ch.m_ID);
				if(db_ch!=null)
				{
					//existing
					if(db_ch.m_IsCanUpdate)
					{
						//can kill

						//updated
						if(can_kill)
							db_ch.Assign(ch, IsEmptyChannelName(db_ch.m_Caption));
					}

					db_ch.m_Tag=1;
				}
				else
					ch.m_Tag=2;
			}

			//report
			bool do_it=!can_kill;//not asked if can kill
			if(can_kill)
			{
				ScannerReportForm report=new ScannerReportForm();
				report.m_NewChannels=channels;
				report.m_OldChannels=this.m_Channels;
				DialogResult res=report.ShowDialog(Form.ActiveForm);
				do_it=(res==DialogResult.OK);

				if(do_it)
					this.DeleteLostChannels();
			}

			if(do_it)
			{
				ArrayList additional_channels=new ArrayList();
				//Add others
				foreach(CChannel ch in channels)
				{
					// Only tag-2 channels get here, since scanned channels that matched keep tag
					// 0. Without can_kill they are collected and appended after the loop; with
					// can_kill they are added at once.
					if(ch.m_Tag!=0 && can_kill==false)
					{
						CChannel check_ch=FindChannel(ch.m_ID);
						if(check_ch!=null)
						{
							if(check_ch.m_IsCanUpdate)
								check_ch.Assign(ch, IsEmptyChannelName(check_ch.m_Caption));
						}
						else
							additional_channels.Add(ch);
					}
					else if(ch.m_Tag!=0)
						this.m_Channels.Add(ch);
				}// ch

				m_Channels.AddRange(additional_channels);

				Sort();
			}

		}

		/// <summary>
		/// Returns whether an LNB list already contained the scan point. If none did, a new LNB
		/// page filtered to just that point is appended and selected. Every LNB list is then
		/// rebuilt.
		/// </summary>
		public bool UpdateDynamicTrees(ChFormat.CDynamicListFilterItem scan_point)
		{
            bool exists = false;
			//первоначально находим go dynamic tree
			foreach(ChTreeView tr in m_TreeList)
			{
                if (tr.m_Parameters.m_TreeType == ChFormat.ETreeType.Lnb &&
					tr.IsScanPointPressent(
						scan_point.m_DeviceID, 
						scan_point.m_Lnb,
						scan_point.m_Position)==true)
				{
					exists=true;
				}
			}

			if(!exists)
			{
				//new
				DaldeRix.Skins.SkinTabPage tab_page=new DaldeRix.Skins.SkinTabPage();
				tab_page.Name=ChTreeView.m_TabPageDefaultName;
				tab_page.Text=ElmeVex.Diseq.CManager.Manager.GetScanPointName(scan_point);
				//create TreeView
				ElmeVex.ChList.ChTreeView tree=new ChTreeView(tab_page);

				//add TabPage to the TabControl
				this.m_TabControl.TabPages.Add(tab_page);

				//set tree's type
                tree.New(tab_page.Text, ChFormat.ETreeType.Lnb);
				tree.m_Parameters.m_DynamicListFilterItems=new ChFormat.CDynamicListFilterItem[1]{scan_point};

				//add ChTreeView to the ChannelList
				m_TreeList.Add(tree);
				this.m_TabControl.SizeMode = TabSizeMode.Normal;

				//default List
				this.m_TabControl.SelectedIndex=this.m_TabControl.TabPages.Count-1;

			}

			//обновляем ВСЕ
			foreach(ChTreeView tr in m_TreeList)
			{
                if (tr.m_Parameters.m_TreeType == ChFormat.ETreeType.Lnb)
					tr.RecreateTree();
			}

			return exists;
		}

		/// <summary>
		/// True for an empty name or one starting with "noname " (seven characters including the
		/// space). The result is passed to Assign as a flag.
		/// </summary>
		public static bool IsEmptyChannelName(string s)
		{
			return s.Length==0 || (s.Length>=7 && s.Substring(0,7)=="noname ");
		}

		public static string ChannelIDtAsString(CChannelID id)
		{
			uint type=(uint)id.m_DevID.m_Type;
			uint subid_=id.m_DevID.m_SubID;
			// dll_h_32 takes the low 32 bits and dll_l_32 the high 32, and they are printed in
			// that order. For example, DllID 0x0000000100000002 ends the string with ",2,1}".
			uint dll_h_32=(uint)(id.m_DevID.m_DllID&0xFFFFFFFF);
			uint dll_l_32=(uint)((id.m_DevID.m_DllID>>32)&0xFFFFFFFF);
			return string.Format("{{{0},{1},{2},{3},{4},{5} dev {6},{7},{8},{9}}}",
				id.m_TID, id.m_SID, id.m_SatPosition, id.m_LNB, id.m_NID, id.m_Frequency, type, subid_, dll_h_32, dll_l_32);
		}




		/// <summary>
		/// An out-of-range index returns false without a prompt. The default button is No. On Yes,
		/// the tree and the page at the same index are removed and everything is saved.
		/// </summary>
		public bool DeleteTree(int idx)
		{
			if(idx<0 || idx>=this.m_TreeList.Count)
				return false;

			if(MessageBox.Show(GlobalResources.Strings.GetString("DoYouWishToDeleteChannelList"), 
				GlobalResources.Strings.GetString("Confirmation"),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2)==DialogResult.Yes)
			{
				m_TreeList.RemoveAt(idx);

                this.m_TabControl.TabPages.Remove(this.m_TabControl.TabPages[idx]);

				Save();

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// The page and the UserDefined tree are added before the properties dialog opens, so the
		/// dialog works on a live tree. On cancel, the last tree and last page are removed; these
		/// are the ones just added. Returns the tree or null.
		/// </summary>
		public object NewTree()
		{
			//create TabPage
			DaldeRix.Skins.SkinTabPage tab_page=new DaldeRix.Skins.SkinTabPage();
			tab_page.Name=ChTreeView.m_TabPageDefaultName;
			tab_page.Text=GlobalResources.Strings.GetString("NewListName");
			//create TreeView
			ElmeVex.ChList.ChTreeView tree=new ChTreeView(tab_page);

			//add TabPage to the TabControl
			m_TabControl.TabPages.Add(tab_page);
			//set tree's type
			tree.New(tab_page.Text, ChFormat.ETreeType.UserDefined);
			//add ChTreeView to the ChannelList
			m_TreeList.Add(tree);
			this.m_TabControl.SizeMode = TabSizeMode.Normal;

			//properties
			ChannelListPropertiesForm props_form=new ChannelListPropertiesForm(tree);
            if (props_form.ShowDialog(Form.ActiveForm) == DialogResult.OK)
            {
                //rebuild dynamic tree
                if (tree.m_Parameters.m_TreeType == ChFormat.ETreeType.Lnb)
                    tree.RecreateTree();
                // Rebuilds only when the dialog left the type as Lnb.
                Save();
                return tree;
            }
            else
            {
                m_TreeList.RemoveAt(m_TreeList.Count - 1);
                this.m_TabControl.TabPages.RemoveAt(this.m_TabControl.TabPages.Count - 1);
                return null;
            }
		}

		public CChannel CreateNewChannel()
		{
			CChannel ch=new CChannel();
			ch.m_Caption="New channel";ch.m_ServiceLabel="New channel";ch.m_NetworkName="";ch.m_ProviderLabel="";
			// Seeded from the low 32 bits of the clock ticks. Each ID is in the range 0–59999.
			Random random=new Random((int)DateTime.Now.Ticks);
			ch.m_ID.m_SID=(ushort)random.Next(60000);
			ch.m_ID.m_NID=(ushort)random.Next(60000);
			ch.m_ID.m_TID=(ushort)random.Next(60000);
			
			return ch;
		}

		public object GetCurrentTree()
		{
			if(this.m_TabControl==null)
				return null;
			if(m_TabControl.TabPages.Count==0)
				return null;
			if(m_TabControl.SelectedIndex==-1)
				return null;
			// Relies on the selected page's Tag holding its ChTreeView. Returns null when there is
			// no tab control, no page or no selection.
			return (ChTreeView)m_TabControl.SelectedTab.Tag;
		}

		/// <summary>
		/// Always returns a new list. Tv keeps every channel that is not Radio. CurrentList takes
		/// the Tags of nodes two levels down (group, then channel). CurrentTransponder matches the
		/// engine's current channel on device, frequency, position, LNB and polarisation, and gives
		/// an empty list when there is no current channel.
		/// </summary>
		public ArrayList GetSubChannelListProc(ESubListType type)
		{
			ArrayList list=new ArrayList();
			switch(type)
			{
				case ESubListType.All:
					list.AddRange(m_Channels);
					break;
				case ESubListType.Tv:
					foreach(CChannel ch in m_Channels)
					{
						if(ch.GetChannelType()!=EChannelType.Radio)
							list.Add(ch);
					}
					break;
				case ESubListType.CurrentList:
				{
					ChTreeView tree=(ChTreeView)GetCurrentTree();
					if(tree!=null)
					{
						foreach(TreeNode group in tree.Nodes)
							foreach(TreeNode node in group.Nodes)
								list.Add(node.Tag);
					}
					break;
				}
				case ESubListType.CurrentTransponder:
				{
					CChannel cur=Engine.GetCurrentChannel();
					if(cur!=null)
					{
						foreach(CChannel ch in m_Channels)
						{
							if(ch.m_ID.m_DevID.Compare2(cur.m_ID.m_DevID)==0 &&
								ch.m_ID.m_Frequency==cur.m_ID.m_Frequency &&
								ch.m_ID.m_SatPosition==cur.m_ID.m_SatPosition &&
								ch.m_ID.m_LNB==cur.m_ID.m_LNB &&
								ch.m_IsVertPol==cur.m_IsVertPol)
								list.Add(ch);
						}
					}
					break;
				}
			}
			return list;
		}

	}
}
