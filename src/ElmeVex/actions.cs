/*
 * Defines scheduled actions that save and restore themselves as name/value pairs, plus a helper
 * that filters channels by their place in the channel tree. A simple event runs one plugin action
 * by name. A record event runs as a four-stage sequence: change channel, start recording, stop
 * recording, then an optional finish command. Each Execute call performs one stage and advances
 * m_stage, and Time reports when the next stage is due. ChannelTreeProcessing must have Init
 * called before ValidateChannel; Init fills three key sets from the first channel tree, relative
 * to the current channel.
 */
using System;
using System.Collections;
using System.Text;
using MinoBex;
using System.Windows.Forms;

namespace ElmeVex
{
	/// <summary>
	/// Subclasses persist themselves through Save and Load. In both subclasses, Load recognises
	/// exactly the names Save writes, so Save's output can be fed back to Load.
	/// </summary>
	public abstract class SchedulerEvent
	{
		/// <summary>
		/// One persisted field. Entries of a freshly created array start with null Name and Value
		/// until they are assigned.
		/// </summary>
		public struct EventParam
		{
			public string Name;
			public string Value;
		}

		protected SchedulerEvent()
		{
		}

		public abstract bool Execute();
		public abstract bool Load(SchedulerEvent.EventParam[] param);
		public abstract SchedulerEvent.EventParam[] Save();
		public abstract string MsSchedulerID
		{
			get;
			set;
		}
		public abstract DateTime Time
		{
			get;
		}
		public abstract bool IsCompleted
		{
			get;
		}
	}

	public class SchedulerSimpleEvent : SchedulerEvent
	{
		protected bool m_completed;
		public string m_Command;
		public string m_Param;
		public DateTime m_Time;
		public string m_MsSchedulerID;

		public SchedulerSimpleEvent(DateTime tm, string cmd, string param)
		{
			m_Time=tm;
			m_Command=cmd;
			m_Param=param;
		}
		public SchedulerSimpleEvent()
		{
			m_Time=DateTime.Now;
			m_Command="";
			m_Param="";
			m_MsSchedulerID="";
		}
		/// <summary>
		/// Marks the event completed before anything else, so it counts as done even when no action
		/// is found or the action fails. It removes the external task by ID, then looks up the
		/// action by command name. When the lower-cased command equals one particular name, it
		/// appends a fixed suffix to the parameter. Returns false if no action is registered under
		/// that name.
		/// </summary>
		public override bool Execute()
		{
			m_completed=true;
			EpgStorage._m.m_MsScheduler.DeleteTask(MsSchedulerID);
			ActionItem action=PluginManager._m.GetAction(m_Command);
			return (action==null) ? 
				false : 
				action.Execute((m_Param+(((m_Command.ToLower()==((string)i.bjh()))) ?
					((string)i.bji()) :
					"")));
		}
		/// <summary>
		/// Unknown names are ignored, and fields missing from the list keep their current values. A
		/// failed DateTime.Parse, or a null array, is caught and returns false, but fields assigned
		/// before the failure stay changed. The time is parsed with the current culture, matching
		/// Save's ToString.
		/// </summary>
		public override bool Load(SchedulerEvent.EventParam[] param)
		{
			bool result;
			try
			{
				foreach(SchedulerEvent.EventParam item in param)
				{
					string name=item.Name;
					if(name==(string)i.bif())
					{
						m_Command=item.Value;
					}
					else if(name==(string)i.bjf())
					{
						m_Param=item.Value;
					}
					else if(name==(string)i.bjg())
					{
						m_Time=DateTime.Parse(item.Value);
					}
					else if(name==(string)i.bis())
					{
						m_MsSchedulerID=item.Value;
					}
				}
				result=true;
			}
			catch(Exception)
			{
				result=false;
			}
			return result;
		}
		public override SchedulerEvent.EventParam[] Save()
		{
			// The four entries are always written in this fixed order; Save writes m_Time without
			// milliseconds.
			SchedulerEvent.EventParam[] result=new SchedulerEvent.EventParam[4];
			result[0].Name=(string)i.bif();
			result[0].Value=m_Command;
			result[1].Name=(string)i.bjf();
			result[1].Value=m_Param;
			result[2].Name=(string)i.bjg();
			result[2].Value=m_Time.ToString();
			result[3].Name=(string)i.bis();
			result[3].Value=m_MsSchedulerID;
			return result;
		}
		public override DateTime Time
		{
			get
			{
				return m_Time;
			}
		}
		public override bool IsCompleted
		{
			get
			{
				return m_completed;
			}
		}
		public override string MsSchedulerID
		{
			get
			{
				return m_MsSchedulerID;
			}
			set
			{
				m_MsSchedulerID=value;
			}
		}
	}
	
