using NoPCL;
using UIC.Actions;
using UIC.Managers;

namespace UIC.PlatformDepended
{
    /// <summary>
    /// Not menu, not forms, others extern feature
    /// </summary>
    public class IMouse
    {
        public virtual void ForceMouseCursor(MouseManager.EMouseCursor cur)
        {
        }

        /// <summary>
        /// Returns {-1, -1}, two values in x,y order, when the position is unknown.
        /// </summary>
        public virtual double[] GetMousePosition(object? baseOrNull)
        {
            return new double[] { -1, -1 };
        }
    }
}
