/*
 * Collects errors from any caller into a queue and later moves them into a DataTable meant for
 * display. A shared instance is created at type load, and the Instance getter rebuilds it if the
 * field is ever null. The AddError overloads stamp the time and the calling stack trace, then
 * enqueue an ErrorData. RefreshDataFromUIThread drains the queue into rows whose columns are
 * created on first use, dropping the oldest rows past the cap while LimitLogSize is set.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Data;

namespace Mitavan.Utils 
{
    public class ErrorData 
    {
        public Exception Exception { get; set; }
        public DateTime Timestamp { get; set; }
        public string CustomMessage { get; set; }
        public string AdditionalData { get; set; }
        public string CaughtAt { get; set; } // Stack trace

    }

    public class ErrorLogger 
    {
        /// <summary>
        /// The same cap bounds both the pending queue and the table rows.
        /// </summary>
        const int logSizeCap = 5000;

        private static ErrorLogger instance = new ErrorLogger();
        public static ErrorLogger Instance { 
            get { 
                if (instance == null) {
                    instance = new ErrorLogger();
                }
                return instance;
            }
        }

        private DataTable table = new DataTable();

        private SizeLimitedQueue<ErrorData> errors;
        public bool ErrorLoggingEnabled { get; set; }
        public bool LimitLogSize { get; set; }

        public ErrorLogger() 
        {
            this.ErrorLoggingEnabled = true;
            this.LimitLogSize = true;
            errors = new SizeLimitedQueue<ErrorData>(logSizeCap);
        }

        public void AddError(System.Exception ex) {
            // The enabled check lives in these two overloads; ErrorData passed to the third
            // overload directly is queued regardless.
            if (!this.ErrorLoggingEnabled) return;
            var data = new ErrorData() {
                Exception = ex,
                Timestamp = DateTime.Now
            };
            AddError(data);
        }

        public void AddError(string errorMessage, string additionalData) {
            if (!this.ErrorLoggingEnabled) return;
            var data = new ErrorData() {
                CustomMessage = errorMessage,
                AdditionalData = additionalData,
                Timestamp = DateTime.Now
            };
            this.AddError(data);
        }

        public void AddError(ErrorData data) {
            // StackTrace(1) skips this method's own frame, so the trace begins at its caller,
            // which is one of the other overloads when they are used.
            data.CaughtAt = new StackTrace(1).ToString();
            errors.Enqueue(data);
        }

        /// <summary>
        /// Must be called in UI thread because DataGridView can only be updated from UI thread
        /// </summary>
        public void RefreshDataFromUIThread() {
            ErrorData newData;
            lock (errors) {
                // Empties the whole queue in one pass, so each item appears in the table once.
                while (errors.Count > 0) {
                    newData = errors.Dequeue();
                    addToTable(newData);
                }
            }
        }

        public DataTable DataTableForUIThread { get { return this.table; } }

        private void addToTable(ErrorData data) {
            if (data == null) return;
            if (table.Columns.Count == 0) { // Haven't been initialized yet
                table.Columns.Add("StartTime");
                table.Columns.Add("ExecutionTimeMS");
                table.Columns.Add("Command");
                table.Columns.Add("StartInFolder");
                table.Columns.Add("ExitCode");
                table.Columns.Add("StdIn");
                table.Columns.Add("StdOut");
                table.Columns.Add("StdErr");
                table.Columns.Add("ContextId");
                table.Columns.Add("CodeLocation");
            }
            var row = table.NewRow();
            row["StartTime"] = data.Timestamp.ToString();
            // For an exception, its message goes to Command and its full ToString to StdIn;
            // otherwise the custom message and additional data fill the same columns.
            if (data.Exception != null) {
                string message = data.Exception.Message;
                row["Command"] = message;
                row["StdIn"] = data.Exception.ToString();
            } else {
                row["Command"] = data.CustomMessage;
                row["StdIn"] = data.AdditionalData;
            }
            row["CodeLocation"] = data.CaughtAt;
            table.Rows.Add(row);
            if (LimitLogSize) {
                // Row 0 is the oldest, so trimming from the front keeps the most recent entries.
                while (table.Rows.Count > logSizeCap) {
                    table.Rows.RemoveAt(0);
                }
            }
        }
    }

}
