/*
 * Maps teletext codepages to and from the language tags stored on a channel's teletext and audio
 * streams. GetCodePageByChannel derives a codepage from stream languages through
 * TryGetCodePageByLng. SetCodePageByChannel writes a codepage back as a three-letter code from
 * TryGetLngByCodePage onto every teletext stream and saves the channel. The two tables do not
 * round-trip for shared codepages: Danish and Norwegian both give D but D writes "dan", and
 * Finnish and Swedish both give H but H writes "swe".
 */
using BaseEngine;
using ChList;
using ChList.Storage;
using BaseTypes;

namespace UIC.Teletext {
		public class TeletextFunctions {
			public static bool SetCodePageByChannel(BaseTypes.Channel channel, TeletextApi.ECodePage cp) {
				// Returns false only when the channel or its stream list is missing; otherwise it
				// saves and returns true even when no stream is teletext.
				if (channel == null || channel.Mpeg == null || channel.Mpeg.m_LngStreams == null) {
					return false;
				}
				for (int nn = 0; nn < channel.Mpeg.m_LngStreams.Length; nn++) {
					if (channel.Mpeg.m_LngStreams[nn].m_StreamType == EStreamTypes.TELTXT) {
						string lan = TeletextFunctions.TryGetLngByCodePage(cp);
						channel.Mpeg.m_LngStreams[nn].m_LanguageID.SetLanguageID3(lan);
					}
				}
				// Persists the updated language IDs immediately, using the default quick-save
				// fields.
				ChannelList._m.TrySaveSingleChannelFromBase(channel, default(ChannelsStorage.EQickSaveFields), true);
				return true;
			}
			public static BaseEngine.TeletextApi.ECodePage GetCodePageByChannel(BaseTypes.Channel channel) {
				// DC means no match and is the fallback after every pass.
				BaseEngine.TeletextApi.ECodePage ret = TeletextApi.ECodePage.DC;
				if (channel != null && channel.Mpeg != null) {
					Channel0.MpegBlock mp = channel.Mpeg;
					if (mp.m_LngStreams != null) {
						// First pass uses teletext streams, and the first one whose language maps
						// to a codepage wins.
						for (int nn = 0; nn < mp.m_LngStreams.Length; nn++) {
							if (mp.m_LngStreams[nn].m_StreamType == EStreamTypes.TELTXT) {
								ret = TryGetCodePageByLng(mp.m_LngStreams[nn].m_LanguageID);
								if (ret != TeletextApi.ECodePage.DC) {
									return ret;
								}
							}
						}
						// Second pass uses only AC3 streams with subtype 1.
						for (int nn = 0; nn < mp.m_LngStreams.Length; nn++) {
							if (mp.m_LngStreams[nn].m_StreamType == EStreamTypes.AC3 && mp.m_LngStreams[nn].m_SubType == 1) {
								ret = TryGetCodePageByLng(mp.m_LngStreams[nn].m_LanguageID);
								if (ret != TeletextApi.ECodePage.DC) {
									return ret;
								}
							}
						}
						// Last pass accepts any AC3 or AC3PLUS stream, so an audio language can
						// still choose the codepage.
						for (int nn = 0; nn < mp.m_LngStreams.Length; nn++) {
							if (mp.m_LngStreams[nn].m_StreamType == EStreamTypes.AC3PLUS || mp.m_LngStreams[nn].m_StreamType == EStreamTypes.AC3) {
								ret = TryGetCodePageByLng(mp.m_LngStreams[nn].m_LanguageID);
								if (ret != TeletextApi.ECodePage.DC) {
									return ret;
								}
							}
						}
					}
				}
				return ret;
			}
			public static BaseEngine.TeletextApi.ECodePage TryGetCodePageByLng(LanguageID lngID) {
				// Matches on the English language name; any name not listed returns DC.
				switch (lngID.GetName(TheChannels.ELngMode.En)) {
				case "French":
					return TeletextApi.ECodePage.F;
				case "Czech":
					return TeletextApi.ECodePage.C;
				case "Danish":
				case "Norwegian":
					return TeletextApi.ECodePage.D;
				case "Estonian":
					return TeletextApi.ECodePage.E;
				case "German":
					return TeletextApi.ECodePage.G;
				case "Italian":
					return TeletextApi.ECodePage.I;
				case "Lithuanian":
					return TeletextApi.ECodePage.L;
				case "Polish":
					return TeletextApi.ECodePage.P;
				case "Portuguese":
					return TeletextApi.ECodePage.O;
				case "Russian":
					return TeletextApi.ECodePage.Y;
				case "Romanian":
					return TeletextApi.ECodePage.R;
				case "Finnish":
				case "Swedish":
					return TeletextApi.ECodePage.H;
				case "Turkish":
					return TeletextApi.ECodePage.T;
				case "Arabic":
					return TeletextApi.ECodePage.A;
				case "Slovak":
					return TeletextApi.ECodePage.S;
				}
				return TeletextApi.ECodePage.DC;
			}
			public static string TryGetLngByCodePage(BaseEngine.TeletextApi.ECodePage cp) {
				switch (cp) {
				case TeletextApi.ECodePage.A:
					return "ara";
				case TeletextApi.ECodePage.C:
					return "ces";
				case TeletextApi.ECodePage.D:
					return "dan";
				case TeletextApi.ECodePage.E:
					return "est";
				case TeletextApi.ECodePage.F:
					return "fra";
				case TeletextApi.ECodePage.G:
					return "ger";
				case TeletextApi.ECodePage.H:
					return "swe";
				case TeletextApi.ECodePage.I:
					return "ita";
				case TeletextApi.ECodePage.L:
					return "lit";
				case TeletextApi.ECodePage.O:
					return "por";
				case TeletextApi.ECodePage.P:
					return "pol";
				case TeletextApi.ECodePage.R:
					return "rum";
				case TeletextApi.ECodePage.S:
					return "slo";
				case TeletextApi.ECodePage.T:
					return "tur";
				case TeletextApi.ECodePage.Y:
					return "rus";
				}
				// DC and any other unlisted codepage give an empty string, which
				// SetCodePageByChannel passes as is to SetLanguageID3.
				return "";
			}
		}
}
