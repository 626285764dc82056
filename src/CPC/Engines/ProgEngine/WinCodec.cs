/*
 * Keeps a fixed set of codec slots, each created once as a static field and registered in one
 * shared list. Save walks that list to store each slot's chosen ID in the "WinCodecs" ini section
 * and to pass the non-empty ones to the engine as a single string. Type is the key in both places,
 * and ID is the only state that changes.
 */
using System.Collections.Generic;
using System.Text;
using CPC.Engines.Settings;

namespace CPC.Engines.ProgEngine
{
    /// <summary>
    /// One codec/filter slot of the engine (video renderer, AC3 decoder ...): Type names the
    /// slot for the engine, ID is the chosen codec. Save stores all slots and sends them to the
    /// engine.
    /// </summary>
    public class WinCodec
    {
        const string SECTION = "WinCodecs";

        public readonly string Type;
        public string ID;

        /// <summary>
        /// Declared above the slot fields so it is initialised first, because static initialisers
        /// run in textual order and the constructor adds each slot to this list.
        /// </summary>
        static readonly List<WinCodec> g_All = new List<WinCodec>();

        WinCodec(string type)
        {
            Type = type;
            g_All.Add(this);
        }

        public static readonly WinCodec VideoRenderer = new WinCodec("vrend");
        public static readonly WinCodec VideoPostProcessor = new WinCodec("vpp");
        public static readonly WinCodec VideoMPEG2 = new WinCodec("vmpeg2");
        public static readonly WinCodec VideoH264 = new WinCodec("vh264");
        public static readonly WinCodec VideoH265 = new WinCodec("vh265");
        public static readonly WinCodec AudioRenderer = new WinCodec("arend");
        public static readonly WinCodec AudioAC3Renderer = new WinCodec("arendac3");
        public static readonly WinCodec AudioMPG = new WinCodec("ampg");
        public static readonly WinCodec AudioAC3 = new WinCodec("aac3");
        public static readonly WinCodec AudioAAC = new WinCodec("aaac");
        public static readonly WinCodec Demultiplexor = new WinCodec("demux");

        public static void Save()
        {
            var sb = new StringBuilder();
            // Slots are visited in declaration order, so the engine string lists them in that
            // order.
            foreach (WinCodec c in g_All)
            {
                if (CpcEnginesOptions.Ini != null)
                    CpcEnginesOptions.Ini.WriteString(SECTION, c.Type, c.ID ?? "");
                // Only slots with an ID reach the engine string; for example, VideoH264 with ID
                // "abc" adds "||cvh264=abc". An empty slot is still written to the ini, as "".
                if (!string.IsNullOrEmpty(c.ID))
                    sb.Append("||c").Append(c.Type).Append('=').Append(c.ID);
            }
            // The builder is handed over before ToString, so anything appended to it there is part
            // of what the engine receives.
            PlaybackWays._m.AddStringToEngine(sb);
            EnginePlatformApiCPCImp api = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
            if (api != null && api.OsWrapper != null)
                api.OsWrapper.EnAPI_SetCodecs(0, sb.ToString(), EnginesSettings.bRemuxForOpenMAX, EnginesSettings.bSavePictureFromPreviousChannel);
        }
    }
}
