/*
 * Gives the argument type an Empty constant that is null, so passing Empty passes no argument
 * object at all.
 */
namespace UIC.AppWindows
{
        public class UICSimpleCommandsArgs
        {
                public const UICSimpleCommandsArgs Empty = null;

        }
}
