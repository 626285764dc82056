/*
 * Holds touch-gesture assignments as static values. The left-edge swipe is computed: brightness
 * where the platform allows it, zoom otherwise. The other assignments are plain fields with
 * defaults that nothing here loads or saves.
 */
using CPC.Customization;

namespace UIC.OptionsElements
{
	public class GestureOptions
	{
		public enum ESwipeProcess
		{
			None,
			Volume,
			Zoom,
			Brightness,
			Timeshift,
		}
		
		public enum ESwipeActionInCenter
		{
			None,
			SwitchChannel
		}

		public enum EPinchGesture
		{
			None,
			Zoom
		}

		public static ESwipeProcess LeftProcess
		{
			// Re-evaluated on each read, so it follows GlobalUI.bIsBrightnessPossible.
			get { return GlobalUI.bIsBrightnessPossible ? ESwipeProcess.Brightness : ESwipeProcess.Zoom; }
		}

		public static ESwipeProcess TopProcess=ESwipeProcess.Timeshift;
		public static ESwipeProcess RightProcess=ESwipeProcess.Volume;
		
		public static ESwipeActionInCenter HorisonalSwipe=ESwipeActionInCenter.SwitchChannel;
		public static ESwipeActionInCenter VerticalSwipe=ESwipeActionInCenter.SwitchChannel;

		public static EPinchGesture PinchGesture=EPinchGesture.Zoom;
	}
}
