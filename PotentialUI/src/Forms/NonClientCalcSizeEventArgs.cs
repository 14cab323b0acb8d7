/*
 * Holds a proposed client rectangle as event data, set by the constructor, which any handler may
 * replace.
 */
using System;
using System.Drawing;

namespace Potential_UI.Forms
{
    public class NonClientCalcSizeEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Settable, so a handler can hand back a different rectangle than the one proposed.
        /// </summary>
        public Rectangle ProposedClientRectangle
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        public NonClientCalcSizeEventArgs(Rectangle ProposedClientRectangle)
        {
            this.ProposedClientRectangle = ProposedClientRectangle;
        }

        #endregion
    }
}
