/*
 * A WinForms panel that skips background erasing and keeps an off-screen bitmap: callers draw into
 * the Graphics from GetGraphicsForRender, then AfterRenderer copies the bitmap onto the paint
 * Graphics.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ElmeVex.VideoPanels
{
    class PanelWithoutEraseBackground: Panel
    {
        private const int WM_ERASEBKGND = 0x0014;

        private Bitmap DoubleBufferBitmap = null;
        private Graphics DoubleBufferGraphics = null;

        protected override void WndProc(ref Message msg)
        {
            // Reporting the erase as handled and passing it on as message 0 stops the base panel
            // from painting its background.
            if (WM_ERASEBKGND == msg.Msg)
            {
                msg.Result = new IntPtr(1);
                msg.Msg = 0;
            }
            base.WndProc(ref msg);
        }

        internal void Destroy()
        {
            DestroyObjects();
        }

        private void DestroyObjects()
        {
            if (DoubleBufferGraphics != null)
                DoubleBufferGraphics.Dispose();
            DoubleBufferGraphics = null;
            if (DoubleBufferBitmap != null)
                DoubleBufferBitmap.Dispose();
            DoubleBufferBitmap = null;
        }

        internal Graphics GetGraphicsForRender()
        {
            var sz = this.ClientSize;
            // A zero-size panel still gets a 1x1 bitmap, because Bitmap rejects zero dimensions.
            if (sz.Width < 1) sz.Width = 1;
            if (sz.Height < 1) sz.Height = 1;
            // A resize from 640x480 to 800x600 disposes the old pair and allocates an 800x600
            // bitmap.
            if (DoubleBufferBitmap == null || DoubleBufferBitmap.Size != sz)
            {
                DestroyObjects();
                DoubleBufferBitmap = new Bitmap(sz.Width, sz.Height);
                DoubleBufferGraphics = Graphics.FromImage(DoubleBufferBitmap);
            }
            return DoubleBufferGraphics;
        }

        internal void AfterRenderer(Graphics onPaintGraphics)
        {
            // Draws nothing before the first GetGraphicsForRender or after Destroy.
            if (DoubleBufferGraphics != null)
            {
                onPaintGraphics.DrawImage(DoubleBufferBitmap,
                      new Rectangle(0, 0, DoubleBufferBitmap.Width, DoubleBufferBitmap.Height),
                      0, 0, DoubleBufferBitmap.Width, DoubleBufferBitmap.Height, GraphicsUnit.Pixel);
            }
        }

    }
}
