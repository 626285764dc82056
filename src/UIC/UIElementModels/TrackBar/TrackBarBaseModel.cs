/*
 * Slider models. The view reports changes through OnChange, and Set pushes values to it. The color
 * model binds a slider from -100 to 100 to one VideoColorsController parameter, writes every
 * change to it, and Reset restores the parameter's default and redraws the slider.
 */
using UIC.DialogPanels;
using UIC.Managers;

namespace UIC.UIElementModels.TrackBar
{
	public class TrackBarBaseModel
	{
		protected ITrackBarView _TrackBarView;

		/// <summary>
		/// The base model ignores changes.
		/// </summary>
		public virtual void OnChange(int v)
		{
		}

		public void Set(int v)
		{
			_TrackBarView.ITrackBarView_SetValue(v);
		}

		public enum EID
		{
			Brightness,
			Contrast,
			Saturation,
			Hue
		}
	}

	public class TrackBarVideoColorParameterModel : TrackBarBaseModel
	{
		private VideoColorsController.ColorParameter _ColorParameter;

		public TrackBarVideoColorParameterModel(BaseDlgPanel context, VideoColorsController.ColorParameter p)
		{
			_ColorParameter = p;
			// The slider starts at the parameter's current value, within a fixed range of -100 to
			// 100.
			_TrackBarView = UIElementModelsViewCreator.Factory.CreateTrackBarBarView(context.Creator.RootGroup, this, p.Caption, -100, 100, p.GetValue());
		}

		public override void OnChange(int v)
		{
			_ColorParameter.SetValue(v);
		}

		public void Reset()
		{
			_ColorParameter.Reset();
			// The reset value is pushed to the view, since Reset alone does not move the slider.
			_TrackBarView.ITrackBarView_SetValue(_ColorParameter.GetValue());
		}
	}
}