	public class SchedulerRecordEvent : SchedulerEvent
	{
		/// <summary>
		/// The values run contiguously from 0 to 7, and GetCommand's loop up to MaxCommand depends
		/// on that.
		/// </summary>
		public enum Command
		{
			None=0,
			ChangeChannel=1,
			StartRecord=2,
			StopRecord=3,
			PowerOff=4,
			StandBy=5,
			Hibernate=6,
			Exit=7
		}

		protected const SchedulerRecordEvent.Command MaxCommand=Command.Exit;
		/// <summary>
		/// Stage 0 changes channel, 1 starts recording, 2 stops it, and 3 runs the finish command;
		/// 4 or more means completed.
		/// </summary>
		protected int m_stage;
		public DateTime m_StartTime;
		public DateTime m_FinishTime;
		public string m_ChannelName;
		public string m_TelecastName;
		public string m_FileName;
		public SchedulerRecordEvent.Command m_FinishCommand;
		/// <summary>
		/// Selects which ChangeChannel action name GetCommandText returns for this event.
		/// </summary>
		public ESetChildChannelMode m_SetChannelType;
		public string m_MsSchedulerID;

		public SchedulerRecordEvent()
		{
			m_StartTime=DateTime.Now;
			m_FinishTime=((m_StartTime.AddHours(1)));
			m_ChannelName="";
			m_TelecastName="";
			m_FileName="";
			m_FinishCommand=Command.None;
			m_SetChannelType=ESetChildChannelMode.Current;
			m_MsSchedulerID="";
		}
		public SchedulerRecordEvent(DateTime 
			startTime, 
			DateTime finishTime, 
			string channelName, 
			string telecastName, 
			string fileName, 
			Command finishCommand)
		{
			m_StartTime=startTime;
			m_FinishTime=finishTime;
			m_ChannelName=channelName;
			m_TelecastName=telecastName;
			m_FileName=fileName;
			m_FinishCommand=finishCommand;
			m_SetChannelType=ESetChildChannelMode.Current;
			m_MsSchedulerID="";
		}
		/// <summary>
		/// Maps a command to a plugin action name. None, and any value outside the cases, gives "".
		/// ChangeChannel uses a default name unless ev is non-null with Satellite or Terrestrial
		/// mode; for example, a Satellite event gets the satellite-specific name.
		/// </summary>
		public static string GetCommandText(
			SchedulerRecordEvent.Command cmd, 
			SchedulerRecordEvent ev)
		{
			string text;
			text="";
			switch(cmd)
			{
				case Command.ChangeChannel:
					text=(string)i.bja();
					if(ev!=null)
					{
						switch(ev.m_SetChannelType)
						{
							case ESetChildChannelMode.Satellite:
								text=(string)i.bjb();
								break;
							case ESetChildChannelMode.Terrestrial:
								text=(string)i.bjc();
								break;
						}
					}
					break;
				case Command.StartRecord:
					text=(string)i.bjd();
					break;
				case Command.StopRecord:
					text=(string)i.bje();
					break;
				case Command.PowerOff:
					text=(string)i.abs();
					break;
				case Command.StandBy:
					text=(string)i.abq();
					break;
				case Command.Hibernate:
					text=(string)i.abr();
					break;
				case Command.Exit:
					text=(string)i.abp();
					break;
			}
			return text;
		}

