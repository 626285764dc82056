/*
 * By default no visualizations are offered (an empty list, with current set to 0), and applying
 * options sends ApplyVisualization to the window's right side with no argument.
 */
using UIC.Actions;

namespace UIC.PlatformDepended
{
	public class IAudioVisualizationFactory
	{
		public virtual string[] GetNames (out int current)
		{
			current = 0;
			return new string[0];
		}

		public virtual void ApplyOptions (UIC.AppWindows.AppWindow wnd)
		{
			wnd.RightSideManager.SendSimpleCommand (UIC.AppWindows.EUICSimpleCommands.ApplyVisualization, null);
		}
	}
}
