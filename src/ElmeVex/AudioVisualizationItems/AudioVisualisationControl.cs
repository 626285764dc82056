using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElmeVex.AudioVisualizationItems
{
    /// <summary>
    /// Control для радия
    /// </summary>
    class AudioVisualisationControl : Control
    {
        /// <summary>
        /// The single live instance, so that option changes made elsewhere can reach it through
        /// ApplySettings; it is cleared when the control is disposed.
        /// </summary>
        public static AudioVisualisationControl g_ForApply;

        private AudioVisualizationBaseItem _Render = null;
        private System.Windows.Forms.Timer _animationTimer;

        public AudioVisualisationControl()
        { 
            // инициализация
            DoubleBuffered = true;
            // Colors.Black is this project's own colour type and is cast to a System.Drawing
            // colour here.
            BackColor = (System.Drawing.Color)Colors.Black; // переопределить цвет фона вручную

            // инициализация signal processing engine
            BaseEngine.Graph.ApSpecterEnable(true);

            // инициализация таймера анимации
            _animationTimer = new System.Windows.Forms.Timer();
            // A 16 ms interval gives about 60 frames per second, though the WinForms timer
            // resolution is often coarser.
            _animationTimer.Interval = 16; // 60FPS
            _animationTimer.Tick += AnimationTimer_Tick;

            // When radio visualisation is off, no renderer is created and the control paints only
            // its background.
            if (global::UIC.OptionsElements.AudioVisualizationOptions.bProgDVBRadioVisible)
            {
                // инициализация визуализатора
                _Render = AudioVisualizationFactory.Create(false);
                _animationTimer.Start();            // запуск таймера анимации
            }
            g_ForApply = this;
        }

        /// <summary>
        /// Спецаильно для того, чтобы ProgDVB мог посылать сигнал изменения опций
        /// </summary>
        public void ApplySettings()
        {
            // Creates a new renderer on every apply, so a change in options also takes effect
            // while the visualiser is already running.
            if (global::UIC.OptionsElements.AudioVisualizationOptions.bProgDVBRadioVisible)
            {
                // инициализация визуализатора
                _Render = AudioVisualizationFactory.Create(false);
                _animationTimer.Start();            // запуск таймера анимации
            }
            else
            {
                _animationTimer.Stop(); // остановка таймера анимации
                _Render = null;
                // Repaints once so that the last spectrum frame is cleared.
                Invalidate();
            }
        }
        /// <summary>
        /// Удаление control
        /// </summary>
        /// <param name="e"></param>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Undoes the constructor's setup: it drops the global reference, turns off the
                // spectrum engine and disposes the timer.
                g_ForApply = null;
                BaseEngine.Graph.ApSpecterEnable(false);
                _animationTimer.Stop();   // остановка таймера анимации
                _animationTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tick для анимации рисования
        /// </summary>
        private void AnimationTimer_Tick(object sender, EventArgs e)
        {
            this.Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_Render != null)
                _Render.Draw(e.Graphics, this.ClientRectangle);
            else
	        {
		        base.OnPaint(e);
	        }
        }

        /// <summary>
        /// Обработка сообщения виндовса
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // Returning HTTRANSPARENT sends mouse input to the window underneath, so the
                // visualiser never takes clicks.
                case 0x0084: /*WM_NCHITTEST*/
                    m.Result = (IntPtr)(-1); // HTTRANSPARENT
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
