using System.Collections.Generic;

namespace CPC.Engines.AP
{
    /// <summary>
    /// A named set of the 10 equalizer band values (-200..200).
    /// </summary>
    public class EqualizerPreset
    {
        public string m_Name;
        public int[] m_Band = new int[AudioProcessorSettings.BANDS];

        static readonly string[] g_Presets =
        {
            "Rock:80,50,-50,-80,-30,40,90,110,110,110",
            "Pop:-20,40,70,80,50,0,-20,-20,-20,-20",
            "Classical:0,0,0,0,0,0,-70,-70,-70,-90",
            "Jazz:40,20,0,20,-20,-20,0,20,40,50",
            "Bass:100,80,50,20,0,0,0,0,0,0",
            "Treble:0,0,0,0,0,20,50,80,100,110",
        };

        static NoPCL.PclFile g_LoadFile, g_SaveFile;

        /// <summary> the files the user's presets are read from and saved to </summary>
        public static void SetPresetsFileName(NoPCL.PclFile load, NoPCL.PclFile save)
        {
            g_LoadFile = load;
            g_SaveFile = save;
        }

        /// <summary>
        /// Fills list with the "disabled" preset (all zero), the built-in ones and the user's from the
        /// presets file; userCaption, when given, adds the settings' current bands under that name.
        /// </summary>
        public static void LoadPresets(List<EqualizerPreset> list, string disabledCaption, string userCaption, AudioProcessorSettings s)
        {
            list.Clear();
            list.Add(new EqualizerPreset { m_Name = disabledCaption });
            foreach (string p in g_Presets)
            {
                var e = new EqualizerPreset();
                int c = p.IndexOf(':');
                e.m_Name = p.Substring(0, c);
                string[] v = p.Substring(c + 1).Split(',');
                for (int i = 0; i < e.m_Band.Length; i++)
                    e.m_Band[i] = int.Parse(v[i]);
                list.Add(e);
            }
            // the user's presets, as the desktop writes them ("name":preamp:b0,...,b9)
            if (g_LoadFile != null && g_LoadFile.IsExists())
                foreach (string line in g_LoadFile.ReadAllLines())
                {
                    var f = new ElmeVex.bc.EqualizerPreset();
                    if (f.SetFromString(line))
                        list.Add(new EqualizerPreset { m_Name = f.m_Name, m_Band = f.m_Band });
                }
            if (!string.IsNullOrEmpty(userCaption))
            {
                var u = new EqualizerPreset { m_Name = userCaption };
                for (int i = 0; i < u.m_Band.Length; i++)
                    u.m_Band[i] = s.GetEqBand(i);
                list.Add(u);
            }
        }
    }
}
