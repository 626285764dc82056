/*
 * Wraps an OSD2BaseWindow in a BaseOsdForm so that it renders through the form's bitmap path. The
 * form forwards its mode and close queries, drawing and bounds to the wrapped window, and closing
 * the form calls the window's OnDestroy.
 */
using CPC;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex.OSD2
{
    class OldRenderingOSDForm : BaseOsdForm
    {
        OSD2BaseWindow _OSD2Window;

        public OldRenderingOSDForm(OSD2BaseWindow o)
            : base()
        {
            AllowTransparency = true;
            // Placeholder geometry: full maximum width and 300 high at the origin.
            // MeasureFormBounds later supplies the real size and position.
            Size sz = GetMaxWindowSize();
            Left = 0;
            Width = sz.Width;
            Height = 300;
            Top = 0;
            this.FormClosing += OSDChannelCaptionProgTVForm_FormClosing;
            _OSD2Window = o;
        }
        void OSDChannelCaptionProgTVForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _OSD2Window.OnDestroy();
        }

        protected override bool IsNeedMeldaTraSkin()
        {
            return false;
        }

        protected override bool IsNeedScaleOSDtoMaxResolution()
        {
            return false;
        }


        public override bool IsRadioMode()
        {
            return _OSD2Window.IsRadioWindows();
        }
        public override bool IsAutoHideMode()
        {
            return _OSD2Window.IsAutoHideMode();
        }
        public override bool IsRequestClose(DateTime now, TimeSpan visible_time)
        {
            return _OSD2Window.IsRequestClose(now, visible_time);
        }

        public override void DrawToBitmap(Bitmap bitmap)
        {
            using (Graphics gr2 = Graphics.FromImage(bitmap))
            {
                HelperFunctions.SetMaxQuality(gr2);
                try
                {
                    // Clearing to transparent first means only what the wrapped window draws shows
                    // on the bitmap, and the click regions it fills are discarded.
                    gr2.Clear(System.Drawing.Color.Transparent);
                    _OSD2Window.Draw(gr2, new Rectangle(0, 0, bitmap.Width, bitmap.Height), new OSDClickRegions());
                }
                catch
                {

                }
            }
        }
        protected override System.Drawing.Rectangle MeasureFormBounds()
        {
            int nNewOSDWindowWidth = 0;
            int nNewOSDWindowHeight = 0;
            Size szMax = GetMaxWindowSize();
            // Uses the native OSD size when it can be read. If it cannot, or if scaling to maximum
            // resolution is requested (this class returns false), the maximum window size is used
            // instead.
            if (CommonWin32.MeldaTraExtAPI.OSD.GetOSDWindowSize(ref nNewOSDWindowWidth, ref nNewOSDWindowHeight) == false ||
                IsNeedScaleOSDtoMaxResolution())
            {
                nNewOSDWindowWidth = szMax.Width;
                nNewOSDWindowHeight = szMax.Height;
            }
            Rectangle rcMax = _OSD2Window.MeasureFormBounds(new Size(nNewOSDWindowWidth, nNewOSDWindowHeight));

            // Moves the form to the rectangle's top-left corner as a side effect before the
            // rectangle is returned.
            Top = rcMax.Top;
            Left = rcMax.Left;

            return rcMax;
        }
    }
}
