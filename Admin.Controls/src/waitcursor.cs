/*
 * Shows the wait cursor across the application for the span of a using block. Construction saves
 * the current override cursor, and Dispose restores it.
 */
using System;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor _oldCursor;

        public WaitCursor()
        {
            _oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _oldCursor;
        }
    }
}
