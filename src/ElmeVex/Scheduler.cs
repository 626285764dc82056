/*
 * Defines the scheduled event types that the scheduler list holds, and how each one runs, persists
 * itself and reports when it is due. Each event converts to and from name/value pairs, which the
 * scheduler writes as lines of its file. A simple event runs one named application action once and
 * is then complete. A record event is a four-stage sequence: channel change, recording start,
 * recording stop and an optional finish command. It runs one stage per Execute call, and Time
 * gives the due moment of the next stage. Both types delete their external scheduler task whenever
 * they execute.
 */
namespace ElmeVex
{
	using System;
	using System.Windows.Forms; 
	using System.Text;
	
	using ChannelDescriptor = EngineApiWrapper.ChannelDescriptor;
	using Skins = DaldeRix.Skins;
	using Format = System.String;

    /// <summary>
    /// Event of the application execution scheduler.
    /// </summary>
    public abstract class SchedulerEvent
    {      
		/// <summary>
		/// One name/value pair of an event's persisted state.
		/// </summary>
		public struct EventParam
		{
			public string	Name;
			public string	Value;
		};

		/// <summary>
		/// Runs the event's next step; the scheduler calls it when Time falls in its window and
		/// removes the event once IsCompleted is true.
		/// </summary>
		public abstract bool	Execute();
		public abstract bool	Load(EventParam[] param);
		public abstract EventParam[] Save();
        /// <summary>
        /// Due time of the next step, which the scheduler tests against its five-minute window.
        /// </summary>
        public abstract DateTime Time
		{
			get;
		}

		public abstract bool IsCompleted
		{
			get;
		}

		/// <summary>
		/// Identifier of an external scheduler task, which is deleted each time the event executes.
		/// </summary>
		public abstract string MsSchedulerID
		{
			get;
			set;
		}    
    };

	/// <summary>
	/// Simple event.
	/// </summary>
    public class SchedulerSimpleEvent: SchedulerEvent
    {
		/// <summary>
		/// Set by Execute, since a simple event runs only once.
		/// </summary>
		protected bool		m_completed;

		public string		m_Command;
		public string		m_Param;
		public System.DateTime		m_Time;
		public string		m_MsSchedulerID;

		public SchedulerSimpleEvent(System.DateTime tm, string cmd, string param)
		{
			m_Time = tm;
			m_Command = cmd;
			m_Param = param;
		}

		public SchedulerSimpleEvent()
		{
			// These defaults give an event with no command that is due now and has no external
			// task.
			m_Time = System.DateTime.Now;
			m_Command = "";
			m_Param = "";
			m_MsSchedulerID = "";
		}

		public override bool Execute()
		{
			// Marked completed before the action is looked up, so the event is removed even when
			// no action matches the command or the action fails.
			m_completed = true;
			EpgStorage._m.m_MsScheduler.DeleteTask(MsSchedulerID);

			AppAction act = AppActions._m.GetAppAction(m_Command);
			if ( act == null )
			{
				return false;
			}
			else
			{
				// For one command, matched case-insensitively, a resource suffix is appended to
				// the parameter.
				return act.Execute(m_Param + (m_Command.ToLower() == ElmeVex.Properties.Resources.RES_STR_SCHE_2 ? ElmeVex.Properties.Resources.RES_STR_SCHE_3 : ""));
			}
		}
        
		public override bool Load(EventParam[] param)
		{
			bool result;

			try
			{
				// Unrecognised names are ignored, and missing ones keep their constructor
				// defaults. A date that fails to parse makes this return false, with fields read
				// before it already set.
				foreach (EventParam p in param)
				{
					if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_4)
					{
						m_Command = p.Value;
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_5)
					{
						m_Param = p.Value;
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_6)
					{
						m_Time = System.DateTime.Parse(p.Value);
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_7)
					{
						m_MsSchedulerID = p.Value;
					}
				}
				result = true;
			}
			catch(System.Exception)
			{
				result = false;
			}

			return result;
		}

