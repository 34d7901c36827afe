/*
 * Declares handler shapes for the start, progress and completion events of an extraction, plus a
 * progress argument type.
 */
using System;
using System.Windows.Controls;
namespace iTransGo.Helpers
{
    public delegate void ExtractCompleteEventHandel(EventArgs args);
    public delegate void ExtractProgressEventHandel(ExtractProgressEventArgs args);
    public delegate void ExtractStartEventHandel(EventArgs args);

    /// <summary>
    /// Adds no members, so progress handlers learn nothing beyond the fact that the event was
    /// raised.
    /// </summary>
    public class ExtractProgressEventArgs : EventArgs
    {
    }
}
