/*
 * Declares a preview hook for keyboard and mouse input on a window, answered with an
 * EKMPreviewResult.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ElmeVex
{
    public interface IKMPreview
    {
        EKMPreviewResult KMPreview_KeyboardKey(IntPtr wnd, Keys key);
        EKMPreviewResult KMPreview_MouseEvent(IntPtr wnd, Point mousePoint, MouseButtons mb, int wheelDelta);
        
    }
}
