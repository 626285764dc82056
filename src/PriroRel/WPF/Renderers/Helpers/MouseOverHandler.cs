/*
 * Forwards a WPF element's mouse enter, leave, left-button down and left-button up events to the
 * matching FormsMyControlHelper calls. The constructor subscribes all four handlers and Dispose
 * removes the same four, so the helper is called only between construction and disposal.
 */
using PriroRel.MyViews.Helpers;
using System;
using System.Windows;
using System.Windows.Input;

namespace PriroRel.WPF.Renderers.Helpers
{
    class MouseOverHandler : IDisposable
    {
        private FrameworkElement _Control;
        private FormsMyControlHelper _ViewBackgroundHelper;
        /// <summary>
        /// Neither argument is checked: a null control throws while subscribing, but a null helper
        /// fails only when the first event fires.
        /// </summary>
        public MouseOverHandler(FrameworkElement control, FormsMyControlHelper bg)
        {
            _Control = control;
            _ViewBackgroundHelper = bg;
            _Control.MouseEnter += Control_MouseEnter;
            _Control.MouseLeave += Control_MouseLeave;
            _Control.MouseLeftButtonDown += _Control_MouseLeftButtonDown;
            _Control.MouseLeftButtonUp += _Control_MouseLeftButtonUp;
		}

        /// <summary>
        /// Until this runs, the element's events keep references to this handler and, through it,
        /// to the helper.
        /// </summary>
        public void Dispose()
        {
            _Control.MouseEnter -= Control_MouseEnter;
            _Control.MouseLeave -= Control_MouseLeave;
            _Control.MouseLeftButtonDown -= _Control_MouseLeftButtonDown;
            _Control.MouseLeftButtonUp -= _Control_MouseLeftButtonUp;
        }


        private void Control_MouseLeave(object sender, MouseEventArgs e)
        {
            _ViewBackgroundHelper.OnMouseOverLeave();
        }

        private void Control_MouseEnter(object sender, MouseEventArgs e)
        {
            _ViewBackgroundHelper.OnMouseOverEnter();
        }

		private void _Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
            _ViewBackgroundHelper.OnPressed();
		}

		private void _Control_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
            _ViewBackgroundHelper.OnReleased();
		}
	}
}
