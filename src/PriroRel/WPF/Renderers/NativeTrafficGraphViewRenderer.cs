/*
 * Draws a small status graph into a WPF Image. For network tuners, or when no playback info
 * exists, it shows a bar chart of speed archive samples. Otherwise it shows two horizontal bars
 * for signal level and quality. The graph is redrawn on attach, on control size changes and on
 * every OnTimer call. lock(this) together with _bCanInvalidate keeps timer redraws from running
 * once the element has been detached. Mouse down and mouse leave call the view's OnTouch with
 * false and true respectively.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using PriroRel.WPF.Code;
using UIC;
using ProgSharedRes;

using Xamarin.Forms.Platform.WPF;
using PriroRel.MyViews;


namespace PriroRel.WPF.Renderers
{
    class NativeTrafficGraphViewRenderer : ViewRenderer<Xamarin.Forms.View, Image>, TrafficGraphView.INativeTrafficGraphView
    {
        #region private fields
        TrafficGraphView _View;
        /// <summary>
        /// Stays 0 here, so the graph uses the full view width.
        /// </summary>
        int _HorPadding;
        float _Div;
        Color _Color;
        Color _ErrorColor;
        /// <summary>
        /// Set true on attach and false on detach under lock(this). OnTimer checks it under the
        /// same lock, so no timer redraw runs for a detached view.
        /// </summary>
        bool _bCanInvalidate;
        #endregion private fields

        #region constructors
        public NativeTrafficGraphViewRenderer()
        {
            _Div = UIC.AppWindows.AppWindowsManager.MeldaTraWindow.DisplayState.DipToPixels(Dimentions.VerticalDivForElements) / 2;
            _HorPadding = 0;
            _Color = WpfFunctions.FormsColor2WPF(MyColors.ThirdColor);
            _ErrorColor = WpfFunctions.FormsColor2WPF(MyColors.ErrorColor);
        }
        #endregion constructors

        #region base overrides
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            if(e.NewElement == null)
            {
                // Taking the same lock as OnTimer means detaching waits for a redraw that is
                // already running to finish.
                lock (this)
                {
                    _bCanInvalidate = false;
                    Control.MouseDown -= Control_MouseDown;
                    Control.MouseLeave -= Control_MouseLeave;
                }
            }
            if(e.NewElement != null)
            {
                if(Control == null)
                {
                    SetNativeControl(new Image());
                    Control.Stretch = Stretch.Fill;
                }
                _bCanInvalidate = true;
                _View = (TrafficGraphView)e.NewElement;
                _View.Renderer = this;
                Control.MouseDown += Control_MouseDown;
                Control.MouseLeave += Control_MouseLeave;
                Control.SizeChanged += Control_SizeChanged;
                MyInvalidate();
            }
        }

        void Control_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            MyInvalidate();
        }


        void Control_MouseLeave(object sender, MouseEventArgs e)
        {
            _View.OnTouch(true);
            e.Handled = true;
        }

        void Control_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _View.OnTouch(false);
            e.Handled = true;
        }

        #endregion base overrides

        /// <summary>
        /// Redraws only while attached. Exceptions during a timer redraw are ignored.
        /// </summary>
        public void OnTimer()
        {
            lock (this)
            {
                try
                {
                    if (_bCanInvalidate)
                        MyInvalidate();
                }
                catch { } // isn't important
            }
        }


        #region private methods
        private void MyInvalidate()
        {
            double left = _HorPadding;
            double top = 0;
            double right = _View.Width - _HorPadding;
            // Leaves ToolBarButtonDiv free at the bottom of the view.
            double bottom = _View.Height - Dimentions.ToolBarButtonDiv;

            if (Double.IsNaN(Control.Height) || _View.Width <= 0)
                return;

            var info = CPC.Engines.GraphPlaybackInfo.LastValue;
            var bNet = (info == null) || BaseTypes.TunerTypes.IsNet(info.TunerType);
            var drawingGroup = new DrawingGroup();

            using (DrawingContext dc = drawingGroup.Open())
            {
                try
                {
                    dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, _View.Width, _View.Height));

                    Pen p = new Pen(new SolidColorBrush(_Color), 1);

                    // The speed graph needs a network source, a positive drawing width and a
                    // control width that has been set. Any other case falls through to the signal
                    // bars.
                    if (bNet && ((right - left) > 0) && !double.IsNaN(Control.Width))
                    {
                        int iPerSecond;

                        var arr = Tools.SpeedArchive.GetSpeedArchive(out iPerSecond);
                        if(arr != null)
                        {
                            // iMax is the largest positive sample. When every sample is zero or
                            // negative it stays 0, and no graph is drawn.
                            var iMax = 0;
                            foreach (var speed in arr)
                                if (speed > iMax)
                                    iMax = speed;

                            var pErr = new Pen(new SolidColorBrush(_ErrorColor), 1);
                            if (iMax > 0)
                            {
                                // Insets the frame by 1 pixel, then the plot area by 2 more pixels
                                // inside it.
                                left++;
                                top++;
                                right--;
                                bottom--;


                                dc.DrawRectangle(Brushes.Transparent, p, new Rect(left, top, (right - left), (bottom - top)));
                                top += 2;
                                bottom -= 2;
                                left += 2;
                                right -= 2;

                                // fV converts a sample to pixels of height, and fH is the width of
                                // one of the iPerSecond slots.
                                var fV = ((float)(bottom - top)) / ((float)iMax);
                                var fH = ((float)(right - left)) / (float)iPerSecond;
                                bool bLastIsNegative = false;
                                for (var i = 0; i < arr.Length; i++)
                                {
                                    // Right-aligns the samples, so the newest one sits in the last
                                    // slot. For example, with 60 slots and 40 samples, the first
                                    // sample goes in slot 20.
                                    var horInd = i + (iPerSecond - arr.Length);
                                    var val = arr[i];
                                    // Negative samples are drawn by their absolute value, and the
                                    // pen changes at sign changes.
                                    var bNegative = val < 0;
                                    var vertPixels = (int)(Math.Abs(val) * fV);

                                    var loopPen = p;
                                    if (bLastIsNegative != bNegative)
                                    {
                                        bLastIsNegative = bNegative;
                                        loopPen = bNegative ? pErr : p;
                                    }
                                    // Each bar grows up from the bottom and is one pixel narrower
                                    // than its slot, which leaves a gap between bars.
                                    dc.DrawRectangle(loopPen.Brush, loopPen, new Rect(left + horInd * fH, bottom - vertPixels, fH - 1, vertPixels));
                                }

                            }
                        }
                    }
                    else
                    {
                        // Splits the height into thirds, with level at the top and quality at the
                        // bottom. For example, a height of 30 gives bars at 0 and at 30 - 20 + 10
                        // = 20, each 10 high.
                        var itemHeight = (bottom - top) / 3.0;
                        double tItem = 0;
                        SignalRect(dc, info.Signal.m_LevelOrBufferingPercent, tItem, itemHeight, p, left, right);
                        tItem = (bottom - top) - itemHeight * 2 + itemHeight;
                        SignalRect(dc, info.Signal.m_QualityOrMinus, tItem, itemHeight, p, left, right);
                    }

                    Control.Source = new DrawingImage(drawingGroup);
                }
                catch
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Draws an outlined bar filled to value percent of its width, with the fill clamped
        /// between 0 and the full width. Negative values draw nothing.
        /// </summary>
        private void SignalRect(DrawingContext dc, int value, double topItem, double hItem, Pen pen, double left, double right)
        {
            if (value >= 0)
            {
                dc.DrawRectangle(Brushes.Transparent, pen, new Rect(left, topItem, (right - left), hItem));

                var payload = right - left;
                var hPortion = payload * value / 100.0;
                if (hPortion > payload)
                    hPortion = payload;
                if (hPortion < 0)
                    hPortion = 0;
                payload = payload * 0.7;
                // The gradient end point is given relative to the filled part. For example, a
                // width of 100 at value 50 gives 70 / 50 = 1.4, so the bad-to-good gradient always
                // spans 70% of the full width.
                Brush b = new LinearGradientBrush(WpfFunctions.FormsColor2WPF(MyColors.BadSignalColor), WpfFunctions.FormsColor2WPF(MyColors.GoodSignalColor), new Point(0, 0), new Point(payload / hPortion, 0));
                dc.DrawRectangle(b, null, new Rect(left, topItem, hPortion, hItem));
            }
        }
        #endregion private methods
    }
}
