namespace CETHelper.ApplicationLogic
{
   using System;

   /// <summary>
   /// Simple structure to hold a log entry..
   /// </summary>
   class LogEntry
   {
      /// <summary>
      /// Set to local time when the entry is added.
      /// </summary>
      public DateTime TimeStamp { get; set; }
      public string Message { get; set; }
   }
}
