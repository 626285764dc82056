/*
 * Carries one key event to UI handlers. It holds the raw key, the key translated by
 * MyKeycodes.Update2, the press direction, a repeat count, the source kind and opaque native event
 * objects. Both constructors fill Key and UpdatedKey, so handlers can read either.
 */
using UIC.Actions;

namespace UIC.Helpers
{
    public class UICKeyEventArgs
    {
        public MyKeycode Key;
        public MyKeycode UpdatedKey;

        public bool         bIsDown;
        public bool         bIsLongPress = false;
        /// <summary>
        /// Zero marks the first event of a press; only the three-argument constructor sets it.
        /// </summary>
        public int RepeatCount0ForFirst = 0;

        public object AndroidEvent;
        public object NativeEventArgs;

        public enum ESourceType : int
        {
            Unknow,
            VirtualKeyboard,
            RemoteControl,
        }
        
        /// <summary>
        /// FromRemoteControl is the only creator here that changes it; other events keep Unknow
        /// unless a caller assigns the field.
        /// </summary>
        public ESourceType SourceType = ESourceType.Unknow;

        public UICKeyEventArgs(MyKeycode k, bool isDown)
        {
            this.Key = k;
            UpdatedKey = MyKeycodes.Update2(k);

            this.bIsDown = isDown;
        }

        public UICKeyEventArgs(MyKeycode k, int repeats0ForFirst, bool isDown)
        {
            this.Key = k;
            UpdatedKey = MyKeycodes.Update2(k);

            this.bIsDown = isDown;
            this.RepeatCount0ForFirst = repeats0ForFirst;
        }
        
        public static UICKeyEventArgs FromRemoteControl(MyKeycode k, bool isDown)
        {
            var e = new UICKeyEventArgs(k, isDown);
            e.SourceType = ESourceType.RemoteControl;
            return e;
        }
    }
}
