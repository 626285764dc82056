/*
 * Holds a platform surface object and its native handle. Both are fixed at construction and
 * exposed read-only; MeldaTraGraph passes the wrapper on to its UI player.
 */
using System;

namespace BaseEngine
{
    public class MySurfaceWrapper
    {
        private object _SurfaceValue;
        private IntPtr _SurfaceHandleValue;
        public IntPtr SurfaceHandleValue
        {
            get { return _SurfaceHandleValue; }
        }

        public  object SurfaceValue2
        {
            get { return _SurfaceValue; }
        }


        public MySurfaceWrapper(object o, IntPtr h, bool fake)
        {
            _SurfaceValue = o;
            _SurfaceHandleValue = h;
        }

       public void OnDestroy()
        {
        }
    }
}
