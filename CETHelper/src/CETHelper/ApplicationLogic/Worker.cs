/*
 * Base for the steps run by InstallHelperMachine; they reach the shared Args and log through Host.
 */
namespace CETHelper.ApplicationLogic
{
   internal abstract class Worker
   {
      public abstract void Execute();

      public InstallHelperMachine Host { get; private set; }
      public InstallHelperArgs Args
      {
         get
         {
            if (Host != null)
            {
               return Host.Args;
            }
            else
            {
               // Without a host, each read returns a new default instance, and WriteToLog does
               // nothing.
               return new InstallHelperArgs();
            }
         }
      }

      public Worker(InstallHelperMachine host)
      {
         Host = host;
      }

      public void WriteToLog(string message = null)
      {
         if (Host != null)
         {
            Host.WriteToLog(message);
         }
      }
   }
}
