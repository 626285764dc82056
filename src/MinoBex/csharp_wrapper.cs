/*
 * Gives managed code static entry points for device control and on-screen overlay windows by
 * forwarding each call to native functions on Module1, with bool results marshaled as one byte and
 * long overlay ids narrowed to int. Device covers the hard-mode query, the device dialog and Diseq
 * positioner commands. OSD shows, hides, deletes and draws into overlays by id. Draw copies a
 * managed Bitmap into the native canvas through a temporary GDI memory device context, between
 * begin-draw and end-draw calls.
 */
namespace MinoBex {
    using System;
    using System.Xml.XPath;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.VisualC;
    using System.Runtime.InteropServices;
    
    public class Device {
        
        /// <summary>
        /// The U1 attribute marshals the returned bool as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsHardMode() {
            return Module1.Device_IsHardMode();
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ShowDialogOfCurrentDevice() {
            // The counter is raised before the native dialog call and lowered after it returns, so
            // Engine code reading m_ShowWindowCounter sees it raised by one while the dialog runs.
            MinoBex.Engine.m_ShowWindowCounter = (MinoBex.Engine.m_ShowWindowCounter + 1);
            bool result = Module1.Device_ShowDialog(null);
            MinoBex.Engine.m_ShowWindowCounter = (MinoBex.Engine.m_ShowWindowCounter - 1);
            return result;
        }
        
        public static unsafe CDeviceInfo GetCurrentDevice() {
            return new CDeviceInfo(null);
        }
        
        /// <summary>
        /// Plain holder for the three values that SetUsalsSettings unpacks and passes to native
        /// code as separate arguments.
        /// </summary>
        public class CUsalsSettings {
            
            public bool m_bEnabled;
            
            public double m_Latitude;
            
            public double m_Longitude;
        }
        
        /// <summary>
        /// A struct with only static members, grouping positioner commands; each returns the bool
        /// result of its native call unchanged.
        /// </summary>
        public struct DiseqPositioner {
            
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool Goto(int position, int alias) {
                return Module1.Device_Diseq_Goto(position, alias);
            }
            
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool Stop() {
                return Module1.Device_Diseq_Stop();
            }
            
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool Store(int pos) {
                return Module1.Device_Diseq_Store(pos);
            }
            
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool GoEast() {
                return Module1.Device_Diseq_GoEast();
            }
            
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool GoWest() {
                return Module1.Device_Diseq_GoWest();
            }
            
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool EastLimit() {
                return Module1.Device_Diseq_EastLimit();
            }
            
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool WestLimit() {
                return Module1.Device_Diseq_WestLimit();
            }
            
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool ResetLimits() {
                return Module1.Device_Diseq_ResetLimits();
            }
            
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool SetUsalsSettings(MinoBex.Device.CUsalsSettings s) {
                // s must not be null, because its fields are read directly.
                return Module1.Device_Diseq_SetUsalsSettings(s.m_bEnabled, s.m_Latitude, s.m_Longitude);
            }
        }
    }
    
    public struct OSD {
        
        public static COnHideWindow OnHideWindow;
        
        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(System.IntPtr hdc);
        
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(System.IntPtr hObject);
        
        public class OSDWindowParams {
            
            public int Left;
            
            public int Top;
            
            public int Bottom;
            
            public int Right;
            
            public bool bAutoHide;
            
            public bool bRadioMode;
            
            public string Name;
            
            public int m_Transparency;
            
            public Color m_TransparencyColor;
            
            public int m_ID;
        }
        
        /// <summary>
        /// The count comes straight from the native canvas.
        /// </summary>
        public static int GetMaxWindowCount() {
            return Module1.OSD_Canvas_GetMaxWindowCount();
        }
        
        public static unsafe void Destroy(long id) {
            // The cast keeps only the low 32 bits in an unchecked context, so an id of 4294967297
            // becomes 1.
            int overlayId = ((int)(id));
            // The window is hidden before it is deleted.
            Module1.OSD_Window_Hide(overlayId);
            Module1.OSD_DeleteWindow(overlayId);
        }
        
        public static unsafe void Draw(long id, Bitmap gr) {
            HDC__* hMemDC;
            int overlayId = ((int)(id));
            // Every drawing step for this overlay falls between BeginDraw here and EndDraw below.
            Module1.OSD_Canvas_BeginDraw(overlayId);
            // Passing null creates a memory DC compatible with the screen.
            hMemDC = Module1.CreateCompatibleDC(null);
            void* hOldImage;
            // GetHbitmap creates a new GDI bitmap handle on each call; it is deleted after drawing.
            System.IntPtr hBitmap = gr.GetHbitmap();
            // The bitmap must be selected into the memory DC so that BitBlt can read from it; the
            // previous object is kept so it can be restored.
            hOldImage = Module1.SelectObject(hMemDC, ((void*)(hBitmap)));
            // Copies the whole bitmap from its top-left corner to the overlay's top-left corner,
            // using the bitmap's own width and height.
            Module1.OSD_Canvas_BitBlt(overlayId, 0, 0, gr.Width, gr.Height, hMemDC, 0, 0, 13369376u);
            Module1.OSD_Canvas_EndDraw(overlayId);
            // Restoring the previous object detaches the GDI bitmap from the memory DC before the
            // DC is deleted.
            Module1.SelectObject(hMemDC, hOldImage);
            DeleteDC(((System.IntPtr)((void*)(hMemDC))));
            // The bitmap handle is deleted after the DC that held it has been deleted.
            DeleteObject(hBitmap);
        }
        
        /// <summary>
        /// The flag decides whether the native show or hide call runs for the narrowed id.
        /// </summary>
        public static unsafe void Show(long id, [MarshalAs(UnmanagedType.U1)] bool visible) {
            if (visible) {
                Module1.OSD_Window_Show(((int)(id)));
            }
            else {
                Module1.OSD_Window_Hide(((int)(id)));
            }
        }
        
        public static void SetSettings([MarshalAs(UnmanagedType.U1)] bool enable, int autoHideTime) {
            // Both values are passed through unchanged.
            Module1.OSD_SetSettings(enable, autoHideTime);
        }
        
        public delegate void COnHideWindow(long plParam);
    }
}
