/*
 * Draws a time-shift track bar for a Xamarin.Forms view on WPF by building a DrawingGroup and
 * showing it in an Image, and passes mouse input to the shared model. OnElementChanged wires up
 * the view, model, cursor images, navigation helper and event handlers. Size changes and mouse
 * enter or leave call MyInvalidate, which rebuilds the whole picture each time. It computes the
 * scale rectangle, which also writes paddings into the model, then draws the frame, the buffer
 * fill and EPG event markers, and finally the cursor. Mouse press, move and release go to the
 * model's View_On* methods with the x position and view width, and the mouse is captured between
 * press and release.
 */
using UIC.OSD.Timeshift;
using System.Windows.Media;
using PriroRel.MyViews;
using PriroRel.WPF.Code;
using System;
using System.IO;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Xamarin.Forms.Platform.WPF;
using UIC;
using UIC.OSD;


namespace PriroRel.WPF.Renderers
{
    class NativeTimeShiftTrackBarRenderer : ViewRenderer<Xamarin.Forms.View, Image>, BaseTimeShiftTrackBarView.INativeTimeShiftTrackBarView
    {
        #region private fileds
        /// <summary>
        /// Frame and background brushes for the normal, mouse-over and disabled states. They are
        /// built once in the constructor and chosen per draw in DrawScaleRect.
        /// </summary>
        private Brush _ScaleFrameColor;
        private Brush _ScaleBackColor;
        private Brush _ScaleMouseOverFrameColor;
        private Brush _ScaleMouseOverBackColor;
        private Brush _ScaleDisabledFrameColor;
        private Brush _ScaleDisabledBackColor;
        private Brush _FulledBackground;
        private Brush _TimeMarkerColor;
        /// <summary>
        /// True while the pointer is over the control. The enter and leave handlers redraw only
        /// when this actually changes.
        /// </summary>
        private bool _bMouseOver = false;
        /// <summary>
        /// Cursor bitmaps. They are null when SafeLoadImage could not load them, and DrawCusor then
        /// draws a plain rectangle instead.
        /// </summary>
        private ImageSource _NormalCursor = null;
        private ImageSource _TouchedCursor = null;
        private BaseTimeShiftTrackBarView _View;
        /// <summary>
        /// Model shared with the view. It maps times to x positions and receives the paddings
        /// computed in CalcScaleRect.
        /// </summary>
        public TimeShiftTrackBarModel _Model;
        private Helpers.RendererNavigationHelper _Helper = null;
        /// <summary>
        /// Scale area inside the view. It is recomputed at the start of every MyInvalidate, before
        /// DrawScaleRect, DrawScale and DrawCusor read it.
        /// </summary>
        private System.Windows.Rect _MainRect;
        /// <summary>
        /// Pixel width of the filled buffer part. It is only updated when a timeshift is present,
        /// so otherwise it keeps the value from an earlier draw.
        /// </summary>
        private double _LastBufferWidth;
        #endregion private fileds

        #region constructors
        /// <summary>
        /// Shared Forms colors are converted to WPF brushes once here, so each redraw reuses them
        /// instead of allocating new ones.
        /// </summary>
        public NativeTimeShiftTrackBarRenderer()
        {
            _ScaleFrameColor = new SolidColorBrush(WpfFunctions.FormsColor2WPF(ProgSharedRes.MyColors.TsScaleFrame));
            _ScaleBackColor = new SolidColorBrush(WpfFunctions.FormsColor2WPF(ProgSharedRes.MyColors.TsScaleBackground));
            _ScaleDisabledBackColor = new SolidColorBrush(WpfFunctions.FormsColor2WPF(ProgSharedRes.MyColors.TsScaleDisabledBackground));
            _ScaleMouseOverBackColor = new SolidColorBrush(WpfFunctions.FormsColor2WPF(ProgSharedRes.MyColors.TsScaleMouseOverBackground));
            _ScaleMouseOverFrameColor = new SolidColorBrush(WpfFunctions.FormsColor2WPF(ProgSharedRes.MyColors.TsScaleMouseOverFrame));
            _ScaleDisabledFrameColor = new SolidColorBrush(WpfFunctions.FormsColor2WPF(ProgSharedRes.MyColors.TsScaleDisabledFrame));
            _FulledBackground = new SolidColorBrush(WpfFunctions.FormsColor2WPF(ProgSharedRes.MyColors.TsScaleBufferFullness));
            _TimeMarkerColor = new SolidColorBrush(WpfFunctions.FormsColor2WPF(ProgSharedRes.MyColors.TsTimerMarkerColor));
        }
        #endregion constructors

