using System;
using System.Text;

namespace Mitavan.Utils
{
    namespace Data
    {
        /// <summary>
        /// A general item for status lists (errors, warnings o there abouts)
        /// </summary>
        public class StatusItem
        {
            public DateTime Timestamp { get; set; }

            public StatusEntryType Type { get; set; }
            
            public string Message { get; set; }

            /// <summary>
            /// Generates a formatted string to be displayed in GUI application
            /// </summary>
            /// <returns></returns>
            public string ToStringFormatted()
            {
                // Produces the Type name in brackets, a space, then Message, so a Message of "Disk
                // full" yields "[X] Disk full" for a Type named X. Timestamp is left out.
                StringBuilder str = new StringBuilder();
                str.Append("[" + Type.ToString() + "] ");
                str.Append(Message);
                return str.ToString();
            }

        }
    }
}
