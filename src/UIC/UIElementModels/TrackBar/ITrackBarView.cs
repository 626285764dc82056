namespace UIC.UIElementModels.TrackBar
{
	/// <summary>
	/// Track bar view contract whose only operation sets an integer value.
	/// </summary>
	public interface ITrackBarView
	{
		void ITrackBarView_SetValue(int v);
	}
}
