/*
 * Defines the scheduler's data types: Item entries for records, reminders and commands with their
 * timing, channel and repeat settings, plus static delegate hooks on List through which the
 * scheduler reaches the host application. The native side is modeled by opaque fixed-size structs
 * whose Size values set the byte layout passed across the interop boundary. An Item comes either
 * from a native SItem through FromUnmanaged or from one of its value constructors. List.Done
 * releases the native scheduler held in hc and then clears hc.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using BaseTypes;
using ProviderParams = BaseEngine.ProviderParams;
using MinoBex;
using sm_Modules;

namespace Win.Scheduler
{
  public enum ESchedulerMode {Simple = 0, MsScheduler = 1, Service_Client=2 };

  public class SInitParams
  {
    public string m_DataPath = null;
    public bool m_PipMode = false;
    public ESchedulerMode m_Mode = ESchedulerMode.Simple;
    public string m_Login = null;
    public string m_Password = null;
    public bool m_bIsAccessProblem = false;
  };

  public enum ECommand { None=0, ChangeChannel=1, PowerOff=4, StandBy=5, Hibernate=6, Exit=7 };
  public enum EError { None=0, OK=1, Error=-2, MsScheduler=-3, SetChannelError=-100, StartRecordError=-101, StopRecordError=-102 };
  public enum EType { Command=1, Record=2, Reminder=3 };
  public enum EStage { NotYetStarted=0, ChannelChanged2=2, Completed=5 };
  public enum EPeriod { Once=0, EveryDay=1, EveryWeek=2 };
  public enum ESetChannelMode { Normal=0, Child=2, BackgroundRecord=3, Background2=6, NormalAndMute=100 };

  //=========================================================
  public unsafe partial class Item
  {
    public EType m_Type;
    public int m_ID;
    public EStage m_Stage;
    public DateTime m_UtcStartTime;
    public TimeSpan m_Duration;

    public string m_Name;

    public string m_FileName; // для направления записи

    public ECommand m_FinishCommand;

    public ChannelID m_ChannelID;
    public List<ProviderParams> m_DiseqTreeItems;
    public ESetChannelMode m_SetChannelType;

    public string m_MsSchedulerID;

    public EPeriod m_Period;
    /// <summary>
    /// Both value constructors leave this null, which goes with the one-shot EPeriod.Once they set.
    /// </summary>
    public int[] m_PeriodDays;
    public DateTime m_UtcEndPeriodDateTime;

    public DateTime m_UtcNextExecute, m_UtcLastExecute;
    public EError m_LastExecuteResult;

    public bool m_bDisabled;

    /// <summary>
    /// Fills the item from a native SItem; the ok flag pointer is passed through to FromUnmanaged.
    /// </summary>
    internal Item(ProgScheduler.SItem* it, bool* ok)
    {
      // Created before FromUnmanaged so that call can add entries to it.
      m_DiseqTreeItems = new List<ProviderParams>();
      FromUnmanaged(it, ok);
    }

    /// <summary>
    /// Builds a new one-shot item with ID 0, a zero duration, an empty file name and channel SID 0.
    /// </summary>
    public Item(EType type, DateTime start)
    {
      m_ID = 0;
      m_Type = type;
      m_Stage = EStage.NotYetStarted;
      m_UtcStartTime = start;
      m_Duration = TimeSpan.FromTicks(0);
      m_ChannelID.m_SID = 0;
      m_DiseqTreeItems = new List<ProviderParams>();
      m_FinishCommand = ECommand.None;
      m_FileName = "";
      m_Name = null;
      m_MsSchedulerID = null;

      m_SetChannelType = ESetChannelMode.Normal;
      m_Period = EPeriod.Once;
      // DateTime.MinValue is the value both value constructors give for an unset end of the repeat
      // period.
      m_UtcEndPeriodDateTime = DateTime.MinValue;
      m_PeriodDays = null;
    }
    //----------------
    public Item(DateTime start, TimeSpan duration, ChannelID channel, string caption, string file_name )
    {
      m_ID = 0;
      m_Type = EType.Record;
      m_Stage = EStage.NotYetStarted;
      m_UtcStartTime = start;
      m_Duration = duration;
      m_ChannelID = channel;
      m_DiseqTreeItems = new List<ProviderParams>();
      m_FinishCommand = ECommand.None;
      m_FileName = file_name;
      m_Name = caption;
      m_MsSchedulerID = null;

      m_SetChannelType = ESetChannelMode.Normal;
      m_Period = EPeriod.Once;
      m_UtcEndPeriodDateTime = DateTime.MinValue;
      m_PeriodDays = null;
    }
    //-------------------
    public void Assign(Item sr)
    {
      m_UtcStartTime = sr.m_UtcStartTime;
      m_Duration = sr.m_Duration;
      m_ChannelID = sr.m_ChannelID;
      m_DiseqTreeItems = sr.m_DiseqTreeItems;
      m_FinishCommand = sr.m_FinishCommand;
      m_FileName = sr.m_FileName;
      m_Name = sr.m_Name;
      m_SetChannelType = sr.m_SetChannelType;

      m_Period = sr.m_Period;
      m_UtcEndPeriodDateTime = sr.m_UtcEndPeriodDateTime;
      m_PeriodDays = sr.m_PeriodDays;
      m_bDisabled = sr.m_bDisabled;
    }
    //----------------
    public string GetIDAsString()
    {
      // ID 0 marks an item not yet saved, so it shows no number; ID 5 gives "#5".
      return (this.m_ID == 0) ? string.Empty : string.Format("#{0}", this.m_ID);
    }
  };//class Item
  //=========================================================
  public struct STimeInterval
  {
    public ChannelID m_ChannelID;
    public DateTime m_UtcStart, m_UtcEnd;
    public EType m_Type;
    public int m_ItemID;
  };
  //---------------
  public class SReminderParams
  {
    public ChannelID m_ChannelID;
    public string m_Text;
    public DateTime m_UtcStartTime;
    public TimeSpan m_Duration;
  };
  //--------------------

  [StructLayout(LayoutKind.Sequential, Size=8)]
  struct CBackApiHalpper
  {
    long m_Data;
  }

  //---------------------------------
  public partial class List
  {
    public delegate void CSimpleEvent();
    /// <summary>
    /// Static events are shared by every scheduler user in the process.
    /// </summary>
    public static EventHandler OnUpdateSchedulerList = null;
    
    /// <summary>
    /// Each of these static hooks stays null until a handler is assigned, so a caller must check
    /// before invoking.
    /// </summary>
    public delegate object CDoCommandEvent(int sched_id, ECommand cmd, string param);
    public static CDoCommandEvent OnDoCommand = null;

    public delegate MinoBex.CGraph CSetChannelEvent(int sched_id, ESetChannelMode mode, BaseTypes.ChannelID id, List<BaseEngine.ProviderParams> diseqItems);
    public static CSetChannelEvent OnSetChannel = null;

    public class CStartRecordParameters
    {
      public int m_SchedulerID;
      public MinoBex.CGraph m_Graph;
      public BaseTypes.ChannelID m_ChannelID;
      public string m_FileName;
      public System.DateTime m_UtcEndOfClip;
      public ECommand m_ActionAfterFinish;
    }
    /// <summary>
    /// Takes its arguments as one CStartRecordParameters object instead of separate parameters.
    /// </summary>
    public delegate object CStartRecordEvent(Win.Scheduler.List.CStartRecordParameters parameters);
    public static CStartRecordEvent OnStartRecord = null;

    public delegate void COnError(EError er);
    public static COnError OnError = null;

    /// <summary>
    /// U1 marshals the bool result as a single byte when the delegate is called from native code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool CDoRemainderEvent(int sched_id, SReminderParams reminder);
    public static CDoRemainderEvent OnDoRemainder = null;

    //--------------------------------
    public static unsafe void Done()
    {
      // The null check lets Done be called more than once, and before any instance exists.
      if (hc != null)
      {
        IProgScheduler_DestroyInstance(hc);
        // Clearing the handle stops a later Done from destroying the same native instance twice.
        hc = null;
      }
    }
    public static void LeaveControl()
    {
      IProgScheduler_LeaveControl();
    }
  }
}

namespace ProgScheduler
{
  /// <summary>
  /// Eight bytes hold exactly one 64-bit pointer to the native scheduler object.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size=8)]
  unsafe struct IProgScheduler
  {
    void* p;
  };

  /// <summary>
  /// Opaque block sized to the native parameter structure; Size must match exactly.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size=2824)]
  struct SCreateInstanceParams
  {
    /// <summary>
    /// The single long field gives the block 8-byte alignment; 2824 is a multiple of 8.
    /// </summary>
    long m_Data;
  };

  [StructLayout(LayoutKind.Sequential, Size=604)]
  struct TSetChannelParams
  {
    /// <summary>
    /// The single int field gives the block 4-byte alignment; 604 is a multiple of 4.
    /// </summary>
    int m_Data;
  };

  [StructLayout(LayoutKind.Sequential, Size=6960)]
  struct SItem
  {
    /// <summary>
    /// Only Size matters here; the whole 6960-byte block is handed to FromUnmanaged and never read
    /// field by field in managed code.
    /// </summary>
    long m_Data;
  }

  /// <summary>
  /// Each 64-bit time is split into high and low 32-bit halves; the Type field takes four bytes.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size=40)]
  unsafe struct STimeInterval
  {
    /// <summary>
    /// Six ints take 24 bytes, m_Type 4 more and m_ItemID 4, for 32 bytes; Size=40 adds 8 trailing
    /// bytes so the struct matches the native size.
    /// </summary>
    public int m_SID;
    public int m_ONetID;
    /// <summary>
    /// Rebuilding a time means ((long)Hi &lt;&lt; 32) | (uint)Lo; the uint cast keeps a negative
    /// low half from sign-extending over the high half. Example: Hi=1, Lo=-1 gives 0x1FFFFFFFF.
    /// </summary>
    public int m_StartTimeHi;
    public int m_StartTimeLo;
    public int m_EndTimeHi;
    public int m_EndTimeLo;

    public fixed byte m_Type[4];
    public int m_ItemID;
  };

  /// <summary>
  /// Size 4030 is even, which fits the two-byte element used to fill it.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size=4030)]
  struct SReminderParams
  {
    short m_Data;
  };

  [StructLayout(LayoutKind.Sequential, Size=6008)]
  struct SRecordServiceStatus
  {
    /// <summary>
    /// The long field gives 8-byte alignment, and 6008 is a multiple of 8.
    /// </summary>
    long m_Data;
  };
}

namespace sm_Modules
{
  [StructLayout(LayoutKind.Sequential, Size=1144)]
  struct CRijndael
  {
    /// <summary>
    /// Opaque 1144-byte block with 8-byte alignment from its long field; managed code only
    /// allocates and passes it.
    /// </summary>
    long m_Data;
  }
}
