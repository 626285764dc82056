/*
 * Lists the letterbox modes available on the current platform, cycles to the next one and gives
 * each a display caption.
 */
using System.Text;
using BaseTypes;
using EngineWrapper.ProgEngine;

namespace CPC.Helpers
{
    public class LetterBoxFunctions
    {
        /// <summary>
        /// Super-zoom capable renders on Android and NetWork additionally get SuperZoom as a fifth
        /// mode; every other case gets the four basic modes.
        /// </summary>
        public static ELetterBox[] GetList()
        {
            if (Customization.GlobalCPC.CpcPlatform == Customization.ECpcPlatform.Android ||
                Customization.GlobalCPC.CpcPlatform == Customization.ECpcPlatform.NetWork)
            {
                // Render capabilities are queried on every call, so the list follows what the
                // renderer reports right now.
                var v = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(null);
                if ((v & BaseEngine.EVideoRenderCaps.VRC_SupperZoom) == BaseEngine.EVideoRenderCaps.VRC_SupperZoom)
                {
                    return new ELetterBox[] { ELetterBox.LBM_NONE, ELetterBox.LBM_16_9, ELetterBox.LBM_16_10, ELetterBox.LBM_4_3 , ELetterBox.LBM_SuperZoom };
                }
            }
            return new ELetterBox[] { ELetterBox.LBM_NONE, ELetterBox.LBM_16_9, ELetterBox.LBM_16_10, ELetterBox.LBM_4_3 };
        }

        /// <summary>
        /// Steps to the following mode and wraps at the end. In the four-mode list 4:3 (index 3)
        /// goes to (3+1)%4 = 0, None; with super zoom available it goes to SuperZoom instead.
        /// </summary>
        public static ELetterBox GetNext(ELetterBox lb)
        {
            ELetterBox[] lst = GetList();
            // A mode not in the list leaves index at 0, so SuperZoom on a renderer without it goes
            // to 16:9.
            int index = 0;
            for (int i = 0; i < lst.Length; i++)
            {
                if (lst[i] == lb)
                {
                    index = i;
                    break;
                }
            }
            return lst[(index + 1) % lst.Length];
        }




        public static string GetLetterBoxCaption(ELetterBox l)
        {
            switch (l)
            {
                // Only None is localized; ratio captions are fixed strings.
                case ELetterBox.LBM_NONE: return Loc.g.GetString("None");
                case ELetterBox.LBM_4_3: return "4:3";
                case ELetterBox.LBM_16_9: return "16:9";
                case ELetterBox.LBM_16_10: return "16:10";
                case ELetterBox.LBM_SuperZoom: return "Super Zoom";
            }
            // Values without a caption yield an empty string.
            return "";
        }
    }
}
