/*
 * Collects framework-specific operations whose defaults do nothing: bitmap conversion reports
 * failure or returns null, and tooltips go through a helper whose SetText ignores its input.
 */
using System;
using BaseEngine;
using CPC.Engines.Settings;

namespace UIC.PlatformDepended
{
    /// <summary>
    /// Not menu, not forms, others extern feature
    /// </summary>
    public class IFrameworkFunctions
    {
        public static bool bIsDEBUGVersion = false;
        public static bool bIsRelease = true;
        /// <summary>
        /// A release start with the debug flag set writes a console note and clears the shared Sync
        /// reference, so later dispatch through it throws.
        /// </summary>
        public static void InitUIC(bool isRelease)
        {
            bIsRelease = isRelease;
            if (isRelease && bIsDEBUGVersion)
            {
                Console.WriteLine("Why DEBUG?");//
                CPC.PlatformDepended.Sync = null;// exception
            }
        }

        public virtual bool ConvertBitmap(CPC.Engines.Settings.RecordSettings.EScreenshotFormat format, string fname, string newName)
        {
            return false;
        }
        /// <summary>
        /// Cant convert on main thread
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public virtual object? ConvertNativeBitmapToPlatform(BitmapSubtitlesParams p)
        {
            // With this default, subtitle bitmaps reach UpdateBitmap with FrameworkBitmap set to
            // null.
            return null;
        }

        public virtual ToolTipHelper CreateToolTipHelper()
        {
            return new ToolTipHelper();
        }
        public class ToolTipHelper
        {
            public virtual void SetText(object? mauiView, string text)
            {
            }
        }
    }
}
