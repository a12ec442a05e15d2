/*
 * Runs NetObj.CreateByProgId on a BackgroundWorker thread so a COM client can start creating an
 * object and then poll. BeginCreateByProgId resets state and starts the worker; HasFinished,
 * LastStatus, LastError and ReturnCreatedObject then report the outcome.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Mitavan.Invoker
{
	[ComVisible(true)]
	[Guid("7a57e4aa-16ae-42d8-9032-d102b6004147")]
	public class AsyncInvoker
	{
		/// <summary>
		/// Sentinel meaning no result has been written yet; NetObj statuses are 0 or 1, so they
		/// never collide with it.
		/// </summary>
		const int NOT_FINISHED = -1000;
		
		NetObj netObjHost;
		NetObj netObjTarget;
		volatile int lastStatus = NOT_FINISHED;
		
		public AsyncInvoker()
		{
			reset();
		}
		
		/// <summary>
		/// Disposing the old host also disposes the object it returned earlier, because that
		/// wrapper is one of the host's children.
		/// </summary>
		void reset()
		{
			if(netObjHost != null)
			{
				netObjHost.Dispose();
			}
			netObjHost = new NetObj();
			lastStatus = NOT_FINISHED;
			netObjTarget = null;
		}
		
		public bool BeginCreateByProgId(string progId)
		{
			reset();
			try
			{
				var backgroundWorker = new BackgroundWorker();
				
				backgroundWorker.DoWork +=
					new System.ComponentModel.DoWorkEventHandler(CreateByProgIdWorker_DoWork);
				backgroundWorker.RunWorkerAsync(progId);
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}
		
		public bool HasFinished()
		{
			return lastStatus != NOT_FINISHED;
		}
		
		public NetObj ReturnCreatedObject()
		{
			return netObjTarget;
		}
		
		public int LastStatus()
		{
			return lastStatus;
		}
		
		public string LastError()
		{
			if(netObjHost != null)
			{
				return netObjHost.LastError();
			}
			return "Host not initialized";
		}
		
		private void CreateByProgIdWorker_DoWork(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			var progId = e.Argument as string;
			
			// A null or empty ProgID writes nothing, so HasFinished keeps returning false.
			if(!string.IsNullOrEmpty(progId))
			{
				int status = netObjHost.CreateByProgId(progId);
				// netObjTarget is written before lastStatus, so a caller that sees a finished
				// status also sees the created object.
				if(status == 0)
				{
					netObjTarget = netObjHost.ReturnObj();
				}
				lastStatus = status;
			}
		}
	}
}
