/*
 * Drives the status-bar widgets from the state kept by the base GraphStateManager (m_State) and
 * from its callbacks. Init wires image lists and click and positioner handlers, then SetTvChannel,
 * SetPlaybackFile and SetRecordState switch the display mode. UpdateStatusBarPerSecond is called
 * repeatedly to refresh signal bars, tooltips, the background-task indicator, the channel crypt
 * icon, recording details and the positioner countdown. The widget fields and the static
 * StatusBar_ToolTip are used without null checks, so they must be assigned before Init or any
 * update runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseEngine;
using Tools;
using BaseTypes;
using ExchangeHub;
using IxroTor.Tools;
using EPG;
using DaldeRix.Skins;

namespace ElmeVex
{
	public class StatusBarManager:GraphStateManager
	{
		/// <summary>
		/// Subscribers get null whenever SetTvChannel runs, and the freshly read SignalInfo
		/// (possibly null) on every UpdateStatusBarPerSecond call.
		/// </summary>
		public delegate void OnSignalInfoHandler(SignalInfo si);

		public ImageList m_UpdateImageList;
		/// <summary>
		/// Captured in Init from the ChannelStatus label so it can be put back when the
		/// background-task indicator is turned off.
		/// </summary>
		public ImageList m_ChannelStateImageList;

		public SkinLabel StatusBar_RecordFree=null;
		public SkinLabel StatusBar_RecordSize=null;
		public SkinProgressBar StatusBar_Quality=null;
		public SkinProgressBar StatusBar_Level=null;
		public SkinLabel StatusBar_EpgLine=null;
		public SkinLabel StatusBar_ChannelCaption=null;
		public SkinLabel StatusBar_ChannelIcon=null;
		public SkinLabel StatusBar_ChannelStatus=null;
		public LoadingControl StatusBar_NetworkTrafficStatistic=null;

		public event OnSignalInfoHandler OnSignalInfo;

		/// <summary>
		/// True while ChannelStatus shows m_UpdateImageList instead of the crypt icons; flipped
		/// only in UpdateStatusBarPerSecond, so each image-list swap happens once per transition.
		/// </summary>
		bool bChannelStatusInUpdateIndicatorMode = false;

		/// <summary>
		/// Must run after StatusBar_ChannelStatus has its own image list, because that list is
		/// saved here as m_ChannelStateImageList.
		/// </summary>
		public void Init(ImageList il, GraphID graph)
		{
			StatusBar_ChannelIcon.ImageList = il;
			
			StatusBar_RecordSize.Visible = false ;
			StatusBar_RecordFree.Visible = false ;

			Init(true, graph);
			m_ChannelStateImageList = StatusBar_ChannelStatus.ImageList;
			CPC.Engines.StaticEngineEvents.OnRequestPositionerDelay+=new CPC.Engines.StaticEngineEvents.OnRequestPositionerDelayHandler(OnRequestPositionerDelay);
			
			StatusBar_ChannelStatus.Click += new System.EventHandler(ChannelStatus_Click);
		}

		public static ToolTip StatusBar_ToolTip=null;

		/// <summary>
		/// Does nothing unless the task indicator is showing; the dialog then gets an empty task
		/// list.
		/// </summary>
		private void ChannelStatus_Click(object sender, System.EventArgs e)
		{
			if (bChannelStatusInUpdateIndicatorMode)
			{
				List<Task> l = new List<Task>();

				CD.DownloadingProgressForm.MyShowDialog(StatusBar_ChannelStatus.FindForm(), l, true);
				
			}
		}

		private void QuickTimerEvent(object sender, System.EventArgs e)
		{
		}

		#region Channel Change Positioning View

		System.DateTime	m_StartPositionerTime = System.DateTime.Now;
		System.DateTime	m_FinishPositionerTime = System.DateTime.Now;

		/// <summary>
		/// Entering Positioner keeps SetTvChannel from overwriting the state for six seconds and
		/// makes the periodic update show a countdown, e.g. a 10 s delay counts down from 10.
		/// </summary>
		private void OnRequestPositionerDelay(TimeSpan delay)
		{
			m_StartPositionerTime = System.DateTime.Now;
			m_FinishPositionerTime = m_StartPositionerTime + delay;
			m_State = EState.Positioner;
		}

		#endregion

		
		/// <summary>
		/// Text is dropped while the base class reports state text in use, so EPG updates cannot
		/// overwrite a state message; SetEpgItemText writes unconditionally.
		/// </summary>
		public void SetEpgText(string s, bool rtl)
		{
			if (IsStateTextNotUsed())
				SetEpgItemText(s, rtl);
		}

		private void SetEpgItemText(string s, bool rtl)
		{
			StatusBar_EpgLine.Text = s;
			StatusBar_EpgLine.RightToLeft = rtl ? RightToLeft.Yes : RightToLeft.No;
			// The traffic graph follows the EPG line's direction so both read the same way.
			StatusBar_NetworkTrafficStatistic.RightToLeft = StatusBar_EpgLine.RightToLeft;
			
			StatusBar_ToolTip.SetToolTip(StatusBar_EpgLine, s);
		}

		public void RefreshEpgLinesIfNeed(ChannelID chID)
		{
			// Skips the refresh when chID equals the last one seen; the field starts as
			// default(ChannelID).
			if(_LastChannelID.CompareIDes(chID)==0)return;
			
			bool rtl=false;

			_LastChannelID=chID;

			SetEpgText(EpgInstance
				.MainStorage.CurrentEpgEvent.GetTimeAndLongString(ref rtl)
				, rtl);
		}

		public ChannelID _LastChannelID=default(ChannelID);

		/// <summary>
		/// A null channel clears icon (-1) and caption. Positioner survives only if it began at
		/// most six seconds ago, e.g. a request 4 s earlier keeps the countdown while one 7 s
		/// earlier is dropped. Otherwise the state becomes Network for a net device and
		/// ALivePicture for anything else, and EPG text is shown only when the channel is the one
		/// the EPG storage currently tracks.
		/// </summary>
		public override void SetTvChannel(GraphID currentGr, BaseTypes.Channel ch)
		{
			base.SetTvChannel(currentGr, ch);
			
			if(OnSignalInfo!=null)OnSignalInfo(null);

			StatusBar_ChannelIcon.ImageIndex = ch==null?-1:(int)ch.GetImageIndex();
			StatusBar_ChannelCaption.Text = ch==null?"":ch.m_Caption;

			if(m_State == EState.Positioner)
			{
				if(System.DateTime.Now-m_StartPositionerTime>System.TimeSpan.FromSeconds(6))
				{
					m_State = EState.Unknow;
				}
			}
			
			if(m_State != EState.Positioner)
			{
				m_State = (ch!=null)
					&& ch.m_ID.m_DevID.IsNetDevice
					? EState.Network : EState.ALivePicture ;

				if(ch!=null&&EpgInstance.MainStorage.CurrentChannelID2.CompareIDes(ch.m_ID)==0) // epg owner
				{
					bool rtl=false;

					SetEpgText(EpgInstance
						.MainStorage.CurrentEpgEvent.GetTimeAndLongString(ref rtl)
						, rtl);
				}
				else
					SetEpgText("", false);
			}
			
			// Old traffic points are cleared so the previous channel's graph does not linger; the
			// signal bars and the graph are mutually exclusive by state.
			StatusBar_NetworkTrafficStatistic.ClearPoints();
			StatusBar_Quality.Visible = m_State != EState.Network ;
			StatusBar_Level.Visible = m_State != EState.Network ;
			StatusBar_NetworkTrafficStatistic.Visible = m_State == EState.Network ;
		}
        
		public void SetMosaicStatus(int current, int all)
		{
			// Shows the localized progress while current is below all, e.g. 3 of 9; reaching or
			// passing all clears the line.
			if(current<all)
			{
				string s=string.Format(PLoc.P.GetString("MosaicStatusBar"), current, all);
				SetEpgText(s, MyStrings.IsRTLPresent(s));
			}
			else
				SetEpgText("", false);
		}
		
		public override void SetPlaybackFile(GraphID currentGr, string fname)
		{
			// Always passes an invalid graph ID to the base, whatever currentGr holds, and writes
			// the file name straight to the EPG line, bypassing the state-text check.
			base.SetPlaybackFile(GraphID.Invalid(), fname);
			StatusBar_ChannelIcon.ImageIndex = -1;
			StatusBar_ChannelCaption.Text = "";
			StatusBar_EpgLine.Text = fname;
		}
 
		public void SetRecordState(bool isRecording)
		{
			StatusBar_RecordFree.Text = "";
			StatusBar_RecordSize.Text = "";
			
			// Parsed as (m_State == Recording) != isRecording, so the block runs only when
			// recording starts or stops; stopping recomputes the state from the current channel
			// through SetTvChannel.
			if(m_State == EState.Recording != isRecording)
			{
				if(!isRecording)
				{
					BaseEngine.Graph currentGr = CPC.Engines.Main.GetCurrentGraph();
					BaseTypes.Channel currentCh = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
					SetTvChannel(GraphID.Invalid(), currentCh);
				}
				else
				{
					m_State = EState.Recording;
				}
			}
			
			StatusBar_RecordSize.Visible = isRecording;
			StatusBar_RecordFree.Visible = isRecording;
			// Quality is hidden while recording or on a network channel; Level only while
			// recording.
			StatusBar_Quality.Visible = !isRecording && m_State != EState.Network ;
			StatusBar_Level.Visible = !isRecording;
			
			if(isRecording)
			{
				StatusBar_NetworkTrafficStatistic.Visible = false;
			}
			else
			{
				ShowNetworkTrafficIfNeed();
			}

			bool rtl=false;

			// Uses SetEpgItemText so the EPG line is rewritten even when state text is active.
			SetEpgItemText(EpgInstance
				.MainStorage.CurrentEpgEvent.GetTimeAndLongString(ref rtl)
				, rtl);
		}

		/// <summary>
		/// Shared by all instances; reset to empty whenever no record status is available.
		/// </summary>
		static public string m_RecFileName="";
		static public string m_RecSize="";
		static public string m_RecTime="";
		static public string m_RecSpace="";

		void UpdateRecordStatus(RecordProcessID recID)
		{
			RecordStatus r= recID==null ? null : recID.GetStatus();

			if(r!=null)
			{
				System.TimeSpan t=System.DateTime.UtcNow-r.m_UtcStartTime;
				// Elapsed time as hh:mm:ss, prefixed by days when nonzero, e.g. 1 day 2 h 3 min 4
				// s gives "1 02:03:04".
				m_RecTime = string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
				if(t.Days>0)
					m_RecTime=t.Days.ToString()+" "+m_RecTime;

				string DataPath = MyFolders.GetDataPath().GetPath();

				// A file strictly inside the data folder has that prefix replaced with "...\";
				// this rewrites m_FileName on the returned status object.
				if(r.m_FileName.Length>DataPath.Length &&
					r.m_FileName.Substring(0, DataPath.Length)==DataPath)
				{
					r.m_FileName="...\\"+r.m_FileName.Substring(DataPath.Length);
				}

				m_RecFileName=r.m_FileName;

				m_RecSize=MyStrings.MyInt64SizeToStringSize(r.m_FileSize);
				m_RecSpace=MyStrings.MyInt64SizeToStringSize(r.m_FreeOnDisk);
			}
			else
			{
				m_RecTime="";
				m_RecFileName="";
				m_RecSize="";
				m_RecSpace="";
			}

			StatusBar_ChannelCaption.Text = m_RecTime;
			SetEpgItemText(m_RecFileName, MyStrings.IsRTLPresent(m_RecFileName));
			StatusBar_RecordSize.Text=PLoc.P.GetString("StatusBar_Size")+m_RecSize;
			StatusBar_RecordFree.Text=PLoc.P.GetString("StatusBar_Free")+m_RecSpace;
		}

		public SignalInfo UpdateStatusBarPerSecond()
		{
			// Everything below depends on this base-class read; a null result zeroes the bars.
			SignalInfo si = UpdateSignalState();

			if(OnSignalInfo!=null)OnSignalInfo(si);

			GraphID currentGrID = GetThisOrCurrentGraph2();

			if(si!=null)
			{
				int lev = si.QualityOrLevel;

				StatusBar_Quality.Value = lev;
				StatusBar_Quality.Text = lev.ToString() + "%";

				// A negative m_LevelOrBufferingPercent shows the level bar as 0.
				int vaLev = si.m_LevelOrBufferingPercent >= 0 ? si.LevelOrQuality : 0 ;

				StatusBar_Level.Value = vaLev;
				
				if (si.m_DroppedTraffic>0)
				{
					// Loss ratio in hundredths of a percent: 25 dropped and 975 received give
					// 25*10000/1000 = 250, printed as "2.50%".
					long s=si.m_DroppedTraffic+si.m_TrafficCounter ;
					
					if (s>0) {
						s=si.m_DroppedTraffic*10000/s; }
					else {
						s=0;}
						
					if(m_State == EState.Network)
					{
						string q=string.Format("{0} ({1} {2} {3}.{4}%)",
							StatusBar_Quality.Text,
							MyStrings.MyInt64SizeToStringSize(si.m_DroppedTraffic),
							CPC.Loc.g.GetString("BytesAreLost"), s/100,s%100);
							
						if (si.m_Peers>=0)
							q+=string.Format(" {0} peers", si.m_Peers);
							
						StatusBar_ToolTip.SetToolTip(StatusBar_NetworkTrafficStatistic, q);
					}
					else
					{
						StatusBar_ToolTip.SetToolTip(StatusBar_Quality,
							string.Format("{0} ({1} {2} {3}.{4}%)",
							StatusBar_Quality.Text,
							MyStrings.MyInt64SizeToStringSize(si.m_DroppedTraffic),
							CPC.Loc.g.GetString("BytesAreLost"), s/100,s%100));
					}
				}
				else
				{
					if(m_State == EState.Network)
					{
						StatusBar_ToolTip.SetToolTip(StatusBar_NetworkTrafficStatistic, MyStrings.MyInt64SizeToStringSize(si.m_TrafficCounter));
					}
					else
					{
						StatusBar_ToolTip.SetToolTip(StatusBar_Quality, StatusBar_Quality.Text);
					}
				}

				// With this customization flag the EPG line is replaced by raw signal figures; the
				// -1000000 sentinel for BER and SNR prints as 0, and the SNR reserve appears only
				// when m_MinSNR is non-negative.
				if(CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.NDI_SignalLebelInPlaceOfEpg))
				{
					string s=string.Format("Lost: {0} Level {1}dB BER {2} SNR {3:00.00}",
						MyStrings.MyInt64SizeToStringSize(si.m_DroppedTraffic),
						si.m_LevelMDecibelOrMinus2,
						si.m_BER==-1000000f?0f:si.m_BER,
						si.m_SNR==-1000000f?0f:si.m_SNR
						);

					if(si.m_MinSNR>=0)
						s+=string.Format(" SNR reserve {0:00.00}", si.m_SNR-si.m_MinSNR);

					SetEpgItemText(s, false);
				}
			}
			else
			{
				StatusBar_Quality.Value = 0;
				StatusBar_Quality.Text = "0%";
				StatusBar_Level.Value = 0;

				StatusBar_ToolTip.SetToolTip(StatusBar_Quality, StatusBar_Quality.Text);
			}
			
			StatusBar_ToolTip.SetToolTip(StatusBar_Level, StatusBar_Level.Text);

			// Non-empty background-task text turns ChannelStatus into a task indicator; empty text
			// restores the saved image list with no image and clears its tooltip.
			string bgStatusInfo = TaskManager._m.GetStateText();

			if(!string.IsNullOrEmpty(bgStatusInfo))
			{
				if(!bChannelStatusInUpdateIndicatorMode)
				{
					StatusBar_ChannelStatus.ImageList=m_UpdateImageList;
					StatusBar_ChannelStatus.ImageIndex=0;
					bChannelStatusInUpdateIndicatorMode=true;
				}
			
				StatusBar_ToolTip.SetToolTip(StatusBar_ChannelStatus, bgStatusInfo);
			}
			else
			{
				if(bChannelStatusInUpdateIndicatorMode)
				{
					StatusBar_ChannelStatus.ImageList=m_ChannelStateImageList;
					StatusBar_ChannelStatus.ImageIndex=-1;
					StatusBar_ToolTip.SetToolTip(StatusBar_ChannelStatus, "");
				
					bChannelStatusInUpdateIndicatorMode=false;
				}
			}

			BaseEngine.Graph g=CPC.Engines.Main.GetGraph(currentGrID);

			if(g != null)
			{
				MediaChannelStatus m=g.GetMediaChannelStatus();
			
				if(m!=null)
				{
					// Crypt icon index: -1 no traffic, 0 clear, 1 encrypted without key, 2
					// encrypted with key; applied only while no task text is shown so the
					// indicator image is not replaced.
					int i=StatusBar_ChannelStatus.ImageIndex;

					if(!m.m_bTrafficPresent)
						i=-1;
					else
					{
						if(!m.m_bCrypted)
							i=0;
						else
						if(m.m_bNoKey)
							i=1;
						else
							i=2;
					}

					if(string.IsNullOrEmpty(bgStatusInfo))
					{
						if(StatusBar_ChannelStatus.ImageIndex!=i)
						{
							StatusBar_ChannelStatus.ImageIndex=i;
						}
					}
				}
				
				RecordProcessID recID=g.IsAnyRecordingInGraph();

				if(recID!=null)
				{
					UpdateRecordStatus(recID);
				}

				if(m_State == EState.Positioner)
				{
					// Adding 0.5 before truncation rounds to the nearest second, e.g. 3.6 s left
					// shows 4 and 3.4 s shows 3.
					int left=(int)((m_FinishPositionerTime - System.DateTime.Now).TotalSeconds+0.5);

					if(left>0)
					{
						string t = string.Format(PLoc.P.GetString("StatusBarWaitForPositioner"), left);

						SetEpgItemText(t, false);
					}
					else if(si!=null && si.m_bSignalLockedOrMinus>0)
					{
						SetTvChannel(GraphID.Invalid(), CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel());

						bool rtl=false;

						SetEpgItemText(EpgInstance
							.MainStorage.CurrentEpgEvent.GetTimeAndLongString(ref rtl)
							, rtl);
					}
					else
					{
						BaseTypes.Channel c = CPC.Engines.CurrentChannelStore.GetLocalCopyOfCurrentChannel(g);
						if(c!= null)
						{
							CPC.Engines.Main.SetCurrentChannel(
								new CPC.Engines.SetChannelParams(c, false));
						}
					}
				}
			}
			
			return si;
		}

		#region DEBUG_SKIN_EDITOR_FILLING
		
		public void FullByRandomNumberForSkinEditor()
		{
			// Fixed seed 100 makes the 100 sample points the same on every call.
			System.Random r = new Random(100);

			for(int i=0; i!=100; i++)
			{
				StatusBar_NetworkTrafficStatistic.AddPoint(r.Next(0, 100));
			}
			
			StatusBar_NetworkTrafficStatistic.BadPointValue=50;
		}
		#endregion

		#region NETWORK TRAFFIC STATISTIC
		
		protected override void NetworkGraph_OnAddPoint(int current, int middle)
		{
			StatusBar_NetworkTrafficStatistic.AddPoint(current);
			// Points under two thirds of the average count as bad, e.g. an average of 300 gives
			// 200; Level shows middle as a percentage of the peak, so 150 against a peak of 300
			// gives 50.
			StatusBar_NetworkTrafficStatistic.BadPointValue=StatusBar_NetworkTrafficStatistic.GetAveragePoint()/1.5;
			StatusBar_NetworkTrafficStatistic.Text=middle.ToString()+" kB/s";
			StatusBar_Level.Value = middle * 100/ StatusBar_NetworkTrafficStatistic.GetMaxPoint();
		}

		protected override void NetworkGraph_ShowNetworkTraffic(bool show)
		{
			// Quality visibility follows the state, not show.
			StatusBar_Quality.Visible = m_State != EState.Network ;
			StatusBar_Level.Visible = !show ;
			StatusBar_NetworkTrafficStatistic.Visible = show;
		}

		#endregion

		#region V A L U E S
		/// <summary>
		/// Called by the base class to push level values into the level bar.
		/// </summary>
		protected override void Gui_SetLevelValue(int v, string s)
		{
			StatusBar_Level.Value = v;
			StatusBar_Level.Text = s;
		}
		#endregion

		#region ST A T E S
		/// <summary>
		/// Base-class state messages go through the unconditional writer, so they replace any EPG
		/// text.
		/// </summary>
		protected override void Gui_SetStateText(string s, bool rtl)
		{
			SetEpgItemText(s, rtl);
		}
		#endregion
	}
}
