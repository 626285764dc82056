/*
 * Samples CPU, memory and cache usage into short series of fractions for a scrolling chart, where
 * 1.0 is the top of the chart. PerformanceCounterLocalization reads the registry's Counter
 * multi-string, which alternates index and name entries, and maps three chosen indices to local
 * names, with English fallbacks, so performance counters can be opened by name on any system
 * language. Base holds an indicator's colour, series and caption. Each subclass's TakeNext reads
 * one sample, normally appends it through AddPoint and rewrites Caption. Static fields such as
 * _SignalInfo, _IsNetwork, ProcessCpuUsage.m_EngineProcessID and CacheUsage.g_CacheUsege100 are
 * set elsewhere and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using BaseTypes;
using BaseEngine;

namespace ElmeVex.StatusForm.Indicators
{
    class PerformanceCounterLocalization
    {
        internal enum ENames
        {
            None,
            Processor,
            PersentProcessor,
            Process
        }

        /// <summary>
        /// Stays null until the first GetLocalName call builds it, so the registry is read lazily.
        /// </summary>
        private Dictionary<ENames, string> m_Map = null;

        /// <summary>
        /// Keeps the first caption seen for a key and ignores later ones, where Dictionary.Add
        /// would throw on a duplicate.
        /// </summary>
        private void SafeAddKey(ENames name, string caption)
        {
            if (!m_Map.ContainsKey(name))
            {
                m_Map.Add(name, caption);
            }
        }

        internal string GetLocalName(ENames name)
        {

            // The map is built only once. If the key is missing, rk is null and the resulting
            // exception is swallowed, so names stays null and only the fallback names below are
            // used.
            if (m_Map == null)
            {
                string[] names = null;
                try
                {
                    Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Perflib\\CurrentLanguage");
                    names = (string[])rk.GetValue("Counter");
                    rk.Close();
                }
                catch
                {
                }
                m_Map = new Dictionary<ENames, string>();
                if (names != null)
                {
                    // currentType is set when an entry equals one of the chosen index strings, and
                    // the very next entry is taken as that index's name before currentType resets.
                    // For example, if the array holds "238" followed by a name, that name is
                    // stored under Processor.
                    ENames currentType = ENames.None;
                    foreach (string s in names)
                    {
                        if (currentType == ENames.None)
                        {
                            switch (s.Trim())
                            {
                                case "238":
                                    currentType = ENames.Processor;
                                    break;
                                case "6":
                                    currentType = ENames.PersentProcessor;
                                    break;
                                case "230":
                                    currentType = ENames.Process;
                                    break;
                            }
                        }
                        else
                        {
                            SafeAddKey(currentType, s.Trim());
                            currentType = ENames.None;
                        }
                    }
                }
                // The fallbacks only fill keys the registry did not supply, because SafeAddKey
                // skips keys that already exist.
                SafeAddKey(ENames.Processor, "Processor Information");
                SafeAddKey(ENames.PersentProcessor, "% Processor Time");
                SafeAddKey(ENames.Process, "Process");
            }
            // A name with no entry, such as None, yields an empty string.
            return m_Map.ContainsKey(name) ? m_Map[name] : "";
        }
    }

    class Base
    {
        public Color Color;


        static public BaseEngine.SignalInfo _SignalInfo = null;        
        static public bool _IsNetwork = false;

        /// <summary>
        /// One localization object is shared by all indicators, so the registry is read at most
        /// once for all of them.
        /// </summary>
        static protected PerformanceCounterLocalization g_PerfLoc = new PerformanceCounterLocalization();

        protected BaseEngine.SignalInfo GetCurrentSignalState()
        {
            return _SignalInfo;
        }
        protected bool IsNetwork()
        {
            return _IsNetwork;
        }
        

        public bool Enabled = true;
        /// <summary>
        /// Samples are held oldest first, and each is a fraction of the chart height.
        /// </summary>
        public List<float> Points = new List<float>();
        public string Caption = "";

        public Base(Color c)
        {
            Color = c;
        }
        
        public virtual bool IsWorking()
        {
            return true;
        }

        /// <summary>
        /// The index counts from the oldest kept sample.
        /// </summary>
        public virtual float GetPointValue(int index)
        {
            return Points[index];
        }

        /// <summary>
        /// Caps the series at Manager.MaxWidth. Once an add pushes the count past it, the oldest
        /// sample is dropped, so the length never stays above the cap.
        /// </summary>
        protected void AddPoint(float v)
        {
            Points.Add(v);
            if (Points.Count > Manager.MaxWidth)
            {
                Points.RemoveAt(0);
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

    /// <summary>
    /// CPU Usage
    /// for system total
    /// </summary>
    class CpuUsage : Base
    {
        private static System.Diagnostics.PerformanceCounter m_CpuUsage = null;
        /// <summary>
        /// Static like the counter, so one failure stops sampling for every CpuUsage instance.
        /// </summary>
        private static bool m_bError = false;

        public CpuUsage()
            : base(Color.Red)
        {
        }

        public override string GetMenuCaption()
        {
            return IxroTor.Tools.PLoc.P.GetString("Indicator_SystemCpuUsage");
        }
        public override string GetConfigID()
        {
            return "SystemCpuUsage";
        }
        public override void TakeNext()
        {
            float f = 0;
            if (m_bError) return;
            // The first call only creates the counter and adds no point, so sampling starts on the
            // next call.
            if (m_CpuUsage == null)
            {
                try
                {
                    // Opens the localized processor category's percent-time counter for the
                    // "_Total" instance in read-only mode.
                    m_CpuUsage = new System.Diagnostics.PerformanceCounter(g_PerfLoc.GetLocalName(PerformanceCounterLocalization.ENames.Processor), g_PerfLoc.GetLocalName(PerformanceCounterLocalization.ENames.PersentProcessor), "_Total", true);
                }
                catch
                {
                    Caption = "Error!";
                    m_bError = true;
                }
            }
            else
            {
                f = m_CpuUsage.NextValue();
                // Turns the percentage into a chart fraction, so 37.5 becomes 0.375.
                AddPoint(f / 100);
                Caption = string.Format("sys.cpu: {0}%", (float)Math.Round(f, 1));
            }

        }
    }

    /// <summary>
    /// General CPU used by program
    /// and by its engine process
    /// </summary>
    class ProcessCpuUsage : Base
    {
        private static System.Diagnostics.PerformanceCounter m_ProcessUsage = null;
        private static System.Diagnostics.PerformanceCounter m_EngineProcessUsage = null;
        private static int m_LastEngineProcessID = 0;
        private static bool m_bError = false;
        /// <summary>
        /// Per-process percentages are summed over all cores, so dividing by the core count brings
        /// them to whole-machine scale: 200 on 4 cores gives 50.
        /// </summary>
        private int m_ProcessorsCount = Environment.ProcessorCount;

        /// <summary>
        /// Set from outside. 0 means there is no engine process. MemoryUsage reads it too.
        /// </summary>
        public static int m_EngineProcessID = 0;

        public ProcessCpuUsage()
            : base(Color.Purple)
        {
        }

        public override string GetMenuCaption()
        {
            return IxroTor.Tools.PLoc.P.GetString("Indicator_AppCpuUsage");
        }
        public override string GetConfigID()
        {
            return "AppCpuUsage";
        }
        public override void TakeNext()
        {
            float f = 0;
            if (!m_bError)
            {
                try
                {
                    // The engine counter is rebuilt only when the ID changes to a new non-zero
                    // value. The last ID is stored first, so the same ID is not looked up twice.
                    if (m_EngineProcessID != 0 && m_LastEngineProcessID != m_EngineProcessID)
                    {
                        m_LastEngineProcessID = m_EngineProcessID;
                        System.Diagnostics.Process p2 = System.Diagnostics.Process.GetProcessById(m_EngineProcessID);
                        if (p2 != null)
                        {
                            m_EngineProcessUsage = new System.Diagnostics.PerformanceCounter(g_PerfLoc.GetLocalName(PerformanceCounterLocalization.ENames.Process), g_PerfLoc.GetLocalName(PerformanceCounterLocalization.ENames.PersentProcessor), p2.ProcessName, true);
                        }
                    }
                    // Like CpuUsage, the first call only creates the counter and returns before
                    // adding a point or setting the caption.
                    if (m_ProcessUsage == null)
                    {
                        string engName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                        string cnt_name = g_PerfLoc.GetLocalName(PerformanceCounterLocalization.ENames.Process);
						string stat_name = g_PerfLoc.GetLocalName(PerformanceCounterLocalization.ENames.PersentProcessor);
						m_ProcessUsage = new System.Diagnostics.PerformanceCounter(cnt_name, stat_name, engName, true);
						return;
                    }
                    // The app's share and the engine's share are each normalized and then added
                    // together.
                    f = m_ProcessUsage.NextValue() / m_ProcessorsCount;
                    if (m_EngineProcessUsage != null)
                    {
                        f += m_EngineProcessUsage.NextValue() / m_ProcessorsCount;
                    }
                }
                catch
                {
                    // After any failure m_bError stays set, so from then on each call adds a zero
                    // point and writes a 0% caption below.
                    f = 0;
                    Caption = "Error!";
                    m_bError = true;
                }
            }
            AddPoint(f / 100);
            Caption = string.Format("app.cpu: {0}%", (float)Math.Round(f, 1));
        }

    }
    /// <summary>
    /// Memory used by application
    /// </summary>
    class MemoryUsage : Base
    {
        double TotalMemory;
        System.Diagnostics.Process m_EngineProcess = null;

        public MemoryUsage()
            : base(Color.RoyalBlue)
        {
            // Shifted by 20 bits, the same conversion applied to v below, so the ratio in AddPoint
            // uses matching units.
            TotalMemory = CommonWin32.Win32Gui.GetSystemMemorySize() >> 20;            
            Enabled = false; // disabled by default
        }

        public override string GetMenuCaption()
        {
            return IxroTor.Tools.PLoc.P.GetString("Indicator_Memory");
        }
        public override string GetConfigID()
        {
            return "MemoryUsage";
        }

        public override void TakeNext()
        {
            long v = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
            // The engine process object is fetched again only when the shared ID is non-zero and
            // differs from the one already held.
            if (ProcessCpuUsage.m_EngineProcessID != 0 && (m_EngineProcess == null || m_EngineProcess.Id != ProcessCpuUsage.m_EngineProcessID))
            {
                m_EngineProcess = System.Diagnostics.Process.GetProcessById(ProcessCpuUsage.m_EngineProcessID);
            }

            if (m_EngineProcess != null)
            {
                // Refresh is needed because Process caches its values; without it WorkingSet64
                // would keep its first reading.
                m_EngineProcess.Refresh();
                v += m_EngineProcess.WorkingSet64;
            }
            // Converts bytes to MB. 536,870,912 bytes gives 512, and with TotalMemory at 8192 the
            // point is 0.0625. The caption truncates to a whole number.
            v = v >> 20;
            AddPoint((float)(v / TotalMemory));
            Caption = string.Format("mem: {0}MB", (int)v);
        }
    }
    /// <summary>
    /// cache used by application
    /// </summary>
    class CacheUsage : Base
    {
        /// <summary>
        /// Written elsewhere as a whole percentage.
        /// </summary>
        public static int g_CacheUsege100 = 0;

        public CacheUsage()
            : base(Color.Pink)
        {
            Enabled = false; // disabled by default
        }

        public override string GetMenuCaption()
        {
            return IxroTor.Tools.PLoc.P.GetString("Indicator_Cache_Usage");
		}
        public override string GetConfigID()
        {
            return "CacheUsage";
        }
        public override float GetPointValue(int index)
        {
            return Points[index];
        }
        public override void TakeNext()
        {
            // 45 becomes a point of 0.45 and the caption "cache: 45%".
            AddPoint(g_CacheUsege100 / 100f);
            Caption = string.Format("cache: {0}%", g_CacheUsege100);
        }
    }
}