        #region base overrides

        /// <summary>
        /// Detaches from the old element before attaching the new one, so handlers are never left
        /// on a view that is no longer shown.
        /// </summary>
        protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<Xamarin.Forms.View> args)
        {
            base.OnElementChanged(args);
            if (args.OldElement != null)
            {
                // _Helper may already be null here when OnDestroy ran before the element was
                // detached.
                if (_Helper != null)
                    _Helper.ResetControl();
                // Unsubscribing must happen while _View still refers to the old view, which is why
                // _View is cleared only after this.
                _View.SizeChanged -= _View_SizeChanged;
                Control.MouseDown -= NativeVolumeViewRenderer_PointerPressed;
                Control.MouseUp -= NativeVolumeViewRenderer_PointerReleased;
                Control.MouseMove -= NativeVolumeViewRenderer_PointerMoved;
                Control.MouseEnter -= Control_MouseEnter;
                Control.MouseLeave -= Control_MouseLeave;
                _View = null;
                _Helper = null;
                _NormalCursor = null;
                _TouchedCursor = null;
            }
            if(args.NewElement != null)
            {
                // The native Image is created once and reused across element changes. Stretch.Fill
                // scales the drawing to the control's size.
                if(Control == null)
                {
                    SetNativeControl(new Image());
                    Control.Stretch = Stretch.Fill;
                }
                _View = (BaseTimeShiftTrackBarView)Element;
                // Registers this renderer with the view so the view can call back into it, for
                // example through OnDestroy.
                _View.Renderer = this;
                _Model = _View._Model;
                _NormalCursor = SafeLoadImage(UIC.UIImages.Skin_Timeshift_CursorNormal);
                _TouchedCursor = SafeLoadImage(UIC.UIImages.Skin_Timeshift_CursorTouched);
                _Helper = new Helpers.RendererNavigationHelper(Control, _View, _View._FormsMyControlHelper);
                _View.InputTransparent = false;
                _View.SizeChanged += _View_SizeChanged;
                Control.MouseDown += NativeVolumeViewRenderer_PointerPressed;
                Control.MouseUp += NativeVolumeViewRenderer_PointerReleased;
                Control.MouseMove += NativeVolumeViewRenderer_PointerMoved;
                Control.MouseEnter += Control_MouseEnter;
                Control.MouseLeave += Control_MouseLeave;
                // The new element starts in the normal look even if the pointer was over the old
                // one.
                _bMouseOver = false;
            }
        }

        /// <summary>
        /// Returns null for an empty name, a missing file, or any exception while creating the
        /// bitmap. Callers treat null as "draw the fallback shape".
        /// </summary>
        static ImageSource SafeLoadImage(string fname)
        {
            try
            {
                if (!String.IsNullOrEmpty(fname) && File.Exists(fname))
                    return new BitmapImage(new Uri(fname));
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Redraws only when the pointer really was marked as over the control, which avoids
        /// repeated rebuilds.
        /// </summary>
        private void Control_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_bMouseOver == false)
                return;
            _bMouseOver = false;
            MyInvalidate();
        }

