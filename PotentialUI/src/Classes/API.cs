using System;
using System.Runtime.InteropServices;

namespace Potential_UI.Classes
{
    /// <summary>
    /// Declarations of the Windows desktop composition API (dwmapi.dll) that CustomForm uses.
    /// </summary>
    public class API
    {
        public const int WM_NCCALCSIZE = 0x0083;

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// rect0 is the proposed client rectangle when the message's WParam is TRUE.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NCCALCSIZE_PARAMS
        {
            public RECT rect0;
            public RECT rect1;
            public RECT rect2;
            public IntPtr lppos;
        }

        [DllImport("dwmapi.dll")]
        public static extern int DwmIsCompositionEnabled(ref bool pfEnabled);

        /// <summary>
        /// Returns TRUE (1) when composition handled the message, with its result in plResult.
        /// </summary>
        [DllImport("dwmapi.dll")]
        public static extern IntPtr DwmDefWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, out IntPtr plResult);
    }
}
