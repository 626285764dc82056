/*
 * Static build flags plus overridable framework helpers whose defaults fail softly. Bitmap
 * conversion returns false, native bitmap conversion returns null, and the tooltip factory hands
 * out a helper whose SetText does nothing.
 */
using System;
using BaseEngine;
using CPC.Engines.Settings;

namespace UIC.PlatformDepended
{
    public class IFrameworkFunctions
    {
        public static bool bIsDEBUGVersion = false;
        public static bool bIsRelease = true;
        

        public static void InitUIC(bool isRelease)
        {
            bIsRelease = isRelease;

            if(isRelease && bIsDEBUGVersion)
            {
                Console.WriteLine("Why DEBUG?");
                CPC.PlatformDepended.Sync = null;
            }
        }

        public virtual bool ConvertBitmap(RecordSettings.EScreenshotFormat format, string fname, string newName)
        {
            return false;
        }

        public virtual object ConvertNativeBitmapToPlatform(BitmapSubtitlesParams p)
        {
            return null;
        }

        /// <summary>
        /// Virtual so that a platform can return a ToolTipHelper subclass with a working SetText.
        /// </summary>
        public virtual ToolTipHelper CreateToolTipHelper()
        {
            return new ToolTipHelper();
        }

        public class ToolTipHelper
        {
            public virtual void SetText(object mauiView, string text)
            {
            }
        }
    }
}
