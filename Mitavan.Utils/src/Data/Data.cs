/*
 * Enumerations for a task's run state, the severity of a status entry, and bit flags saying which
 * parts of a status update apply.
 */
using System;

namespace Mitavan.Utils.Data
{
    public enum StateEnum
    {
        NotStarted = 0,
        Running = 1,
        CancelRequested = 4,
        Cancelled = 5,
        Completed = 9,
    }

    public enum StatusEntryType
    {
        Error = 0,
        Warning = 1,
        Info = 2,
    }

    /// <summary>
    /// Each flag is its own bit, so values combine with bitwise OR; None selects nothing.
    /// </summary>
    [Flags]
    public enum StatusUpdateFlags
    {
        None = 0,
        UpdateProgress = 0x0001,
        UpdateText = 0x0002,
        WriteOutputToLog = 0x0004,
    }

}
