/*
 * Collects the messages an operation produces. Each AddError, AddWarning and AddInfo call appends
 * a timestamped StatusItem to Items and the plain text to the matching Errors, Warnings or Info
 * list. Items therefore keeps the combined order, while the three lists group messages by kind.
 * Success is derived only from the error list, and the Add methods return the same instance for
 * chaining. Result<T> adds a ReturnValue, which its Clear resets.
 */
using System;
using System.Text;

namespace Mitavan.Utils
{
    namespace Data
    {
        /// <summary>
        /// A generalized version of the "return object" from a method that may return many status messages and a ReturnValue.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// These are settable, but the Has properties, AddResult and the dump helpers expect
            /// each list to be non-null.
            /// </summary>
            public ThreadSafeList<StatusItem> Items { get; set; }
            public ThreadSafeList<string> Errors { get; set; }
            public ThreadSafeList<string> Warnings { get; set; }
            public ThreadSafeList<string> Info { get; set; }

            public bool HasErrors { get { return Errors.Count > 0; } }
            public bool HasWarnings { get { return Warnings.Count > 0; } }
            public bool HasInfo { get { return Info.Count > 0; } }
            /// <summary>
            /// Warnings and info do not affect Ok. StillOk and AllOk return the same value as Ok.
            /// </summary>
            public bool Ok { get { return !HasErrors; } }
            public bool StillOk { get { return Ok; } }
            public bool AllOk { get { return Ok; } }
            
            public StatusIndicator Status { get; set; }

            public Result() 
            {
                Items = new ThreadSafeList<StatusItem>();
                Errors = new ThreadSafeList<string>();
                Warnings = new ThreadSafeList<string>();
                Info = new ThreadSafeList<string>();
            }
            public virtual void Clear() 
            { 
                Items.Clear();
                Errors.Clear();
                Warnings.Clear();
                Info.Clear();
            }

            public Result AddError(string error)
            {
                Items.Add(new StatusItem() { Type = StatusEntryType.Error, Timestamp = DateTime.Now, Message = error });
                Errors.Add(error);
                return this;
            }
            public Result AddWarning(string warning)
            {
                Items.Add(new StatusItem() { Type = StatusEntryType.Warning, Timestamp = DateTime.Now, Message = warning });
                Warnings.Add(warning);
                return this;
            }
            public Result AddInfo(string info)
            {
                Items.Add(new StatusItem() { Type = StatusEntryType.Info, Timestamp = DateTime.Now, Message = info });
                Info.Add(info);
                return this;
            }
            /// <summary>
            /// Appends the other result's items and messages after this one's, keeping their
            /// original timestamps. A null argument leaves this result unchanged. Status is not
            /// copied, and neither is ReturnValue in Result&lt;T&gt;.
            /// </summary>
            public virtual Result AddResult(Result result)
            {
                if (result == null)
                    return this;

                // Each source list is copied to an array before the loop. Merging a result into
                // itself therefore doubles each list once instead of iterating a list that is
                // growing.
                foreach (StatusItem item in result.Items.CopyToArray())
                {
                    Items.Add(item);
                }
                foreach (string item in result.Errors.CopyToArray())
                {
                    Errors.Add(item);
                }
                foreach (string item in result.Warnings.CopyToArray())
                {
                    Warnings.Add(item);
                }
                foreach (string item in result.Info.CopyToArray())
                {
                    Info.Add(item);
                }

                return this;
            }
            
            #region Helpers
            public string DumpErrors()
            {
                StringBuilder sb = new StringBuilder();
                foreach (string error in Errors.CopyToArray())
                {
                    sb.AppendLine(error);
                }
                // Puts one error per line and trims the trailing newline from the last AppendLine.
                // An empty list yields an empty string.
                return sb.ToString().TrimEnd('\r', '\n');
            }
            /// <summary>
            /// Groups output by kind (errors, then warnings, then info), not in the combined order
            /// kept in Items.
            /// </summary>
            public string DumpAll()
            {
                StringBuilder sb = new StringBuilder();
                foreach (string error in Errors.CopyToArray())
                {
                    sb.AppendLine("Error: " + error);
                }
                foreach (string warning in Warnings.CopyToArray())
                {
                    sb.AppendLine("Warning: " + warning);
                }        
                foreach (string info in Info.CopyToArray())
                {
                    sb.AppendLine("Info: " + info);
                }        
                return sb.ToString().TrimEnd('\r', '\n');
            }
            #endregion
        }

        public class Result<T> : Result
        {
            public T ReturnValue { get; set; }
            public Result()
                : base()
            {
            }

            public override void Clear()
            {
                base.Clear();
                // Resets ReturnValue to null or zero for its type, along with the message lists.
                ReturnValue = default(T);
            }
        }
    }
}
