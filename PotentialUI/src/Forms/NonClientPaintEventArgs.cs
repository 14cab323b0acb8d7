/*
 * Bundles a Graphics, a clipping Region and a bounds rectangle as event data for painting.
 */
using System;
using System.Drawing;

namespace Potential_UI.Forms
{
    public class NonClientPaintEventArgs : EventArgs
    {
        #region Properties

        public Graphics Graphics
        {
            get;
            set;
        }

        public Region ClippingRegion
        {
            get;
            set;
        }

        public Rectangle Bounds
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the references as passed, with no copy or validation; the caller keeps ownership
        /// of the Graphics and Region.
        /// </summary>
        public NonClientPaintEventArgs(Graphics g, Region ClippingRegion, Rectangle bounds)
        {
            Graphics = g;
            this.ClippingRegion = ClippingRegion;
            Bounds = bounds;
        }

        #endregion
    }
}
