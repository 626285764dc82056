/*
 * By default, cursor changes are ignored and the mouse position is reported as the pair (-1, -1).
 */
using UIC.Managers;

namespace UIC.PlatformDepended
{
	public class IMouse
	{
		public virtual void ForceMouseCursor (MouseManager.EMouseCursor cur)
		{
		}

		public virtual double[] GetMousePosition (object baseOrNull)
		{
			return new double[] {
				-1,
				-1
			};
		}
	}
}
