/*
 * Animates a visualizer inside a Windows Forms control: a 16 ms timer has the renderer refresh its
 * values for the current client size, then invalidates so OnPaint draws them. The timer stops when
 * the control loses its parent or is disposed, and restarts when it gains one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex.AudioVisualisations
{
    internal class AudioVisualisationControl : Control
    {
        #region Properties

        BaseVisualizationDrawableWinForms _Render;
        System.Windows.Forms.Timer _animationTimer;

        #endregion
        
        //***********************************
        #region Contructor & destructor
        public AudioVisualisationControl()
        {
            // Update and Draw are always called on this one renderer instance.
            _Render = new WinFormsNeonOrbitalVisualizer();

            // Double buffer pour éviter le scintillement
            DoubleBuffered = true;
            BackColor = Color.FromArgb(15, 15, 25);

            // 16 ms gives roughly 60 ticks a second; this timer ticks on the UI thread, so Update
            // and Invalidate need no marshalling.
            _animationTimer = new System.Windows.Forms.Timer {
                Interval = 16
            };
            _animationTimer.Tick += AnimationTimer_Tick;
            _animationTimer.Start();
        }

        protected override void OnControlRemoved(ControlEventArgs e) {
            _animationTimer.Stop();
        }

        protected override void OnParentChanged(EventArgs e) {
            base.OnParentChanged(e);
            // While detached, the control neither refreshes values nor queues repaints.
            if (Parent == null) _animationTimer.Stop(); else _animationTimer.Start();
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (disposing) {
                _animationTimer.Stop();
                _animationTimer.Dispose();
            }
        }

        #endregion

        //***********************************
        #region UI Events

        private void AnimationTimer_Tick(object sender, EventArgs e)
        {
            _Render.Update(ClientSize.Width, ClientSize.Height);
            // Update runs first so the repaint queued here draws freshly fetched values.
            Invalidate();
        }      

        protected override void OnPaint(PaintEventArgs e) {
            _Render.Draw(e.Graphics, ClientRectangle);
        }


        #endregion
    }
}
