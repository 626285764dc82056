/*
 * A static palette: red for errors, while the main, secondary, highlight and divider colors come
 * from the current Windows system colors.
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
        public MyColors()
        {
        }

    }
}