		/// <summary>
		/// Reverse lookup: tries every command from None to MaxCommand and returns the first whose
		/// text matches. ChangeChannel matching uses this event's m_SetChannelType, and no match
		/// gives None.
		/// </summary>
		public Command GetCommand(string text)
		{
			Command result=Command.None;
			for(Command command=Command.None; command<=MaxCommand; command++)
			{
				if(text==GetCommandText(command, this))
				{
					result=command;
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Accepts three channel-name forms. A name wrapped in the same delimiter is looked up by
		/// its inner text (number 0) in the first channel tree. A name with the ID prefix and
		/// suffix is parsed straight into ID. Anything else is parsed as a channel number, so "5"
		/// becomes FindChannel(5, ""). Returns false for a null name, no tree, no matching channel
		/// node or a non-numeric name.
		/// </summary>
		public bool GetChannelID(
			ref CChannelID ID)
		{
			if(((m_ChannelName!=(null))))
			{
				if((m_ChannelName.StartsWith(((string)i.xb()))))
				{
					if((m_ChannelName.EndsWith(((string)i.xb()))))
					{
						ChannelTreeRoot tree=NavigationData._m.GetFirstTreeCommonList();
						if(tree!=null)
						{
							CommonListElem node=
								tree.FindChannel(
									0, 
									m_ChannelName.Substring(1, m_ChannelName.Length-2));
							if(((node!=null)
								&&node.Type==CommonListElem.EType.CurrentTreeChannel))
							{
								ID=(node.GetChannel().m_ID);
								return true;
							}
						}
					}
				}
				else if((m_ChannelName.StartsWith(((string)i.biu()))))
				{
					if((m_ChannelName.EndsWith(((string)i.biz()))))
					{
						ID.PutFromString((m_ChannelName));
						return true;
					}
				}
				else
				{
					try
					{
						int number=(int.Parse(m_ChannelName));
						ChannelTreeRoot tree=NavigationData._m.GetFirstTreeCommonList();
						if(tree!=null)
						{
							CommonListElem node=
								tree.FindChannel(
									number, 
									"");
							if(((node!=null)
								&&node.Type==CommonListElem.EType.CurrentTreeChannel))
							{
								ID=(node.GetChannel().m_ID);
								return true;
							}
						}
					}
					catch(Exception)
					{
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Looks up the plugin action registered under the command's text; None looks up "".
		/// </summary>
		public static ActionItem GetActionByCommand(
			SchedulerRecordEvent.Command finishCommand, 
			SchedulerRecordEvent ev)
		{
			return (PluginManager._m.GetAction(GetCommandText(finishCommand, ev)));
		}
		/// <summary>
		/// If start and finish fall on the same calendar day, the finish shows only its time (for
		/// example, a date and 20:00:00, then 21:00:00). Otherwise both ends get a full date.
		/// </summary>
		public string ToDateTimeString()
		{
			if(((((((m_StartTime.Year!=m_FinishTime.Year))||((m_StartTime.Month!=m_FinishTime.Month))))||((
				m_StartTime.Day!=m_FinishTime.Day)))))
			{
				return (m_StartTime.ToShortDateString()+((string)i.qh())+m_StartTime.ToLongTimeString()+((
					string)i.ayh())+m_FinishTime.ToShortDateString()+((string)i.qh())+m_FinishTime.ToLongTimeString());
			}
			return ((m_StartTime.ToShortDateString()+((string)i.qh())+m_StartTime.ToLongTimeString()+((string)i.ayh())+m_FinishTime.ToLongTimeString()));
		}

		/// <summary>
		/// Expects m_ChannelName to be non-null. An ID-form channel name is shown as the stored
		/// channel caption wrapped in delimiters when the ID resolves, and as the raw name
		/// otherwise. The telecast part is added only when it is non-empty.
		/// </summary>
		public string ToInfoString()
		{
			string info;
			info="";
			string channelName;
			channelName=m_ChannelName;			
			if((m_ChannelName.StartsWith(((string)i.biu()))))
			{
				CChannelID channelID=default(CChannelID);
				if((channelID.PutFromString(m_ChannelName)))
				{
					CChannel channel=EpgStorage.GetChannelById(ref channelID);
					if((channel!=null))
					{
						channelName=((string)i.xb()+channel.m_Caption+((string)i.xb()));
					}
				}
			}
			if((((m_TelecastName??(""))!="")))
			{
				info+=((string)i.biv()+m_TelecastName+((string)i.biw()));
			}
			info+=(((string)i.qi())+Utils.Strings.GetString(((string)i.bix()))+((string)i.qi())+channelName+((string)i.qi())+Utils.Strings.GetString(((string)i.biy())));
			return info;
		}
		public override string ToString()
		{
			return (ToDateTimeString()+((string)i.qi())+ToInfoString());
		}		
		
		/// <summary>
		/// Removes the external task, then performs the current stage and advances m_stage, whether
		/// or not the action exists or succeeds. Stage 3 with no finish command returns true
		/// without running anything. Stage 4 and beyond do nothing and return false.
		/// </summary>
		public override bool Execute()
		{
			bool result=false;
			ActionItem action=null;
			string actionParam=null;
			EpgStorage._m.m_MsScheduler.DeleteTask(MsSchedulerID);
			switch(m_stage)
			{
				case 0:
					action=(GetActionByCommand(Command.ChangeChannel, 
						(this)));
					actionParam=m_ChannelName;
					m_stage++;
					break;
				case 1:
					action=(GetActionByCommand(Command.StartRecord, 
						(
						this)));
					actionParam=m_FileName;
					m_stage++;
					break;
				case 2:
					action=(GetActionByCommand(Command.StopRecord, 
						(this)));
					m_stage++;
					break;
				case 3:
					if(((m_FinishCommand!=(Command.None))))
					{
						action=(GetActionByCommand(m_FinishCommand, 
							(this)));
					}
					else
					{
						result=(true);
					}
					m_stage++;
					break;
			}
			if(((action!=(null))))
			{
				// result is true only when action is null, so the OR never skips running an
				// action. Stages without a parameter (stop record and finish command) call the
				// parameterless Execute.
				result=(result||((((
					actionParam!=(null)))) ? 
					action.Execute(actionParam) :
						action.Execute()));
			}
			return result;
		}
		/// <summary>
		/// Restoring m_stage lets a saved event resume mid-sequence. The finish command is turned
		/// back from its text through GetCommand. Any exception, including a bad integer or date,
		/// gives false, and fields already set stay changed.
		/// </summary>
		public override bool Load(
			SchedulerEvent.EventParam[] param)
		{
			bool result;
			try
			{
				foreach(SchedulerEvent.EventParam item in param)
				{
					string name=item.Name;
					if(name==(string)i.bil())
					{
						m_stage=(int.Parse(item.Value));
					}
					else if(name==(string)i.bim())
					{
						m_StartTime=(DateTime.Parse(
							item.Value));
					}
					else if(name==(string)i.bin())
					{
						m_FinishTime=(DateTime.Parse(
							item.Value));
					}
					else if(name==(string)i.bio())
					{
						m_ChannelName=item.Value;
					}
					else if(name==(string)i.bip())
					{
						m_TelecastName=item.Value;
					}
					else if(name==(string)i.biq())
					{
						m_FileName=item.Value;
					}
					else if(name==(string)i.bir())
					{
						m_FinishCommand=GetCommand(item.Value);
					}
					else if(name==(string)i.bis())
					{
						m_MsSchedulerID=item.Value;
					}
					else if(name==(string)i.bit())
					{
						m_SetChannelType=(
							ESetChildChannelMode)(Utils.
							ParseInt(
							item.Value));
					}
				}
				result=true;
			}
			catch
			{
				result=false;
			}
			return result;
		}
		public override SchedulerEvent.EventParam[] Save()
		{
			// Writes nine entries in fixed order. The finish command is stored as its text with a
			// null event, so a ChangeChannel finish command is written with its default name.
			SchedulerEvent.EventParam[] result=new SchedulerEvent.EventParam[9];
			result[0].Name=(string)i.bil();
			result[0].Value=m_stage.ToString();
			result[1].Name=(string)i.bim();
			result[1].Value=m_StartTime.ToString();
			result[2].Name=(string)i.bin();
			result[2].Value=m_FinishTime.ToString();
			result[3].Name=(string)i.bio();
			result[3].Value=m_ChannelName;
			result[4].Name=(string)i.bip();
			result[4].Value=m_TelecastName;
			result[5].Name=(string)i.biq();
			result[5].Value=m_FileName;
			result[6].Name=(string)i.bir();
			result[6].Value=(GetCommandText((m_FinishCommand), null));
			result[7].Name=(string)i.bis();
			result[7].Value=m_MsSchedulerID;
			result[8].Name=(string)i.bit();
			result[8].Value=(((int)m_SetChannelType).ToString());
			return result;
		}
		/// <summary>
		/// Start 20:00 and finish 21:00 give 20:00, then 20:00:03, 21:00 and 21:00 as the stages
		/// advance; completed events also report the finish time.
		/// </summary>
		public override DateTime Time
		{
			get
			{
				switch(m_stage)
				{
					case 0:
						return (m_StartTime);
					case 1:
						return (((m_StartTime.AddSeconds(3))));
					case 2:
						return (m_FinishTime);
					case 3:
						return (m_FinishTime);
				}
				return (m_FinishTime);
			}
		}
		public override bool IsCompleted
		{
			get
			{
				return (m_stage>=(4));
			}
		}
		public override string MsSchedulerID
		{
			get
			{
				return m_MsSchedulerID;
			}
			set
			{
				m_MsSchedulerID=value;
			}
		}
	}
	
	/// <summary>
	/// Each Hashtable is used as a set keyed by channel ID string, and every value is true. Until
	/// Init runs, every filter except ShowAll rejects all channels.
	/// </summary>
	public class ChannelTreeProcessing
	{
		/// <summary>
		/// Defaults to ShowAll, the enum's zero value.
		/// </summary>
		public ChannelFilter m_channelFilter;
		protected Hashtable m_curProviderChannels=new Hashtable();
		protected Hashtable m_curPageChannels=new Hashtable();
		protected Hashtable m_curTreeFolderChannels=new Hashtable();

		/// <summary>
		/// The tree is processed only if its parameters mark it as holding channels. With no
		/// current channel, the provider and folder sets stay empty.
		/// </summary>
		private void LoadCurrentTree(
			) 
		{
			ChannelTreeRoot tree=NavigationData._m.GetFirstTreeCommonList();
			CChannel currentChannel=null;
			if(EpgStorage._m.CurrentChannel!=(null))
			{
				CChannelID channelID=(EpgStorage._m.CurrentChannel.m_ChannelID);
				currentChannel=EpgStorage.GetChannelById(ref channelID);
			}
			if((((tree!=(null))
				&&tree.m_Parameters.IsChannels())))
			{
				ProcessNodes(tree.Nodes, currentChannel);
			}
		}
		
		/// <summary>
		/// Recurses only into opened subfolders. Every channel node reached goes into the page set,
		/// and those sharing the current channel's network name go into the provider set. If the
		/// current channel sits directly in this list, every channel directly in this list goes
		/// into the folder set. For example, a list with channels X and current Y plus an opened
		/// subfolder holding Z gives page {X,Y,Z} and folder {X,Y}.
		/// </summary>
		private void ProcessNodes(
			CommonList nodes, 
			CChannel currentChannel)
		{
			bool currentFound=false;
			foreach(CommonListElem node in nodes)
			{
				switch(node.Type)
				{
					case CommonListElem.EType.CurrentTreeChannel:
						string channelKey
							=node.GetChannel().m_ID.GetAsString();
						if((((currentChannel!=(null))
							&&(node.GetChannel().m_ID.CompareID(
								currentChannel.m_ID)==0))))
						{
							currentFound=(true);
						}
						if((((currentChannel!=(null))
							&&(node.GetChannel().m_NetworkName==
							currentChannel.m_NetworkName))))
						{
							m_curProviderChannels[channelKey]=true;
						}
						m_curPageChannels[channelKey]=true;
						break;
					case CommonListElem.EType.OpenedSubTreeFolder:
						ProcessNodes((node.GetSubList()), currentChannel);
						break;
				}
			}
			if((currentFound))
			{
				foreach(CommonListElem node in nodes)
				{
					if((node.Type==CommonListElem.EType.CurrentTreeChannel))
					{
						m_curTreeFolderChannels[node.GetChannel().m_ID.GetAsString()]=true;
					}
				}
			}
		}		
		public enum ChannelFilter
		{
			ShowAll=0, 
			CurrentProvider=1, 
			CurrentPage=2, 
			CurrentTreeFolder=3
		}
		
		public ChannelTreeProcessing()
		{
		}
		
		
		public void Init()
		{
			m_curProviderChannels.Clear();
			m_curPageChannels.Clear();
			m_curTreeFolderChannels.Clear();
			LoadCurrentTree();
		}
		/// <summary>
		/// An unrecognised filter value rejects the channel.
		/// </summary>
		public bool ValidateChannel(
			EpgChannelData channelData)
		{
			
			string channelKey
				=channelData.m_ChannelID.GetAsString();
			switch(m_channelFilter)
			{
				case ChannelFilter.ShowAll:
					return (true);
				case ChannelFilter.CurrentProvider:
					return
						(
						m_curProviderChannels.ContainsKey(channelKey));
				case ChannelFilter.CurrentPage:
					return
						(
						m_curPageChannels.ContainsKey(channelKey));
				case ChannelFilter.CurrentTreeFolder:
					return
						(
						m_curTreeFolderChannels.ContainsKey(channelKey));
			}
			return false;
		}
	}
}
