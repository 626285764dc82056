/*
 * Implements IAppWindowHeader for windows without a header. It is never possible or visible, has
 * zero height, returns false for visibility requests and menu buttons, and ignores size and
 * visibility-event calls. Code that checks IsVisible, such as OsdHelperFunctions.IsUpdating,
 * therefore treats the header as hidden.
 */
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.UIElementModels;

namespace UIC.PlatformDepended
{
	public class NoAppWindowHeader : IAppWindowHeader
	{
		public NoAppWindowHeader ()
		{
		}

        public bool IsPossible()
        {
            return false;
        }

        public bool IsVisible()
        {
            return false;
        }

        public double GetHeight()
        {
            return 0;
        }

        public bool FromOSD_SetVisible(bool visible)
        {
            return false;
        }

        public bool OnMenuButton(MenuEventParams menuEventParams)
        {
            return false;
        }

        public void OnAppWindowSize(double width, double height)
        {
        }

        public void AddVisibleEvent(NoPCL.SimpleEventHandler ev)
        {
        }

        public void RemoveVisibleEvent(NoPCL.SimpleEventHandler ev)
        {
        }

        public void ResetBackButtonApi()
        {
        }

        /// <summary>
        /// Returns null, so callers must handle having no button group.
        /// </summary>
        public IGroup GetGroupForButtons()
        {
            return null;
        }
    }
}
