/*
 * Holds gesture choices as static fields with fixed defaults, and nothing here reads or writes
 * them to storage. Only the left-edge swipe is computed: Brightness where the platform allows it,
 * otherwise Zoom.
 */
using CPC.Customization;

namespace UIC.OptionsElements
{
	public class GestureOptions
	{
		public static ESwipeProcess TopProcess = ESwipeProcess.Timeshift;

		public static ESwipeProcess RightProcess = ESwipeProcess.Volume;

		public static ESwipeProcess LeftProcess
		{
			get { return GlobalUI.bIsBrightnessPossible ? ESwipeProcess.Brightness : ESwipeProcess.Zoom; }
		}

		public enum ESwipeProcess { None, Volume, Zoom, Brightness, Timeshift }

		public static ESwipeActionInCenter HorisonalSwipe = ESwipeActionInCenter.SwitchChannel;

		public static ESwipeActionInCenter VerticalSwipe = ESwipeActionInCenter.SwitchChannel;

		public static EPinchGesture PinchGesture = EPinchGesture.Zoom;

		public enum ESwipeActionInCenter { None, SwitchChannel }

		public enum EPinchGesture { None, Zoom }
	}
}