		public override EventParam[] Save()
		{
			EventParam[] result = new EventParam[4];

			result[0].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_4;
			result[0].Value = m_Command;
			result[1].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_5;
			result[1].Value = m_Param;
			result[2].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_6;
			// Written in the current culture's format, which DateTime.Parse in Load reads back.
			result[2].Value = m_Time.ToString();
			result[3].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_7;
			result[3].Value = m_MsSchedulerID;
			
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
				return this.m_MsSchedulerID;
			}
			set
			{
				this.m_MsSchedulerID = value;
			}
		}
    };

	/// <summary>
	/// The record session event.
	/// </summary>
    public partial class SchedulerRecordEvent: SchedulerEvent
    {
		/// <summary>
		/// The values run without gaps from None to Exit, which GetCommand relies on when it loops
		/// up to MaxCommand.
		/// </summary>
		public enum Command
		{
			None			= 0,
			ChangeChannel	= 1,
			StartRecord		= 2,
			StopRecord		= 3,
			PowerOff		= 4,
			StandBy			= 5,
			Hibernate		= 6,
			Exit			= 7,
		};

		/// <summary>
		/// Upper bound of GetCommand's loop, so it must stay the last enum value.
		/// </summary>
		protected const Command MaxCommand		= Command.Exit;

		/// <summary>
		/// Next step to run: 0 changes channel, 1 starts recording, 2 stops recording, 3 runs the
		/// finish command; 4 or more means completed.
		/// </summary>
		protected int		m_stage;
		public DateTime		m_StartTime;
		public DateTime		m_FinishTime;
		public string		m_ChannelName;
		public string		m_TelecastName;
		public string		m_FileName;

		public Command		m_FinishCommand;
		public string		m_MsSchedulerID;

		public SchedulerRecordEvent()
		{
			m_StartTime = System.DateTime.Now;
			// A default recording lasts one hour from now.
			m_FinishTime = m_StartTime.AddHours(1);
			m_ChannelName = "";
			m_TelecastName = "";
			m_FileName = "";
			m_FinishCommand = Command.None;
			m_MsSchedulerID = "";
			m_SetChannelType = EpgStorage.TuningSpaceType.Undefined;
		}
		
		public SchedulerRecordEvent(System.DateTime startTime, System.DateTime finishTime, string channelName, string telecastName, string fileName, Command finishCommand)
		{
			m_StartTime = startTime;
			m_FinishTime = finishTime;
			m_ChannelName = channelName;
			m_TelecastName = telecastName;
			m_FileName = fileName;
			m_FinishCommand = finishCommand;
			m_MsSchedulerID = "";
			m_SetChannelType = EpgStorage.TuningSpaceType.Undefined;
		}

		/// <summary>
		/// Returns command text for the given command.
		/// </summary>
		public static string GetCommandText(Command cmd, SchedulerRecordEvent ev)
		{
			string result = "";
			// None and any unhandled value give an empty string. The channel-change text depends
			// on ev's tuning space type, with separate texts for DVB-S and DVB-T, and falls back
			// to the generic text when ev is null or the type is anything else.
			switch (cmd)
			{
				case Command.ChangeChannel:
					result = ElmeVex.Properties.Resources.RES_STR_SCHE_8;
					if (ev != null)
					{
						switch (ev.m_SetChannelType)
						{
							case EpgStorage.TuningSpaceType.DVB_S:
								result = ElmeVex.Properties.Resources.RES_STR_SCHE_9;
								break;
                        
							case EpgStorage.TuningSpaceType.DVB_T:
								result = ElmeVex.Properties.Resources.RES_STR_SCHE_10;
								break;
						}
					}
					break;

				case Command.StartRecord:
					result = ElmeVex.Properties.Resources.RES_STR_SCHE_11;
					break;

				case Command.StopRecord:
					result = ElmeVex.Properties.Resources.RES_STR_SCHE_12;
					break;

				case Command.PowerOff:
					result = ElmeVex.Properties.Resources.RES_STR_SCHE_13;
					break;

				case Command.StandBy:
					result = ElmeVex.Properties.Resources.RES_STR_SCHE_14;
					break;

				case Command.Hibernate:
					result = ElmeVex.Properties.Resources.RES_STR_SCHE_15;
					break;

				case Command.Exit:
					result = ElmeVex.Properties.Resources.RES_STR_SCHE_16;
					break;
			}

			return result;
		}

		/// <summary>
		/// Returns command value by command text.
		/// </summary>
		public Command GetCommand(string text)
		{
			Command result = Command.None;

			// Returns the first command whose text matches. The text for None is empty, so an
			// empty string maps to None, and so does text that matches nothing. Passing this lets
			// the channel-change text for this event's tuning space match.
			for (Command i = Command.None; i <= MaxCommand; i++)
			{
				if (text == GetCommandText(i, this))
				{
					result = i;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns AppAction instance by the supplied command code.
		/// </summary>
		public static AppAction GetActionByCommand(Command finishCommand, SchedulerRecordEvent ev)
		{
			return AppActions._m.GetAppAction(GetCommandText(finishCommand, ev));
		}

		/// <summary>
		/// Converts event date & time to string.
		/// </summary>
		public string ToDateTimeString()
		{
			// Compares the dates field by field; e.g. 23:00 on one day to 01:00 the next shows
			// both dates, while 20:00 to 21:00 on the same day shows the date once.
			if ((m_StartTime.Year != m_FinishTime.Year) || (m_StartTime.Month != m_FinishTime.Month) || (m_StartTime.Day != m_FinishTime.Day))
			{
				return m_StartTime.ToShortDateString() + ElmeVex.Properties.Resources.RES_STR_SCHE_17 + m_StartTime.ToLongTimeString() + ElmeVex.Properties.Resources.RES_STR_SCHE_18 + m_FinishTime.ToShortDateString() + ElmeVex.Properties.Resources.RES_STR_SCHE_17 + m_FinishTime.ToLongTimeString();
			}
			else
			{
				return m_StartTime.ToShortDateString() + ElmeVex.Properties.Resources.RES_STR_SCHE_17 + m_StartTime.ToLongTimeString() + ElmeVex.Properties.Resources.RES_STR_SCHE_18 + m_FinishTime.ToLongTimeString();					
			}
		}

		/// <summary>
		/// Converts event  info to the string.
		/// </summary>
		public string ToInfoString()
		{
            string result = ""; 
			string channelName = m_ChannelName;
			// A channel name with this prefix encodes a channel UID. If it parses and the channel
			// is found, the channel's ID between two resource delimiters replaces the raw name.
			if ( m_ChannelName.StartsWith(ElmeVex.Properties.Resources.RES_STR_SCHE_19) == true )
			{
				EpgStorage.TuningSpaceChannelUid uid = new EpgStorage.TuningSpaceChannelUid();
				if ( uid.Parse(m_ChannelName) == true )
				{
					ChannelDescriptor chd = EpgStorage.GetChannelById(ref uid);
					if ( chd != null )
					{
						channelName = ElmeVex.Properties.Resources.RES_STR_SCHE_20+chd.m_Id+ElmeVex.Properties.Resources.RES_STR_SCHE_20;
					}
				}
			}

			// Appending an empty string turns a null name into an empty one, so the telecast part
			// is left out when the name is null or empty.
			if ( (m_TelecastName + "") != "" )
			{
				result += ElmeVex.Properties.Resources.RES_STR_SCHE_21 + m_TelecastName + ElmeVex.Properties.Resources.RES_STR_SCHE_22;
			}
			result += ElmeVex.Properties.Resources.RES_STR_SCHE_23 + Common.LangRes.Strings.GetString(ElmeVex.Properties.Resources.RES_STR_SCHE_24) + ElmeVex.Properties.Resources.RES_STR_SCHE_23 + channelName +ElmeVex.Properties.Resources.RES_STR_SCHE_23 + Common.LangRes.Strings.GetString(ElmeVex.Properties.Resources.RES_STR_SCHE_25) + ElmeVex.Properties.Resources.RES_STR_SCHE_26;
			
            return result;
		}

		/// <summary>
		/// Default event <see cref="ToString"/> method.
		/// </summary>
		public override string ToString()
		{
			return ToDateTimeString()+ElmeVex.Properties.Resources.RES_STR_SCHE_23+ToInfoString();
		}

		/// <summary>
		/// Executes the event code.
		/// </summary>
		public override bool Execute()
		{
			bool result = false;
			AppAction act = null;
			string param = null;

			// The external task is deleted on every stage, not only the first.
			EpgStorage._m.m_MsScheduler.DeleteTask(MsSchedulerID);

			// Each call runs one stage and advances m_stage, which moves Time on. Once m_stage
			// reaches 4, further calls run nothing and return false.
			switch (m_stage)
			{
				case 0:
					act = GetActionByCommand(Command.ChangeChannel, this);
					param = m_ChannelName;
					m_stage++;
					break;

				case 1:
					act = GetActionByCommand(Command.StartRecord, this);
					param = m_FileName;
					m_stage++;
					break;

				case 2:
					act = GetActionByCommand(Command.StopRecord, this);
					m_stage++;
					break;

				case 3:
					if (m_FinishCommand != Command.None)
					{
						act = GetActionByCommand(m_FinishCommand, this);
					}
					else
					{
						// With no finish command the last stage counts as a success without
						// running anything.
						result = true;
					}
					m_stage++;
					break;
			}

			if (act != null)
			{
				// Only the channel-change and record-start stages pass a parameter; the others
				// call the action's parameterless Execute. If no action is found the result stays
				// false, but the stage has already advanced.
				result |= (param != null ? act.Execute(param) : act.Execute());
			}

			return result;
		}

		public override bool Load(EventParam[] param)
		{
			bool result;

			try
			{
				// Unknown names are ignored. If the stage, a date or the channel type fails to
				// parse, this returns false and fields read earlier stay set.
				foreach (EventParam p in param)
				{
					if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_27)
					{
						m_stage = int.Parse(p.Value);
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_28)
					{
						m_StartTime = System.DateTime.Parse(p.Value);
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_29)
					{
						m_FinishTime = System.DateTime.Parse(p.Value);
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_30)
					{
						m_ChannelName = p.Value;
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_31)
					{
						m_TelecastName = p.Value;
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_32)
					{
						m_FileName = p.Value;
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_33)
					{
						// The finish command is stored as text and mapped back to the enum, so
						// text that matches no command becomes None.
						m_FinishCommand = GetCommand(p.Value);
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_34)
					{
						m_MsSchedulerID = p.Value;
					}
					else if (p.Name == ElmeVex.Properties.Resources.RES_STR_SCHE_35)
					{
						m_SetChannelType = (EpgStorage.TuningSpaceType)int.Parse(p.Value);
					}
				}
				result = true;
			}
			catch
			{
				result = false;
			}

			return result;
		}

		public override EventParam[] Save()
		{
			EventParam[] result = new EventParam[9];

			result[0].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_27;
			result[0].Value = m_stage.ToString();
			result[1].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_28;
			result[1].Value = m_StartTime.ToString();
			result[2].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_29;
			result[2].Value = m_FinishTime.ToString();
			result[3].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_30;
			result[3].Value = m_ChannelName;
			result[4].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_31;
			result[4].Value = m_TelecastName;
			result[5].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_32;
			result[5].Value = m_FileName;
			result[6].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_33;
			// Saved with a null event, so this is always the generic command text, which
			// GetCommand maps back in Load.
			result[6].Value = GetCommandText(m_FinishCommand, null);
			result[7].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_34;
			result[7].Value = m_MsSchedulerID;
			result[8].Name = ElmeVex.Properties.Resources.RES_STR_SCHE_35;
			// The tuning space type is stored as its integer value and cast back in Load.
			result[8].Value = ((int)m_SetChannelType).ToString();
			
			return result;
		}

        public override DateTime Time
		{
			get
			{
				switch (m_stage)
				{
					case 0:		return m_StartTime;
					// Recording starts three seconds after the channel change is due, so the two
					// run in that order within the scheduler's window.
					case 1:		return m_StartTime.AddSeconds(3);
					// Stop and finish are both due at m_FinishTime; because a scheduler pass runs
					// each event at most once, the finish command runs on a later pass after the
					// stop.
					case 2:		return m_FinishTime;
					case 3:		return m_FinishTime;
					default:	return m_FinishTime;
				}
			}
		}
		
		public override bool IsCompleted
		{
			get
			{
				return m_stage >= 4;
			}
		}

		public override string MsSchedulerID
		{
			get
			{
				return this.m_MsSchedulerID;
			}
			set
			{
				this.m_MsSchedulerID = value;
			}
		}
    };
}
