// Stand-in for the outside library Lizard.Windows.Native, which no registry serves: only the
// members that PotentialUI calls. There is no user32 here, so the window functions do their
// work through Windows Forms (and, under Mono, its own window objects).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Lizard.Windows.Native
{
    public static class NativeMethods
    {
        /// <summary>Windows' non-client hit-test codes.</summary>
        public enum NCHITTEST
        {
            CLIENT = 1,
            CAPTION = 2,
            LEFT = 10,
            RIGHT = 11,
            TOP = 12,
            TOPLEFT = 13,
            TOPRIGHT = 14,
            BOTTOM = 15,
            BOTTOMLEFT = 16,
            BOTTOMRIGHT = 17,
            BORDER = 18
        }

        public static readonly IntPtr TRUE = (IntPtr)1;
        public static readonly IntPtr FALSE = (IntPtr)0;

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public Rectangle Rect
            {
                get { return Rectangle.FromLTRB(Left, Top, Right, Bottom); }
            }

            public static RECT FromRectangle(Rectangle Rectangle)
            {
                RECT r;
                r.Left = Rectangle.Left;
                r.Top = Rectangle.Top;
                r.Right = Rectangle.Right;
                r.Bottom = Rectangle.Bottom;
                return r;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NCCALCSIZE_PARAMS
        {
            public RECT rectProposed;
            public RECT rectBeforeMove;
            public RECT rectClientBeforeMove;
            public IntPtr lppos;
        }

        private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly Dictionary<IntPtr, Graphics> WindowGraphics = new Dictionary<IntPtr, Graphics>();

        /// <summary>
        /// Delivers the message to the window procedure of the control that owns the handle and
        /// returns its result.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam)
        {
            Control Target = Control.FromHandle(hWnd);
            if (Target == null)
                return IntPtr.Zero;
            object[] Args = { Message.Create(hWnd, Msg, wParam, lParam) };
            WndProc.Invoke(Target, Args);
            return ((Message)Args[0]).Result;
        }

        /// <summary>
        /// A device context covering the whole window, frame included. Give it back with ReleaseDC.
        /// </summary>
        public static IntPtr GetWindowDC(IntPtr hWnd)
        {
            Graphics g = Graphics.FromHwnd(WholeWindow(hWnd));
            IntPtr hdc = g.GetHdc();
            WindowGraphics[hdc] = g;
            return hdc;
        }

        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            Graphics g;
            if (!WindowGraphics.TryGetValue(hDC, out g))
                return 0;
            WindowGraphics.Remove(hDC);
            g.ReleaseHdc(hDC);
            g.Dispose();
            return 1;
        }

        /// <summary>
        /// Fills the window's bounds in screen coordinates.
        /// </summary>
        public static bool GetWindowRect(IntPtr hWnd, ref RECT lpRect)
        {
            Control Target = Control.FromHandle(hWnd);
            if (Target == null)
                return false;
            lpRect = RECT.FromRectangle(Target.Parent == null ? Target.Bounds : Target.Parent.RectangleToScreen(Target.Bounds));
            return true;
        }

        /// <summary>
        /// Mono gives each control a client window inside a whole window that holds its frame; the
        /// handle is the client one. Elsewhere the handle is the whole window already.
        /// </summary>
        private static IntPtr WholeWindow(IntPtr hWnd)
        {
            Type Hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
            if (Hwnd == null)
                return hWnd;
            object Window = Hwnd.GetMethod("ObjectFromHandle").Invoke(null, new object[] { hWnd });
            return Window == null ? hWnd : (IntPtr)Hwnd.GetProperty("WholeWindow").GetValue(Window);
        }
    }
}
