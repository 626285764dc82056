/*
 * Builds straight-line figures on a GraphicsPath by remembering the last point: MoveTo starts a
 * figure, LineTo adds a segment from that point, and Close joins back to the figure's start.
 */
using System.Drawing.Drawing2D;

namespace ElmeVex.AudioVisualizationItems
{
    /// <summary>A figure of straight segments for ICanvas.FillPath and DrawPath.</summary>
    public class PathF
    {
        internal readonly GraphicsPath Path = new GraphicsPath();
        /// <summary>
        /// Last point, starting at 0,0, so a LineTo before any MoveTo draws from the origin.
        /// </summary>
        float m_X, m_Y;

        public void MoveTo(float x, float y)
        {
            Path.StartFigure();
            m_X = x;
            m_Y = y;
        }

        public void LineTo(float x, float y)
        {
            Path.AddLine(m_X, m_Y, x, y);
            m_X = x;
            m_Y = y;
        }

        public void Close()
        {
            Path.CloseFigure();
        }
    }
}
