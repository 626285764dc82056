/*
 * Samples system and application statistics into point histories that a scrolling status chart
 * draws. Each Base subclass turns one reading per TakeNext call into a point, usually a 0..1
 * fraction, and a caption. AddPoint trims each history to Manager.MaxWidth, the summed working
 * width of all screens. Static fields carry data between classes: Manager.InitBeforStep copies the
 * current tuner signal state and network flag into Base, and ProcessCpuUsage.m_EngineProcessID and
 * CacheUsage.g_CacheUsege100 are set from outside. One shared PerformanceCounterLocalization
 * resolves counter names, and Manager.Load and Save persist each indicator's Enabled flag per
 * form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using System.Diagnostics;

using BaseTypes;
using BaseEngine;

namespace ElmeVex.StatusForm.Indicators
{
  /// <summary>
  /// Resolves the category and counter names needed to build PerformanceCounter objects by reading
  /// the names listed under the registry's current-language Perflib key, with English fallbacks.
  /// </summary>
  class PerformanceCounterLocalization
  {
    internal enum ENames { None, Processor, PersentProcessor, Process }
    /// <summary>
    /// Filled by the first GetLocalName call and never rebuilt; null means not loaded yet.
    /// </summary>
    Dictionary<ENames, string> m_Map = null;

    /// <summary>
    /// Keeps the first caption stored for a name, so names read from the registry win over the
    /// fallbacks added afterwards.
    /// </summary>
    void SafeAddKey( ENames name, string caption )
    {
      if ( !m_Map.ContainsKey( name ) )
      {
        m_Map.Add( name, caption );
      }
    }
    /// <summary>
    /// Returns the cached caption for name, or an empty string for ENames.None or any name without
    /// an entry.
    /// </summary>
    internal string GetLocalName( ENames name )
    {
      if ( m_Map == null )
      {
        string[] acoll = null;
        // Any failure here, such as a missing key or a value that is not a string array, is
        // swallowed and leaves acoll null, so only the fallback names are used.
        try
        {
          Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Perflib\CurrentLanguage" );
          acoll = (string[])key.GetValue( "Counter", "" );
          key.Close();
        }
        catch
        {
        }

        m_Map = new Dictionary<ENames, string>();

        if ( acoll != null )
        {
          // The value alternates index and name entries. last_name remembers a recognised index so
          // the very next entry is stored as its caption, and then scanning resets. Example: the
          // entries "238" then a name store that name for Processor.
          ENames last_name = ENames.None;
          foreach ( string data in acoll )
          {
            if ( last_name == ENames.None )
            {
              switch ( data.Trim() )
              {
                case "6":
                  last_name = ENames.PersentProcessor;
                  break;
                case "238":
                  last_name = ENames.Processor;
                  break;
                case "230":
                  last_name = ENames.Process;
                  break;
              }
            }
            else
            {
              SafeAddKey( last_name, data.Trim() );
              last_name = ENames.None;
            }
          }
        }

        // Default names for case , when data in regestry is corupted
        SafeAddKey( ENames.Processor, "Processor Information" );
        SafeAddKey( ENames.PersentProcessor, "% Processor Time" );
        SafeAddKey( ENames.Process, "Process" );
      }

      return ( m_Map.ContainsKey( name ) ) ? m_Map[name] : "";
    }
  }

  /// <summary>
  /// Common state of one chart indicator: colour, on/off flag, caption and point history.
  /// Subclasses override TakeNext to sample, IsWorking to hide themselves, and GetPointValue to
  /// rescale stored points.
  /// </summary>
  class Base
  {
    /// <summary>
    /// Written by Manager.InitBeforStep and read by every signal-based indicator; null until that
    /// call or when no state is returned.
    /// </summary>
    public static SignalInfo _SignalInfo = null;
    public static bool _IsNetwork = false;

    /// <summary>
    /// One shared instance, so all indicators share a single name map and the registry is read
    /// once.
    /// </summary>
    protected static PerformanceCounterLocalization g_PerfLoc = new PerformanceCounterLocalization();
    public Color Color;

    protected SignalInfo GetCurrentSignalState()
    {
      return _SignalInfo;
    }

    protected bool IsNetwork()
    {
      return _IsNetwork;
    }

    /// <summary>
    /// Persisted per form by Manager.Load and Save; each subclass sets its own default in its
    /// constructor.
    /// </summary>
    public bool Enabled = true;
    public List<float> Points = new List<float>();
    public string Caption = "";

    public Base( Color c )
    {
      Color = c;
    }

    public virtual bool IsWorking()
    {
      return true;
    }

    /// <summary>
    /// Points are stored as fractions of full chart height unless a subclass rescales them here;
    /// index 0 is the oldest point.
    /// </summary>
    public virtual float GetPointValue( int index )
    {
      return Points[index];
    }


    /// <summary>
    /// Example: with two 1920-pixel screens MaxWidth is 3840, so adding the 3841st point drops the
    /// oldest and the history never holds more than could be drawn.
    /// </summary>
    protected void AddPoint( float v )
    {
      Points.Add( v );
      if ( Points.Count > Manager.MaxWidth )
      {
        Points.RemoveAt( 0 );
      }
    }

    public virtual void TakeNext()
    {
    }

    public virtual string GetMenuCaption()
    {
      return "";
    }

    public virtual string GetConfigID()
    {
      return "";
    }
  }

  class CpuUsage : Base
  {
    /// <summary>
    /// Static, so every CpuUsage instance shares one counter and one error flag; once construction
    /// fails the indicator stops sampling for good.
    /// </summary>
    private static PerformanceCounter m_CpuUsage;
    private static bool m_bError;

    public CpuUsage()
      : base( Color.Red )
    { }

    public override string GetMenuCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString( "Indicator_SystemCpuUsage" );
    }

    public override string GetConfigID()
    {
      return "SystemCpuUsage";
    }

    /// <summary>
    /// The first call only creates the counter and records no point; later calls read it. Example:
    /// a reading of 37.46 adds point 0.3746 and the caption "sys.cpu: 37.5%".
    /// </summary>
    public override void TakeNext()
    {
      float cpu = 0;
      if ( m_bError ) return;

      if ( m_CpuUsage == null )
      {
        try
        {
          // Machine-wide total across all processors, opened read-only with the localized names.
          m_CpuUsage = new PerformanceCounter( 
            g_PerfLoc.GetLocalName( PerformanceCounterLocalization.ENames.Processor ), 
            g_PerfLoc.GetLocalName( PerformanceCounterLocalization.ENames.PersentProcessor ), "_Total", true );
        }
        catch
        {
          Caption = "Error!";
          m_bError = true;
        }
      }
      else
      {
        cpu = m_CpuUsage.NextValue();
        AddPoint( cpu / 100 );
        Caption = String.Format( "sys.cpu: {0}%", (float)System.Math.Round( cpu, 1 ) );
      }
    }
  }

  class ProcessCpuUsage : Base
  {
    /// <summary>
    /// A process's processor-time counter can exceed 100 on multi-core machines, so readings are
    /// divided by this count to give a share of the whole machine.
    /// </summary>
    private int m_ProcessorsCount = System.Environment.ProcessorCount;

    private static PerformanceCounter m_ProcessUsage;
    private static PerformanceCounter m_EngineProcessUsage;
    private static int m_LastEngineProcessID;
    private static bool m_bError;
    /// <summary>
    /// Set from outside; a nonzero value adds that process's CPU to the application total, and
    /// MemoryUsage reads it too.
    /// </summary>
    public static int m_EngineProcessID;

    public ProcessCpuUsage()
      : base( Color.Purple )
    { }

    public override string GetMenuCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString( "Indicator_AppCpuUsage" );
    }

    public override string GetConfigID()
    {
      return "AppCpuUsage";
    }

    public override void TakeNext()
    {
      float cpu = 0;
      if ( !m_bError )
      {
        try
        {
          // A new engine counter is built only when the ID changes, so repeated calls with the
          // same ID reuse the existing one.
          if ( m_EngineProcessID != 0 && ( m_LastEngineProcessID != m_EngineProcessID ) )
          {
            m_LastEngineProcessID = m_EngineProcessID;
            Process process = Process.GetProcessById( m_EngineProcessID );
            if ( process != null )
            {
              m_EngineProcessUsage = new PerformanceCounter(
                g_PerfLoc.GetLocalName( PerformanceCounterLocalization.ENames.Process ),
                g_PerfLoc.GetLocalName( PerformanceCounterLocalization.ENames.PersentProcessor ), process.ProcessName, true );
            }
          }

          if ( m_ProcessUsage == null )
          {
            string ProcessName = Process.GetCurrentProcess().ProcessName;

            string Processor = g_PerfLoc.GetLocalName( PerformanceCounterLocalization.ENames.Process );
            string PersentProcessor = g_PerfLoc.GetLocalName( PerformanceCounterLocalization.ENames.PersentProcessor );

            // The call that creates this counter ends here without adding a point, so the line
            // starts one step later.
            m_ProcessUsage = new PerformanceCounter( Processor, PersentProcessor, ProcessName, true );
            return;
          }

          // Example: on 8 processors, readings of 200 for this process and 40 for the engine give
          // 25 + 5 = 30, stored as point 0.30.
          cpu = m_ProcessUsage.NextValue() / m_ProcessorsCount;
          if ( m_EngineProcessUsage != null )
          {
            cpu += m_EngineProcessUsage.NextValue() / m_ProcessorsCount;
          }
        }
        catch
        {
          // After any failure the counters are no longer read, but each later call still adds a
          // zero point so the line keeps moving.
          cpu = 0;
          Caption = "Error!";
          m_bError = true;
        }
      }

      AddPoint( cpu / 100 );
      Caption = String.Format( "app.cpu: {0}%", (float)System.Math.Round( cpu, 1 ) );
    }
  }

  class MemoryUsage : Base
  {
    /// <summary>
    /// Installed memory shifted right by 20 bits, that is divided by 1,048,576, the same unit that
    /// size is converted to below.
    /// </summary>
    private Double TotalMemory;
    System.Diagnostics.Process m_EngineProcess = null;

    public MemoryUsage()
      : base( Color.RoyalBlue )
    {
      TotalMemory = CommonWin32.Win32Gui.GetSystemMemorySize() >> 20;
      // Off by default; Manager.Load may turn it on.
      Enabled = false;
    }

    public override string GetMenuCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString( "Indicator_Memory" );
    }

    public override string GetConfigID()
    {
      return "MemoryUsage";
    }

    public override void TakeNext()
    {
      // Working set of this process plus, when an engine process ID is set, that process's; the
      // Process object is fetched again only when the ID changes.
      long size = Process.GetCurrentProcess().WorkingSet64;
      if ( ProcessCpuUsage.m_EngineProcessID != 0 && (
        m_EngineProcess == null || ( m_EngineProcess.Id != ProcessCpuUsage.m_EngineProcessID ) ) )
      {
        m_EngineProcess = System.Diagnostics.Process.GetProcessById( ProcessCpuUsage.m_EngineProcessID );
      }
      if ( m_EngineProcess != null ) size += m_EngineProcess.WorkingSet64;

      size >>= 20;

      // Example: 300 + 200 = 500 units against a TotalMemory of 16384 plots at about 0.03.
      AddPoint( (float)( size / TotalMemory ) );
      Caption = String.Format( "mem: {0}MB", (int)size );
    }
  }

  // sigstate

  class SignalLevel : Base
  {
    public SignalLevel()
      : base( Color.Yellow )
    {
      Enabled = true;
    }

    public override string GetMenuCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString( "Indicator_Signal_Level" );
    }

    public override string GetConfigID()
    {
      return "SignalLevel";
    }

    /// <summary>
    /// Hidden on network devices, where NetworkTraffic is the working indicator instead.
    /// </summary>
    public override bool IsWorking()
    {
      return !IsNetwork();
    }

    public override void TakeNext()
    {
      SignalInfo ss = GetCurrentSignalState();
      // No point is added while no signal state exists, so the history only grows with real
      // readings.
      if ( ss == null ) return;

      if ( IsNetwork() )
      {
        // On a network device the caption is cleared and no point is added.
        Caption = "";
      }
      else
      {
        int level = ss.LevelOrQuality;
        AddPoint( (float)level / 100 );
        Caption = String.Format( "l: {0}%", level );
      }
    }
  }

  class SignalQuality : Base
  {
    public SignalQuality()
      : base( Color.YellowGreen )
    {
      Enabled = false;
    }

    public override string GetMenuCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString( "Indicator_Signal_Quality" );
    }

    public override string GetConfigID()
    {
      return "SignalQuality";
    }

    public override bool IsWorking()
    {
      return !IsNetwork();
    }

    public override void TakeNext()
    {
      int quality = 0;
      SignalInfo ss = GetCurrentSignalState();
      // Unlike SignalLevel, a missing state still adds a zero point.
      if ( ss != null )
      {
        quality = ss.QualityOrLevel;
      }

      AddPoint( (float)quality / 100 );
      Caption = String.Format( "q: {0}%", quality );
    }
  }

  class NetworkTraffic : Base
  {
    /// <summary>
    /// Largest stored point, at least 1; GetPointValue divides by it so the line scales to the
    /// highest value still in the history.
    /// </summary>
    float Maximum = 1;

    public NetworkTraffic()
      : base( Color.WhiteSmoke )
    {
      Enabled = true;
    }

    override public string GetMenuCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString( "Indicator_Network_Traffic" );
    }

    public override string GetConfigID()
    {
      return "NetworkTraffic";
    }

    public override bool IsWorking()
    {
      return IsNetwork();
    }

    /// <summary>
    /// Points hold raw speeds, not fractions. Example: stored values 50, 200 and 100 give Maximum
    /// 200, so 100 plots at half height.
    /// </summary>
    public override float GetPointValue( int index )
    {
      return (float)( Points[index] / Maximum );
    }

    public override void TakeNext()
    {
      SignalInfo ss = GetCurrentSignalState();
      if ( ss == null ) return;

      // Shifting right by 7 divides the raw speed by 128, rounding toward negative infinity; a
      // negative result records a zero point and an empty caption.
      int speedKBytePerSecond = ss.m_TrafficSpeedCurrent >> 7;
      if ( speedKBytePerSecond < 0 )
      {
        AddPoint( 0 );
        Caption = "";
      }
      else
      {
        AddPoint( speedKBytePerSecond );
        if ( speedKBytePerSecond < 0 ) speedKBytePerSecond = 0;
        Maximum = 1;
        // Scanning the whole history each step lets the scale shrink again once a peak scrolls
        // out.
        foreach ( float v in Points )
        {
          if ( v > Maximum ) Maximum = v;
        }
        Caption = String.Format( "ch. net: {0}kB/s", speedKBytePerSecond );
      }
    }
  }

  class CacheUsage : Base
  {
    /// <summary>
    /// A percentage set from outside; TakeNext samples whatever value it holds at that moment.
    /// </summary>
    public static int g_CacheUsege100 = 0;

    public CacheUsage()
      : base( Color.Pink )
    {
      Enabled = false;
    }

    public override string GetMenuCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString( "Indicator_Cache_Usage" );
    }

    public override string GetConfigID()
    {
      return "CacheUsage";
    }

    public override float GetPointValue( int index )
    {
      return (float)( Points[index] );
    }

    public override void TakeNext()
    {
      AddPoint( (float)g_CacheUsege100 / 100 );
      Caption = String.Format( "cache: {0}%", g_CacheUsege100 );
    }
  }

  class Manager
  {
    public List<Base> Indicators = new List<Base>();

    /// <summary>
    /// AddPoint reads MaxWidth, so it is set here before any indicator samples.
    /// </summary>
    public Manager()
    {
      MaxWidth = 0;
      foreach ( Screen s in Screen.AllScreens ) MaxWidth += s.WorkingArea.Width;

      Indicators.Add( new CpuUsage() );
      Indicators.Add( new ProcessCpuUsage() );
      Indicators.Add( new MemoryUsage() );
      Indicators.Add( new CacheUsage() );
      Indicators.Add( new SignalLevel() );
      Indicators.Add( new SignalQuality() );
      Indicators.Add( new NetworkTraffic() );
    }

    /// <summary>
    /// Each flag is read with the current Enabled as its default, so an indicator with no stored
    /// value keeps its constructor setting.
    /// </summary>
    public void Load( Form form )
    {
      foreach ( Base b in Indicators )
      {
        b.Enabled = IxroTor.Tools.DialogPositionStore._m.ReadAddtionFormParam( form, b.GetConfigID(), b.Enabled ? "1" : "0" ) == "1";
      }
    }

    public void Save( Form form )
    {
      foreach ( Base b in Indicators )
      {
        IxroTor.Tools.DialogPositionStore._m.WriteAddtionFormParam( form, b.GetConfigID(), b.Enabled ? "1" : "0" );
      }
    }

    /// <summary>
    /// Must run before signal indicators sample or draw, since their TakeNext and IsWorking read
    /// only these statics.
    /// </summary>
    public static void InitBeforStep()
    {
      Base._SignalInfo = SignalStatesManager._m.GetTunerState( DeviceID.Empty );
      Base._IsNetwork = StaticDevice.StaticCheckAttributes( DeviceID.Empty, DeviceInfo.EAttributes.aNetwork );
    }

    /// <summary>
    /// Declared before _m so its initializer runs first; _m's constructor then sets the real width,
    /// which a zero initializer placed after _m would overwrite.
    /// </summary>
    public static int MaxWidth = 0;
    public static Manager _m = new Manager();
  }
}
