/*
 * Holds a colour as four floats meant to lie in 0..1, built from packed integers and converted to
 * System.Drawing.Color.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
    /// <summary>A colour of the visualization drawing API; components are 0..1.</summary>
    public struct Color
    {
        public float Red, Green, Blue, Alpha;

        public static Color FromRgba(float r, float g, float b, float a)
        {
            return new Color { Red = r, Green = g, Blue = b, Alpha = a };
        }

        /// <summary>From a packed 0xAARRGGBB value.</summary>
        public static Color FromArgb(int argb)
        {
            uint v = unchecked((uint)argb);
            // Example: 0x80FF0000 gives Red 1, Green 0, Blue 0 and Alpha 128/255; the unchecked
            // cast keeps the top bit for alpha.
            return FromRgba(((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f, (v >> 24) / 255f);
        }

        public Color WithAlpha(float alpha)
        {
            return FromRgba(Red, Green, Blue, alpha);
        }

        static int Byte(float v)
        {
            // Clamps to 0..1 before scaling, so out-of-range floats give 0 or 255; 0.5 rounds to
            // 128.
            return (int)Math.Round(Math.Max(0f, Math.Min(1f, v)) * 255f);
        }

        public static explicit operator System.Drawing.Color(Color c)
        {
            return System.Drawing.Color.FromArgb(Byte(c.Alpha), Byte(c.Red), Byte(c.Green), Byte(c.Blue));
        }
    }
}
