/*
 * Gives the UI one place for its colors: a fixed red for errors and the rest from system theme
 * colors, all reassignable fields.
 */
using System.Drawing;

namespace ElmeVex.CD.UICWrapper
{
    class MyColors
    {
        public static Color ErrorColor = Color.Red;
        public static Color MainColor = SystemColors.ControlText;
        public static Color SecondColor = SystemColors.GrayText;
        public static Color ThirdColor = SystemColors.HighlightText;
        public static Color DivLineColor = SystemColors.ActiveBorder;
    }
}
