/*
 * Draws a volume slider as a rising triangular wedge, filled up to the current volume, with a mute
 * icon to its right. The window sits near the bottom-left of the form. Draw registers click
 * regions that route to DoVolume and DoMute. Draw stores the wedge width in m_DrawWidth, and
 * DoVolume uses that width, so it relies on Draw having run first.
 */
using System;
using System.Linq;
using System.Drawing;
using static CPC.PlatformDepended;
using UIC;
using UIC.AppWindows;
using ElmeVex.bc;
using Tools;
using UIC.Managers;
using UIC.Actions;
using CPC.Engines;
using CPC.Engines.Settings;
using ProgSharedRes;
using System.Windows.Forms;

namespace ElmeVex.OSD2
{
    class OSD2VolumeWindow : OSD2BaseWindow
    {
        /// <summary>
        /// Converts a device-independent size to pixels with the main window's display density; at
        /// density 1.5, 20 becomes 30.
        /// </summary>
        float ToFlt(double v)
        {
            return (float)(AppWindowsManager.ProgDVBWindow.DisplayState.Density * v);
        }

        public OSD2VolumeWindow()
        {
        }

        /// <summary>
        /// Slider height is the smaller of the volume bar height and the toolbar button size.
        /// </summary>
        int GetH()
        {
            return (int)ToFlt(Math.Min(Dimentions.ToolBarVolumeHeight, Dimentions.ToolBarButtonSize));
        }
        
        public override Rectangle MeasureFormBounds(Size sz)
        {
            int h = GetH();
            int left = (int)ToFlt(Dimentions.LeftRightBorder);
            double width = OSD2ZoomWindow.ValueIndicatorViewWidthDP;

            // With density 1, border 10, h 30 and a 600 px form, the top is 600 - 30 - 20 = 550.
            // The width covers the indicator, both borders and a square icon h wide.
            return new Rectangle(left * 2, sz.Height - h - 2 * left, (int)ToFlt(width + Dimentions.LeftRightBorder * 2d + h), h + 2);
        }

        private void ClearBackgroundIfNeed(System.Drawing.Graphics gr)
        {
            if (bc.MyCrashManager._m.SimpleOSDMode)
                gr.Clear(ProgSharedRes.WFBackgroudManager.CreateGradientBackgroundColor(ProgSharedRes.WFBackgroudManager.GetOsdTransparency())[1]);
        }

        float m_DrawWidth = 1f;
        public override void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions)
        {
            HelperFunctions.ClearBackgroundIfNeed(gr);

            bool muted = CpcEnginesOptions.Mute;
            float volume = CpcEnginesOptions.Volume;

            float formWidth = bounds.Width;
            float size = GetH();

            // full background
            PointF left = new PointF(bounds.Left, size + bounds.Top);
            // The wedge gets the width left after the square icon and the label gap.
            float w = formWidth - size - ToFlt(Dimentions.LabelLeft);
            PointF centerBottom = new PointF(left.X + w, left.Y);
            PointF centerTop = new PointF(centerBottom.X, bounds.Top);

            // Kept for DoVolume, which maps a click x onto this width.
            m_DrawWidth = w;
            if (clickRegions != null)
                clickRegions.AddRegion(new RectangleF(left.X, centerTop.Y, w, size), DoVolume);
            // The triangle runs from bottom-left to top-right to bottom-right, and its colors
            // switch while muted.
            DrawTriangle(gr, muted ? MyColors.VolumeBackgroundInMuteState : MyColors.VolumeBackground, muted ? MyColors.VolumeFrameInMute : MyColors.VolumeFrame, left, centerTop, centerBottom);

            if (!muted)
            {
                float percent = volume / 100f;
                float valueW = w * volume / 100;
                float valueX = left.X + w * percent;
                // The value wedge is the same shape cut at the volume, so it keeps the full
                // wedge's slope; at 50 % with w 200 and size 30, its tip is 100 px right and 15 px
                // down.
                centerTop = new PointF(valueX, size * (1 - percent) + bounds.Top);
                centerBottom = new PointF(valueX, left.Y);
                DrawTriangle(gr, MyColors.VolumeValueBackground, MyColors.VolumeFrame, left, centerTop, centerBottom);
            }

            Image img = HelperFunctions.LoadImageFromResourceID(muted ? "toolbar_mute" : "toolbar_mute_off");
            if (img != null)
            {
                // The icon square sits right of the wedge, after the label gap.
                RectangleF r = new RectangleF(w + ToFlt(Dimentions.LabelLeft) + bounds.Left, bounds.Top, size, size);

                gr.DrawImage(img, r);
                if (clickRegions != null)
                    clickRegions.AddRegion(r, DoMute);
            }
        }

        void DrawTriangle(Graphics gr, Color brushColor, Color penColor, PointF a, PointF b, PointF c)
        {
            // Create and fill a GraphicsPath.
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // The path returns to the first point so the outline closes.
            path.AddLines(new PointF[] { a, b, c, a });
            path.CloseFigure();
            using (SolidBrush b1 = new SolidBrush(brushColor))
            {
                gr.FillPath(b1, path);
            }
            // Draw the GraphicsPath.
            using (Pen pen = new Pen(penColor))
            {
                gr.DrawPath(pen, path);
            }
        }

        void DoMute(int x, int y)
        {
            // Both click handlers first call OnKeyEvent on the left auto-hide side.
            AppWindowsManager.CurrentWindow.AutoHideLeftSide.OnKeyEvent();

            // Muting runs through the action found by alias; with no such action, the click does
            // nothing.
            BaseAction action = ActionsManager._m.FindByAlias("Mute");
            if (action != null)
            {
                action.Execute(new BaseAction.ExecuteParam(""));
            }

        }

        void DoVolume(int x, int y)
        {
            AppWindowsManager.CurrentWindow.AutoHideLeftSide.OnKeyEvent();

            // The click x over the drawn width gives the percent; x 100 on width 200 sets 50.
            Audio._m.ProgDVBSetVolume((int)(x * 100 / m_DrawWidth), false);
        }
    }
}
