/*
 * Forwards playback commands to native Module1 calls and converts the channel of the playing TS
 * file into a managed Channel.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ChFormat;

namespace MinoBex
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public struct Playback
    {
        /// <summary>
        /// Has no return value, so callers get no success or failure result.
        /// </summary>
        public static void Pause()
        {
            Module1.Playback_Pause();
        }

        public static void Stop()
        {
            Module1.Playback_Stop();
        }

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
        public static unsafe BaseTypes.Channel GetTsFileChannel()
        {
            // Gets a native channel pointer; the result is only read here and never freed or kept.
            TChannel* pCh = Module1.Playback_GetChannelFromTsFile();
            // A null pointer means no channel is available, and callers receive null.
            if (pCh == null)
            {
                return null;
            }
            else
            {
                // Reinterprets the pointer as the list-format channel struct before converting it,
                // so both layouts must match.
                return BaseTypes2Engine.Channel_FromEngine((ChListFormat.TChannelInfoStruct*)pCh);
            }
        }
    }
}
