/*
 * Holds the UI's layout constants and its font sizes. Font sizes are recomputed from the current
 * font size option on every read. Everything else is a mutable static field that is not scaled.
 */
namespace UIC
{
    /// <summary>
    /// Layout sizes of the UI in device-independent units (DIP); *Px values are pixels.
    /// Font sizes follow Options.FontSize (percent).
    /// </summary>
    public static class Dimentions
    {
        // Raised by RaiseUpdateFontSize after the font size option changed.
        public static event NoPCL.SimpleEventHandler OnUpdateFontSize;

        public static void RaiseUpdateFontSize()
        {
            // With no subscribers the call does nothing; any handlers run synchronously on the
            // caller's thread.
            if (OnUpdateFontSize != null) OnUpdateFontSize();
        }

        private static double Scaled(double v)
        {
            // A zero or negative option leaves the base value unchanged. For example, at 125 a
            // base of 14 gives 14 * 125 / 100 = 17.5.
            return Options.FontSize > 0 ? v * Options.FontSize / 100 : v;
        }

        /// <summary>
        /// These getters cache nothing, so after the option changes the next read already returns
        /// the new size.
        /// </summary>
        public static double Font_Small { get { return Scaled(12); } }
        public static double Font_Medium { get { return Scaled(14); } }
        public static double Font_Large { get { return Scaled(18); } }
        public static double ChList_CaptionFont { get { return Scaled(16); } }
        public static double ChList_DescriptionFont { get { return Scaled(12); } }

        /// <summary>
        /// The fields from here on are public and writable, and the font size option never rescales
        /// them.
        /// </summary>
        public static double LeftRightBorder = 8;
        public static double LabelLeft = 8;
        public static double RoundEdgesIndentation = 4;
        public static double VerticalGroupsDiv = 8;
        public static double VerticalDivForElements = 4;
        public static double VerticalDivForButtons = 4;
        public static double ImageButtonPadding = 6;
        public static double MenuCaptionButtonWidth = 40;
        public static double PasswordVisibleImageWidth = 24;

        public static double TextBox2NumberWidth = 40;
        public static double TextBoxShortWidth = 80;
        public static double TextBoxWidth = 160;
        public static double TextBoxLongWidth = 240;
        public static double TextBoxExtraLongWidth = 320;

        public static double ToolBarButtonSize = 40;
        public static double ToolBarButtonDiv = 4;
        public static double ToolBarVolumeHeight = 32;
        public static double ToolBarVolumeMinWidth = 80;
        public static double ToolBarVolumeMaxWidth = 200;

        public static double ChannelAttrLogoSizeDip = 16;
        public static double ChList_LogoWidthDip = 40;
        public static double ChList_LogoHeightDip = 24;
        public static double ChList_LargeLogoWidthDip = 80;
        public static double ChList_LargeLogoHeightDip = 48;
        public static double GuideProgressHeightDip = 3;
        /// <summary>
        /// This is an int pixel count kept next to the dip value, so it is not converted from
        /// GuideProgressHeightDip.
        /// </summary>
        public static int GuideProgressHeightPix = 4;

        // Timeshift bar
        public static double TsScaleHeight = 8;
        public static double TsScaleMarkerHeight = 12;
        public static double TsScaleMarkerVerticalShift = 2;
        /// <summary>
        /// The Px-suffixed ints here are whole pixels, unlike the dip-valued fields around them.
        /// </summary>
        public static int TsScaleMarkerThicknessPx = 2;
        public static int TsScaleBorderThicknessPx = 1;
        public static double TsCursorNormalWidth = 8;
        public static double TsCursorNormalHeight = 16;
        public static double TsCursorNormalFrameThickness = 1;
        /// <summary>
        /// A touched cursor uses larger width, height and frame values than the normal cursor.
        /// </summary>
        public static double TsCursorTouchedWidth = 12;
        public static double TsCursorTouchedHeight = 24;
        public static double TsCursorTouchedFrameThickness = 2;
    }
}
