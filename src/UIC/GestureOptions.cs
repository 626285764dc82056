/*
 * Static gesture bindings. The top, right, center-swipe and pinch fields start as timeshift,
 * volume, channel switching and zoom, and can be reassigned. LeftProcess is computed on each read:
 * brightness when GlobalUI allows it, zoom otherwise.
 */
using CPC.Customization;

namespace UIC
{
    public class GestureOptions
    {
        public enum ESwipeActionInCenter
        {
			None = 0,
			SwitchChannel,
        }

        public enum EPinchGesture
        {
            None = 0,
            Zoom,
        }

		public enum ESwipeProcess
		{
			None = 0,
			Volume,
			Zoom,
			Brightness,
			Timeshift,
		}
		
		
        static public ESwipeProcess LeftProcess
		{
			get
			{
				if (CPC.Customization.GlobalUI.bIsBrightnessPossible)
					return ESwipeProcess.Brightness;
				else
					return ESwipeProcess.Zoom;
			}
		}
		
		static public ESwipeProcess TopProcess=ESwipeProcess.Timeshift;
        static public ESwipeProcess RightProcess=ESwipeProcess.Volume;

        static public ESwipeActionInCenter HorisonalSwipe = ESwipeActionInCenter.SwitchChannel;
        static public ESwipeActionInCenter VerticalSwipe = ESwipeActionInCenter.SwitchChannel;
        static public EPinchGesture PinchGesture = EPinchGesture.Zoom;
    }
}
