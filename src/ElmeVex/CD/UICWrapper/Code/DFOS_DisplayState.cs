/*
 * Fills the shared DisplayState screen metrics from the primary screen and the system DPI.
 */
using CPC;
using CPC.UI;

namespace ElmeVex.CD.UICWrapper.Code
{
    class DFOS_DisplayState : DisplayState
    {
        private static bool _DensityInited;

        public static void UpdateDisplayFormat(ref EDisplayFormat format)
        {

        }

        public static void SetScreenSize()
        {
            System.Windows.Forms.Screen sPrimary = System.Windows.Forms.Screen.PrimaryScreen;
            // Density is computed only once, from the horizontal DPI over 96; e.g. 144 DPI gives
            // 1.5.
            if (!_DensityInited)
            {
                int dpiX, dpiY;
                CommonWin32.Display.GetDPI(out dpiX, out dpiY);
                double dx = dpiX;
                double dy = dpiY;
                dx /= 96;
                dy /= 96;
                Density = dx;
                _DensityInited = true;
            }
            
            // Without a primary screen, the earlier DIP sizes are kept.
            if (sPrimary != null)
            {
                ScreenWidthDip = sPrimary.Bounds.Width;
                ScreenHeightDip = sPrimary.Bounds.Height;
            }

            // Pixel size is the DIP size times Density; e.g. primary bounds 1920 wide at density
            // 1.5 give 2880.
            ScreenWidthPixels = (float)(ScreenWidthDip * Density);
            ScreenHeightPixels = (float)(ScreenHeightDip * Density);
        }
    }
}