        private void Control_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_bMouseOver == true)
                return;
            _bMouseOver = true;
            MyInvalidate();
        }

        /// <summary>
        /// A size change alters the scale rectangle and marker positions, so the whole image is
        /// rebuilt.
        /// </summary>
        private void _View_SizeChanged(object sender, System.EventArgs e)
        {
            MyInvalidate();
        }

        #endregion  base overrides

        #region BaseTimeShiftTrackBarView.INativeTimeShiftTrackBarView implementation
        /// <summary>
        /// Releases the navigation helper early. OnElementChanged later checks for null, so both
        /// orders of teardown work.
        /// </summary>
        public void OnDestroy()
        {
            if (_Helper != null)
            {
                _Helper.ResetControl();
                _Helper = null;
            }
        }
        #endregion BaseTimeShiftTrackBarView.INativeTimeShiftTrackBarView implementation

        #region private methods

        /// <summary>
        /// Converts a pixel value to device-independent units using the main window's display
        /// state. It is used for pen thicknesses that are given in pixels.
        /// </summary>
        static private double Dip(double px)
        {
            return UIC.AppWindows.AppWindowsManager.MeldaTraWindow.DisplayState.PixelsToDip((float)px);
        }

        /// <summary>
        /// Nothing is drawn until the view has a real width; a NaN width means the view has not
        /// been laid out yet.
        /// </summary>
        public void MyInvalidate()
        {
            if (_View == null)
                return;
            if (Double.IsNaN(_View.Width) || _View.Width <= 0)
                return;

            var timeWindow = _View.OwnerAppWindow.OSD.TimeShiftTimeWindow;
            var times = timeWindow.GetTimes();

            // Must run before any drawing step, since each of them reads _MainRect.
            _MainRect = CalcScaleRect();
            var drawingGroup = new DrawingGroup();
            using (DrawingContext dc = drawingGroup.Open())
            {
                // Errors while drawing are swallowed, and whatever was drawn up to that point is
                // still assigned to the Image.
                try
                {
                    // A transparent rectangle the size of the view makes the drawing's bounds
                    // start at the origin and span the view, so Stretch.Fill maps drawing
                    // coordinates onto the view.
                    dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, _View.Width - 1, _View.Height - 1));
                    DrawScaleRect(dc);
                    // The cursor is drawn only when the window has a begin time and DrawScale
                    // reports that a timeshift is present.
                    if ((times.UtcBeginTime != System.DateTime.MinValue) && DrawScale(dc, times, timeWindow))
                        DrawCusor(dc, times, timeWindow);
                }
                catch { }
            }
            Control.Source = new DrawingImage(drawingGroup);
        }

        /// <summary>
        /// Disabled takes precedence over hover: when the model is disabled, the disabled colors
        /// are used whether or not the pointer is over the control.
        /// </summary>
        private void DrawScaleRect(DrawingContext dc)
        {
            bool bEnabled = _Model.bEnabled;
            Pen p = new Pen(bEnabled ? (_bMouseOver ? _ScaleMouseOverFrameColor : _ScaleFrameColor) : _ScaleDisabledFrameColor, Dip(UIC.Dimentions.TsScaleBorderThicknessPx));
            dc.DrawRectangle(bEnabled ? (_bMouseOver ? _ScaleMouseOverBackColor : _ScaleBackColor) : _ScaleDisabledBackColor, p, _MainRect);
        }

        /// <summary>
        /// Fills the buffered part and draws start and end markers for EPG events. It returns true
        /// only when a timeshift is present, which tells MyInvalidate whether to draw the cursor.
        /// </summary>
        private bool DrawScale(DrawingContext dc, UIC.OSD.Timeshift.TimeShiftTimeWindow.TimesSpanshot times, TimeShiftTimeWindow timeWindow)
        {
            var iCurEvent = -1;
            var iLastEvent = -1;
            EPG.Data.EpgEventList events = null;
            bool rc = false;
            // Finds the current channel's events that contain the window's begin and end times.
            // Without a channel both indices stay -1 and no markers are drawn.
            var cinf = EPG.EpgInstance.MainStorage.CurrentEpgChannel;
            if(cinf != null)
            { 
                events = cinf.Events;
                iCurEvent = events.unsafeFindEventForTime(times.UtcBeginTime);
                iLastEvent = events.unsafeFindEventForTime(times.UtcEndTime);
            }

            if (timeWindow.IsTimeshiftPressent)
            {
                rc = true;
                // BufferLevel is used as a fraction of the scale width. For example, a 200-wide
                // scale at 0.25 gives a fill 50 wide starting at the left edge.
                _LastBufferWidth = _MainRect.Width * times.BufferLevel;
                Rect r = new Rect(_MainRect.Left, _MainRect.Top, _LastBufferWidth, _MainRect.Height);
                dc.DrawRectangle(_FulledBackground, null, r);
            }

            var p = new System.Windows.Media.Pen(_TimeMarkerColor, Dip(UIC.Dimentions.TsScaleMarkerThicknessPx));
            double width = _View.Width;
            if ((iCurEvent >= 0) && (iLastEvent >= 0))
            {
                // Centers markers of height TsScaleMarkerHeight vertically in the view, then
                // applies the configured vertical shift.
                double vOffset = (_View.Height - UIC.Dimentions.TsScaleMarkerHeight) / 2 + UIC.Dimentions.TsScaleMarkerVerticalShift;
                // The event list is locked while it is being indexed, so it is not changed during
                // the loop.
                lock (events.csEvents)
                {
                    for (var i = iCurEvent; i <= iLastEvent; i++)
                    {
                        var st = _Model.TimeToIntMarker(events.Events[i].UtcTimeAsDT, width);
                        var lt = _Model.TimeToIntMarker(events.Events[i].UtcEndTimeAsDT, width);
                        // A start marker is skipped when its position is NaN or lies left of the
                        // scale. An end marker is skipped when its position lies right of the
                        // scale.
                        if (!Double.IsNaN(st) && (st >= _MainRect.Left))
                        {
                            dc.DrawLine(p, new System.Windows.Point(st, vOffset), new System.Windows.Point(st, vOffset + UIC.Dimentions.TsScaleMarkerHeight));
                        }

                        if (!Double.IsNaN(lt) && (lt <= _MainRect.Right))
                        {
                            dc.DrawLine(p, new System.Windows.Point(lt, vOffset), new System.Windows.Point(lt, vOffset + UIC.Dimentions.TsScaleMarkerHeight));
                        }
                    }
                }
            }
            return rc;
        }

        /// <summary>
        /// Places the cursor at the model's x position for the current time and centers it
        /// vertically in the scale. It uses bitmaps when they were loaded and colored rectangles
        /// otherwise.
        /// </summary>
        private void DrawCusor(DrawingContext dc, UIC.OSD.Timeshift.TimeShiftTimeWindow.TimesSpanshot times, TimeShiftTimeWindow timeWindow)
        {
            double width = _View.Width;
            double xCur = _Model.TimeToIntCursor(times.UtcCurrentTime, width);
            var bEnabled = _Model.bEnabled;
            if (!timeWindow.IsTrakingMode)
            {
                // Centers the cursor on xCur but clamps it at 0. For example, with xCur 5 and a
                // width of 20, the result is max(-5, 0) = 0.
                xCur = Math.Max(xCur - UIC.Dimentions.TsCursorNormalWidth / 2, 0);

                var r = new Rect(xCur, _MainRect.Top + (_MainRect.Height - UIC.Dimentions.TsCursorNormalHeight) / 2, UIC.Dimentions.TsCursorNormalWidth, UIC.Dimentions.TsCursorNormalHeight);
                if (_NormalCursor != null)
                    dc.DrawImage(_NormalCursor, r);
                else
                {
                    SolidColorBrush f = new SolidColorBrush(WpfFunctions.FormsColor2WPF(bEnabled ? ProgSharedRes.MyColors.TsCursorNormalFrame : ProgSharedRes.MyColors.TsCursorNormalDisabledFrame));
                    SolidColorBrush b = new SolidColorBrush(WpfFunctions.FormsColor2WPF(bEnabled ? ProgSharedRes.MyColors.TsCursorNormalColor : ProgSharedRes.MyColors.TsCursorNormalDisabledColor));
                    Pen p = new Pen(f, UIC.Dimentions.TsCursorNormalFrameThickness);
                    dc.DrawRectangle(b, p, r);
                }
            }
            else
            {
                // In tracking mode the centered position is not clamped, so the touched cursor may
                // extend past the left edge.
                xCur = xCur - UIC.Dimentions.TsCursorTouchedWidth / 2;
                var r = new Rect(xCur, _MainRect.Top + (_MainRect.Height - UIC.Dimentions.TsCursorTouchedHeight) / 2, UIC.Dimentions.TsCursorTouchedWidth, UIC.Dimentions.TsCursorTouchedHeight);
                if (_TouchedCursor != null)
                    dc.DrawImage(_TouchedCursor, r);
                else
                {
                    // When disabled, both modes fall back to the normal disabled frame and fill
                    // colors.
                    SolidColorBrush f = new SolidColorBrush(WpfFunctions.FormsColor2WPF(bEnabled ? ProgSharedRes.MyColors.TsCursorTouchedFrame : ProgSharedRes.MyColors.TsCursorNormalDisabledFrame));
                    SolidColorBrush b = new SolidColorBrush(WpfFunctions.FormsColor2WPF(bEnabled ? ProgSharedRes.MyColors.TsCursorTouchedColor : ProgSharedRes.MyColors.TsCursorNormalDisabledColor));
                    Pen p = new Pen(f, UIC.Dimentions.TsCursorTouchedFrameThickness);
                    dc.DrawRectangle(b, p, r);
                }
            }
        }

        /// <summary>
        /// Centers a scale of height TsScaleHeight vertically and insets it on both sides by half
        /// the wider cursor, frame included, so a cursor centered on either end still fits. For
        /// example, a view height of 30 with a scale height of 10 gives a vertical padding of 10.
        /// </summary>
        private System.Windows.Rect CalcScaleRect()
        {
            double height = _View.Height;
            double width = _View.Width;
            _Model._VertPadding = (float)(height - UIC.Dimentions.TsScaleHeight) / 2f;
            _Model._HorPadding = (float)Math.Max(UIC.Dimentions.TsCursorNormalWidth + UIC.Dimentions.TsCursorNormalFrameThickness, UIC.Dimentions.TsCursorTouchedWidth + UIC.Dimentions.TsCursorTouchedFrameThickness) / 2;
            return new System.Windows.Rect(_Model._HorPadding, _Model._VertPadding, width - _Model._HorPadding * 2, height - _Model._VertPadding * 2);
        }

        void NativeVolumeViewRenderer_PointerMoved(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Dragging is reported only while the left button is held.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var pos = e.GetPosition(Control);
                _Model.View_OnMove(pos.X, _View.Width);
                e.Handled = true;
            }
        }

        void NativeVolumeViewRenderer_PointerReleased(object sender, MouseButtonEventArgs e)
        {
            var pos = e.GetPosition(Control);
            _Model.View_OnMouseUp(pos.X, _View.Width, _View.Height);
            // Capture is released after the model has handled the release, which ends the drag
            // started in PointerPressed.
            Control.ReleaseMouseCapture();
            e.Handled = true;
        }

        void NativeVolumeViewRenderer_PointerPressed(object sender, MouseButtonEventArgs e)
        {
            var pos = e.GetPosition(Control);
            _Model.View_OnMouseDown(pos.X, _View.Width);
            // Capturing the mouse keeps move and release events coming to this control even when
            // the pointer leaves it during a drag.
            Control.CaptureMouse();
            e.Handled = true;
        }
        #endregion private methods
    }
}
