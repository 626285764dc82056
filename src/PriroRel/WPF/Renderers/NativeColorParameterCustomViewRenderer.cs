/*
 * Draws a horizontal value bar for a colour parameter into a WPF Image, and turns left-button
 * presses and drags into a 0..1 position that it reports to the view. OnElementChanged detaches
 * from the old view, then registers this renderer as the new view's Renderer and hooks size and
 * mouse events. A size change or an outside call to MyInvalidate rebuilds the whole drawing from
 * the parameter's current value. A mouse down captures the mouse so that drags outside the image
 * still report, and a mouse up releases the capture and reports with up set to true.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using UIC.Managers;
using UIC.OSD;

namespace PriroRel.WPF.Renderers
{
internal class NativeColorParameterCustomViewRenderer : Xamarin.Forms.Platform.WPF.ViewRenderer<Xamarin.Forms.View, System.Windows.Controls.Image>, MyViews.ColorParameterCustomView.INativeColorParameterCustomView
{
    /// <summary>
    /// Stroke thickness of the frame; the value fill is also inset by this amount so it does not
    /// cover the frame.
    /// </summary>
    const double LineWidth = 1;
	private MyViews.ColorParameterCustomView? _View;
	private System.Windows.Media.Color _BackgroundColor = PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(
        ProgSharedRes.MyColors.OsdZoomBackgroundColor);
    private System.Windows.Media.Color _FrameColor = PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(
        ProgSharedRes.MyColors.OsdZoomFrameColor);
    private System.Windows.Media.Color _ValueColor = PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(
        ProgSharedRes.MyColors.OsdZoomValueColor);

    protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<Xamarin.Forms.View> e)
    {
        base.OnElementChanged(e);
        if (e.OldElement != null)
        {
            if (_View != null)
            {
				_View.SizeChanged -= _View_SizeChanged;
                _View.Renderer = null;
				_View = null;
            }
			// Control is assumed to exist here because it was created when the old element was
			// attached.
			Control!.MouseDown -= Control_MouseDown;
			Control.MouseMove -= Control_MouseMove;
			Control.MouseUp -= Control_MouseUp;
        }
        if (e.NewElement != null)
        {
            if (Control == null)
            {
                var myImage = new System.Windows.Controls.Image();               

                // Fill stretches the drawing to the image bounds, so drawing coordinates match
                // view coordinates.
                myImage.Stretch = Stretch.Fill;
                SetNativeControl(myImage);
            }
            _View = (MyViews.ColorParameterCustomView)e.NewElement;
            _View.Renderer = this;
			_View.SizeChanged += _View_SizeChanged;
			Control!.MouseDown += Control_MouseDown;
			Control.MouseMove += Control_MouseMove;
			Control.MouseUp += Control_MouseUp;

            MyInvalidate();
        }
    }

	private void _View_SizeChanged(object? sender, EventArgs e)
	{
		MyInvalidate();
	}

	private void Control_MouseDown(object sender,System.Windows.Input.MouseButtonEventArgs e)
	{
		ProcessMouse(e, false);
		// Capturing keeps MouseMove and MouseUp arriving while the pointer is dragged outside the
		// image.
		Control!.CaptureMouse();
		e.Handled = true;
	}
	private void Control_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
	{
		// Moves change the value only while the left button is held, so hovering does nothing.
		if(e.LeftButton==	System.Windows.Input.MouseButtonState.Pressed)
		{
			ProcessMouse(e, false);
			e.Handled = true;
		}
	}
	private void Control_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
		ProcessMouse(e, true);
		Control!.ReleaseMouseCapture();
		e.Handled = true;
	}
	/// <summary>
	/// Converts the pointer X to a fraction of the view width, clamped to [0,1]: with width 200,
	/// X=250 gives 1.25 and then 1, and X=-10 gives 0.
	/// </summary>
	private void ProcessMouse(System.Windows.Input.MouseEventArgs e, bool up)
	{
		if (_View == null)
			return;
		double width = _View.Width;
		// Before layout the width is NaN or 0, and dividing by it would give a meaningless
		// fraction.
		if (double.IsNaN(width) || width <= 0)
			return;
		System.Windows.Point loc = e.GetPosition(Control!);
		double xx = loc.X / width;
		if (xx < 0)
			xx = 0;
		if(xx>1)
			xx = 1;
		_View.OnTouch((float)xx,up);
	}

	public void MyInvalidate()
    {
		if (_View == null || Control == null)
			return;
        double width = _View.Width;
        double height = _View.Height;
        if (double.IsNaN(width) || width <= 0 || double.IsNaN(height) || height <= 0)
            return;

        // CalcRect returns the bar rectangle (left, top, right, bottom) inside the view size.
        OsdHelperFunctions.CalcRect((float)width, (float)height,
            out float l, out float t, out float r, out float b);
        var drawingGroup = new DrawingGroup();
        using (var dc = drawingGroup.Open())
        {
            try
            {
                dc.DrawRectangle(new SolidColorBrush(_BackgroundColor), null,
                    new Rect((double)l, (double)t, (double)(r - l), (double)(b - t)));

                dc.DrawRectangle(null, new Pen(new SolidColorBrush(_FrameColor), LineWidth), new Rect(l, t, r - l, b - t));
                double value = VideoColorsController.ToFloat(_View._ColorParameter.GetValue());
                // ll is the X where the fill ends: with l=10, r=110 and value 0.5, ll is 60.
                double ll = (r - l) * value + l;

                // The fill is clamped to stay inside the frame strokes; if ll does not pass the
                // left stroke, no fill is drawn.
                double posRightStrokeMax = r - LineWidth;
				double posLeftStrokeMin = l+LineWidth;
				if (ll > posRightStrokeMax)
                    ll = posRightStrokeMax;
				if (ll > posLeftStrokeMin)
					dc.DrawRectangle(new SolidColorBrush(_ValueColor), null, new Rect(
                        posLeftStrokeMin, t,
                        ll - posLeftStrokeMin, b - t));

                double center = (l + r) / 2;
                
                // Once the fill passes the centre, the centre mark is drawn in the background
                // colour over the fill, otherwise in the frame colour, so it stays visible.
                var clr = ll > center ? _BackgroundColor : _FrameColor;
                dc.DrawLine(new Pen(new SolidColorBrush(clr), 2), new Point(
                     center, b), new Point(center, t));
                

            }
            catch
            {

            }
        }

        // Set after the using block ends, because the DrawingGroup content is committed only when
        // its context closes.
        Control.Source = new DrawingImage(drawingGroup);
    }
}
}
