/*
 * Wraps a hit-test value as event data, keeping both the raw pointer and its NCHITTEST enum form.
 */
using System;

using Lizard.Windows.Native;

namespace Potential_UI.Forms
{
    public class NonClientHitTestEventArgs : EventArgs
    {
        #region Properties

        public IntPtr Result
        {
            get;
            set;
        }

        public NativeMethods.NCHITTEST HITTEST_RESULT
        {
            get;
            protected set;
        }

        #endregion

        #region Constructor

        public NonClientHitTestEventArgs(IntPtr HitTestValue)
        {
            Result = HitTestValue;
            // Fixed at construction: later assignments to Result do not update HITTEST_RESULT.
            HITTEST_RESULT = (NativeMethods.NCHITTEST)HitTestValue.ToInt32();
        }

        #endregion

        #region Return value getters

        /// <summary>
        /// Returns Result as it stands now, including any value a handler assigned.
        /// </summary>
        public IntPtr GetResult()
        {
            return Result;
        }

        #endregion
    }
}
