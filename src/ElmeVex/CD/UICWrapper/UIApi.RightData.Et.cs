/*
 * Holds shared colors for UI text, errors, tooltips and divider lines. Each is a public static
 * field that can be reassigned at run time, and all but ErrorColor default to Windows system
 * colors.
 */
using ChList;
using BaseTypes;
using ProgDvbNet.UiProgdvb;
using System.Windows.Forms;
using System.Media;
using System.Drawing;
using CPC;
using IxroTor;
using UIC;

namespace ElmeVex.CD.UICWrapper
{
    internal class GuiMyColors
    {
        public static Color ErrorColor = Color.Red;
        //
        public static Color OptionsForeColor = SystemColors.ControlText;
        public static Color OptionsSecondForeColor = SystemColors.GrayText;
        //
        public static Color MainColor = SystemColors.ControlText;
        public static Color SecondColor = SystemColors.GrayText;
        public static Color ThirdColor = SystemColors.HighlightText;
        //
        public static Color ToolTipTextColor = SystemColors.GrayText;
        public static Color DivLineColor = SystemColors.ActiveBorder;
    }
}
