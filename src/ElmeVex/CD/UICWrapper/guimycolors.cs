/*
 * Shared colors for the UI views, held as static fields that any code can reassign. All but the
 * error color, which is red, are taken from Windows system colors such as control text, gray text
 * and active border.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex.CD.UICWrapper
{
    class GuiMyColors
    {
        public static Color ErrorColor = Color.Red;
        public static Color OptionsForeColor = SystemColors.ControlText;
        public static Color OptionsSecondForeColor = SystemColors.GrayText;
        public static Color MainColor = SystemColors.ControlText;
        public static Color SecondColor = SystemColors.GrayText;
        public static Color ThirdColor = SystemColors.HighlightText;
        public static Color ToolTipTextColor = SystemColors.GrayText;
        public static Color DivLineColor = SystemColors.ActiveBorder;
    }
}
