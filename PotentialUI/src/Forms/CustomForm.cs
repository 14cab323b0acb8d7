/*
 * Form that computes its non-client area itself. WndProc first offers each message to the desktop
 * window manager. Only if the window manager declines does the form handle WM_NCCALCSIZE or pass
 * the message to the base form. In the designer, every message goes straight to the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Potential_UI.Classes;


namespace Potential_UI.Forms
{
    public class CustomForm : Form
    {
        /// <summary>
        /// Hidden from the property grid; returns the base value unchanged.
        /// </summary>
        [Browsable(false)]
        public new Rectangle ClientRectangle { get { return base.ClientRectangle; } }

        [DefaultValue(8), Browsable(true)]
        [Description("Determines the size (in pixels) of the border of all 4 sides of the form. " +
          "These handle resizing only.")]
        [Category("Appearance")]

        public int BorderSize { get; set; }

        private IntPtr TRUE = (IntPtr)1; IntPtr FALSE = (IntPtr)0;

        public CustomForm()
        {
            BorderSize = 8;
        }

        /// <summary>
        /// Returns what the window manager reports, or false without calling it before major
        /// version 6.
        /// </summary>
        public bool DesktopCompositionEnabled()
        {
            if (Environment.OSVersion.Version.Major > 5)
            {
                bool Enabled = false;
                API.DwmIsCompositionEnabled(ref Enabled);
                return Enabled;
            }
            else return false;
        }

        protected override void WndProc(ref Message m)
        {
            if (!DesignMode)
            {

                IntPtr Result = IntPtr.Zero;
                // As in DesktopCompositionEnabled, the composition API is only called from
                // version 6 on, where it exists.
                IntPtr CallProcedure = FALSE;
                if (Environment.OSVersion.Version.Major > 5)
                    CallProcedure = API.DwmDefWindowProc(m.HWnd, m.Msg, m.WParam, m.LParam, out Result);

                // When the window manager handled the message, its result is used and the form's
                // own processing is skipped.
                if (CallProcedure == TRUE)
                {
                    m.Result = Result;
                }
                else
                {

                DesktopCompositionEnabled();
                switch (m.Msg)
                {
                    case API.WM_NCCALCSIZE:

                          WM_NCCALCSIZE(ref m);
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
                }
            }
            else
            {
                base.WndProc(ref m);
            }

        }

        private void WM_NCCALCSIZE(ref Message m)
        {
            // Only when wParam is TRUE does lParam point to an NCCALCSIZE_PARAMS whose first
            // rectangle becomes the client area.
            if (m.WParam == TRUE)
            {

                API.NCCALCSIZE_PARAMS Params = (API.NCCALCSIZE_PARAMS)Marshal.PtrToStructure(m.LParam, typeof(API.NCCALCSIZE_PARAMS));
                // With base.WndProc not called, the client area is the proposed window rectangle
                // inset 20 at top, 8 left, 2 right, none at the bottom.
                Params.rect0.Top += 20;
                Params.rect0.Left += 8;
                Params.rect0.Right -= 2;
                Marshal.StructureToPtr(Params, m.LParam, true);
            }

        }
    }
 }
