using BaseTypes;
using CPC.Engines.Settings;
using UIC.AppWindows;
using CPC.Helpers;
using UIC.RightSide;
using NoPCL;

namespace UIC.PlatformDepended
{
    /// <summary>
    /// 1) Mobile version - no custom controls like IAudioVisualizationApi
    /// 2) Transparent bg and back video wnd
    /// </summary>
    public class IAudioVisualizationFactory
    {
        /// <param name="current">Default is 0</param>
        public virtual string[] GetNames(out int current)
        {
            // An empty list with index 0; callers must not index into the list when it is empty.
            current = 0;
            return new string[] { };
        }

        public virtual void ApplyOptions(AppWindow wnd)
        {
            // Requires RightSideManager to be set on the window; sends the apply command with no
            // argument.
            wnd.RightSideManager.SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.ApplyVisualization, null);
        }
    }
}
