/*
 * Tracks one long-running operation that callers report into. It holds a state that moves from
 * NotStarted to Running, CancelRequested and then Completed or Cancelled, along with progress
 * clamped to a maximum, a status text, messages gathered in a Result, and a registry of
 * RemainingTimeIndicator entries keyed by worker id. Status changes can be echoed to the console
 * and appended to a log file. SetText with addTimeTracker opens timed phases, and StopTimeTrackers
 * or SetCompleted closes the open one. PrintTimeTrackersToLogFile then writes per-phase and total
 * durations, which come from firstStart and lastEnd, together with a log-lines-per-second figure.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Mitavan.Utils.Data
{
    public class StatusIndicator
    {
        /// <summary>
        /// The setters keep currentProgress within 0..maxProgress, so reading it never needs a
        /// second check.
        /// </summary>
        private int maxProgress = 0;
        private int currentProgress = 0;
        private ThreadSafeDictionary<string, RemainingTimeIndicator> workers = new ThreadSafeDictionary<string, RemainingTimeIndicator>();
        private List<timeTracker> timeTrackers = new List<timeTracker>();
        private class timeTracker
        {
            public string Text { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
            /// <summary>
            /// Gives zero when EndTime is not after StartTime, which covers a phase still open with
            /// EndTime at DateTime.MinValue.
            /// </summary>
            public TimeSpan ElapsedTime { get { if (EndTime <= StartTime) return new TimeSpan(0); else return new TimeSpan(EndTime.Ticks - StartTime.Ticks); } }
        }
        /// <summary>
        /// Holds the most recently opened phase; an EndTime of DateTime.MinValue marks it as still
        /// open.
        /// </summary>
        private timeTracker currentTimeTracker = null;
        /// <summary>
        /// firstStart starts at MaxValue so the first recorded start always replaces it; lastEnd at
        /// MinValue means nothing has been stopped yet.
        /// </summary>
        private DateTime firstStart = DateTime.MaxValue;
        private DateTime lastEnd = DateTime.MinValue;

        public string Caption { get; set; }
        public StateEnum State { get; private set; }
        /// <summary>
        /// Lowering the maximum pulls the current value down with it: current 80 with max set to 50
        /// leaves current at 50.
        /// </summary>
        public int MaxProgress { get { return maxProgress; } set { if (currentProgress > value) { currentProgress = value; }  maxProgress = value; } }
        public string ProgressValueDescription { get; set; }
        /// <summary>
        /// Clamps to 0..MaxProgress (max 100: 150 gives 100, -5 gives 0); a positive value moves
        /// NotStarted to Running but leaves every other state alone.
        /// </summary>
        public int CurrentProgress { get { return currentProgress;  } set {
            int progress = value;
            if (progress > this.MaxProgress) progress = this.MaxProgress;
            if (progress < 0) progress = 0;
            currentProgress = progress;
            if (currentProgress > 0 && this.State == StateEnum.NotStarted) {
                State = StateEnum.Running;
            }
        } }
        /// <summary>
        /// Truncates to a whole percent: 25 of 200 gives 12; a zero maximum divides by 1, and the
        /// clamp has already forced current to 0.
        /// </summary>
        public int CurrentProgressPercent { get { return (int)((double)(currentProgress > 0 ? currentProgress : 0) / (maxProgress > 0 ? maxProgress : 1) * 100.0); } }
        public string StatusText { get; private set; }
        public string LogFilePath { get; set; }
        public StatusUpdateFlags IndicatorTypeFlags { get; private set; }
        public Result OperationResult { get; private set; }
        public bool HasErrors { get { return this.OperationResult.HasErrors; } }
        public bool HasWarnings { get { return this.OperationResult.HasWarnings; } }
        public bool HasInfo { get { return this.OperationResult.HasInfo; } }

        /// <summary>
        /// True only between Cancel and SetCompleted, which turns the request into Cancelled.
        /// </summary>
        public bool CancelRequested { get { return State == StateEnum.CancelRequested; } }
        public RemainingTimeIndicator RemainingTime { get; set; }

        public object Tag { get; set; }

        public bool ConsoleMode { get; set; }
        public bool ConsoleModeDumpLog { get; set; }

        public StatusIndicator(string caption = null, StatusUpdateFlags indicatorTypeFlags = StatusUpdateFlags.None)
        {
            this.Caption = caption;
            init(indicatorTypeFlags);
        }

        /// <summary>
        /// Sets the WriteOutputToLog flag, though WriteToLog itself writes whenever LogFilePath is
        /// non-empty.
        /// </summary>
        public StatusIndicator(string caption, string logFilePath)
        {
            this.Caption = caption;
            init(StatusUpdateFlags.WriteOutputToLog);
            this.LogFilePath = logFilePath;
        }

        private void init(StatusUpdateFlags indicatorTypeFlags = StatusUpdateFlags.None)
        {
            State = StateEnum.NotStarted;
            IndicatorTypeFlags = indicatorTypeFlags;
            OperationResult = new Result();
        }

        public void RegisterWorker(string workerId, RemainingTimeIndicator remainingTime)
        {
            // A null or empty id or a null indicator is ignored; a repeated id replaces the
            // earlier indicator.
            if (!string.IsNullOrEmpty(workerId) && remainingTime != null)
            {
                this.workers.AddOrReplace(workerId, remainingTime);
            }
        }

        public void UnregisterTask(string workerId)
        {
            this.workers.RemoveIfExists(workerId);
        }
        public void ClearTasks()
        {
            this.workers.Clear();
        }

        public List<RemainingTimeIndicator> GetCurrentTasks()
        {
            // Builds a new list from a copied array, so changes to the returned list do not touch
            // the registry.
            return new List<RemainingTimeIndicator>(this.workers.CopyValuesToArray());
        }

        #region Log output
        public int WrittenLogLinesCount { get; private set; } = 0;
        /// <summary>
        /// Lines written divided by total seconds, truncated: 300 lines over 120 s gives 2; zero
        /// when either value is zero.
        /// </summary>
        public int LogLinesPerSecondMetric
        {
            get
            {
                if (this.TotalExecutionTime.TotalSeconds > 0 && this.WrittenLogLinesCount > 0)
                {
                    return (int)(this.WrittenLogLinesCount / this.TotalExecutionTime.TotalSeconds);
                }
                else return 0;
            }
        }
        /// <summary>
        /// ConsoleModeDumpLog echoes the bare line; the file append is tried up to five times with
        /// 100 ms pauses, and after that the line is not written. The counter rises in every case,
        /// even with no file.
        /// </summary>
        public void WriteToLog(string line, bool includeTimestamp = false)
        {
            if (this.ConsoleModeDumpLog)
            {
                Console.WriteLine(line);
            }

            if (!string.IsNullOrEmpty(this.LogFilePath))
            {
                // Only the file copy gets the optional time prefix.
                var writeLine = (includeTimestamp ? DateTime.Now.ToString("[HH:mm:ss.fff] ") : "") + line + Environment.NewLine;
                for (int i = 0; i < 5; i++) {
                    try {
                        RobustFile.AppendAllText(this.LogFilePath, writeLine, Encoding.UTF8, true);
                        break;
                    } catch (Exception) {
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }

            this.WrittenLogLinesCount++;
        }
        #endregion

        public void AddError(string error)
        {
            if (this.ConsoleMode) {
                Console.WriteLine("Error: " + error);
            }

            this.OperationResult.AddError(error);
        }

        public void AddWarning(string warning)
        {
            if (this.ConsoleMode) {
                Console.WriteLine("Warning: " + warning);
            }

            this.OperationResult.AddWarning(warning);
        }

        public void AddInfo(string info)
        {
            this.OperationResult.AddInfo(info);
        }

        public void SetStarted()
        {
            // Resets progress, text and messages; MaxProgress goes to 0 first so the clamp lets
            // CurrentProgress reach 0. Trackers and lastEnd are kept.
            State = StateEnum.Running;
            this.MaxProgress = 0;
            this.CurrentProgress = 0;
            this.SetText("", false);
            this.OperationResult.Clear();

            var now = DateTime.Now;
            // firstStart only moves earlier, so repeated runs measure from the earliest start.
            if (now < this.firstStart)
            {
                this.firstStart = now;
            }
        }
        public void Cancel()
        {
            State = StateEnum.CancelRequested;
        }
        public void SetCompleted(bool wasCancelled = false)
        {
            // An explicit flag or a pending Cancel both end as Cancelled; progress then jumps to
            // the maximum, showing 100%.
            if (wasCancelled || this.State == StateEnum.CancelRequested)
            {
                State = StateEnum.Cancelled;
            }
            else
            {
                State = StateEnum.Completed;
            }
            this.StopTimeTrackers();
            this.CurrentProgress = this.MaxProgress;
            this.SetText("", false);
        }

        /// <summary>
        /// With writeToLog it writes two lines, a blank one and "*** status ***", so the line count
        /// rises by 2.
        /// </summary>
        public void SetText(string status, bool writeToLog = false, bool addTimeTracker = false, bool includeTimestampInLog = false)
        {
            StatusText = status;
            if (writeToLog)
            { 
                WriteToLog("", false);
                WriteToLog("*** " + status + " ***", includeTimestampInLog);
            }

            if (addTimeTracker)
            {
                var now = DateTime.Now;
                if (now < this.firstStart)
                {
                    this.firstStart = now;
                }

                // Starting a new phase closes the open one at the same instant, so back-to-back
                // phases leave no gap. A phase already closed by StopTimeTrackers keeps its end.
                if (currentTimeTracker != null && currentTimeTracker.EndTime == DateTime.MinValue)
                {
                    currentTimeTracker.EndTime = now;
                    this.lastEnd = now;
                }

                currentTimeTracker = new timeTracker() { Text = status, StartTime = now };
                // Each call with addTimeTracker appends a new entry, even if the text repeats, so
                // phases print in start order.
                timeTrackers.Add(currentTimeTracker);
            }
            if (this.ConsoleMode)
            {
                Console.WriteLine();
                Console.WriteLine(status);
            }
        }

        /// <summary>
        /// Spans firstStart to lastEnd, or to now while no end has been recorded.
        /// </summary>
        public TimeSpan TotalExecutionTime 
        {
            get
            {
                var endTime = this.lastEnd;
                if (endTime == DateTime.MinValue) {
                    endTime = DateTime.Now;
                }
                return new TimeSpan(endTime.Ticks - firstStart.Ticks);
            }
        }

        public void PrintTimeTrackersToLogFile()
        {
            try
            {
                // Closes an open phase at the current time so that its duration prints as
                // non-zero.
                if (currentTimeTracker != null && currentTimeTracker.EndTime == DateTime.MinValue)
                {
                    currentTimeTracker.EndTime = DateTime.Now;
                }
                var sb = new System.Text.StringBuilder();
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("*** Execution times ***");
                foreach (var t in this.timeTrackers)
                {
                    if (t != null)
                    {
                        sb.AppendLine(t.ElapsedTime.TotalSeconds.ToString("N2") + "s\t" + t.Text);
                    }
                }
                // The total line is printed only after both a start and an end have been recorded.
                if (this.firstStart < DateTime.MaxValue && this.lastEnd > DateTime.MinValue)
                {
                    sb.AppendLine(this.TotalExecutionTime.TotalSeconds.ToString("N2") + "s\ttotal");
                }
                sb.AppendLine("Number of written log lines: " + this.WrittenLogLinesCount);
                sb.AppendLine("Benchmark log lines/second: " + this.LogLinesPerSecondMetric);
                // The whole summary is a single WriteToLog call, counted as one line; the figures
                // above were computed before that count.
                this.WriteToLog(sb.ToString());
            }
            catch (Exception) { }
        }

        public void StopTimeTrackers()
        {
            var now = DateTime.Now;
            // Overwrites the end of the current phase even if it was already closed; lastEnd only
            // moves forward.
            if (currentTimeTracker != null) currentTimeTracker.EndTime = now;

            if (now > this.lastEnd) this.lastEnd = now;
        }

        /// <summary>
        /// Lists errors only, and returns an empty string when there are none.
        /// </summary>
        public string Dump()
        {
            var sb = new StringBuilder();
            if (HasErrors)
            {
                sb.AppendLine("Errors");
                sb.AppendLine(this.OperationResult.DumpErrors());
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
