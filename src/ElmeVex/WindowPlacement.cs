using System.Runtime.InteropServices;


namespace ElmeVex
{
    // Summary:
    //     the x and y coordinate of a given point.
    [StructLayout(LayoutKind.Sequential)]
    internal struct PPoint
    {
        // Summary:
        //     The horizontal(x) coordinate.
        public int x;
        //
        // Summary:
        //     The vertical(y) coordinate.
        public int y;

        private PPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }


    // Summary:
    //     a rectangle defined by its top left and bottom right corners
    [StructLayout(LayoutKind.Sequential)]
    internal struct Rect
    {
        // Summary:
        //     The x-coordinate of the left
        public int left;
        //
        // Summary:
        //     The y-coordinate of the top
        public int top;
        //
        // Summary:
        //     The x-coordinate of the right
        public int right;
        //
        // Summary:
        //     The y-coordinate of the bottom
        public int bottom;

        private Rect(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }


    // Summary:
    //     structure contains informations about the placement of a window and the method
    //     used to show that window
    [StructLayout(LayoutKind.Sequential)]
    internal struct WindowPlacement
    {
        // Summary:
        //     The length of the structure in bytes.
        public uint length;
        //
        // Summary:
        //     The flags that control the position of the minimized window and the method
        //     by which the window is restored.
        public uint flags;
        //
        // Summary:
        //     The Current show state.
        public uint showCmd;
        //
        // Summary:
        //     The coordinates of the window's upper-left corner when the window is minimized.
        public PPoint minPosition;
        //
        // Summary:
        //     The coordinates of the window's upper-left corner when the window is maximized.
        public PPoint maxPosition;
        //
        // Summary:
        //     The coordinates of the window when it is in the normal state.
        public Rect normalPosition;

        /// <summary>
        /// Struct fields are all zero by default; this constructor only sets the length, and being
        /// private it is unused outside the struct.
        /// </summary>
        private WindowPlacement(uint length)
        {
            this.length = length;
            flags = 0;
            showCmd = 0;
            minPosition = new PPoint();
            maxPosition = new PPoint();
            normalPosition = new Rect();
        }
    }
}
