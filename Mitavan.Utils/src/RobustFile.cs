/*
 * Provides file operations that retry when a step fails, plus helpers for temporary files, locked
 * files and whole directory trees. Text writes do not go to disk at once. AppendAllText and
 * WriteAllText put text into one RobustFileEnv buffer per path in the static buffers dictionary,
 * under lock(buffers). They then make sure a background worker is running and, unless async is
 * set, call Flush themselves. The worker calls Flush until the dictionary is empty. Locked files
 * are handled through the Windows Restart Manager: WhoIsLocking finds the locking processes, and
 * KillProcessesLockingFile may end them. TryDeleteFile and the directory tree walker use both.
 */
using Mitavan.Utils.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;


namespace Mitavan.Utils
{
    /// <summary>
    /// All members are static. The shared state is the buffers dictionary with its worker flag, and
    /// a running total of copy validation time.
    /// </summary>
    public class RobustFile
    {
        /// <summary>
        /// CleanUpTempFiles selects files by this same prefix, so the names built by
        /// GetCETOpTempFilePath are found and removed by the cleanup.
        /// </summary>
        static string tempFilePrefix = "CETOp_tmp_";
        /// <summary>
        /// Returns a temporary file path where the file is initially empty but recognizable for the user as a CETOp file. Example: CETOp_tmp_2020-02-12_01-15-15_comment.txt-file.
        /// </summary>
        public static string GetTempFilePath()
        {            
            // A fresh GUID string serves as the comment, so the first name tried is almost always
            // free.
            return GetCETOpTempFilePath(Guid.NewGuid().ToString());
        }

        public static string GetCETOpTempFilePath(string comment, string fileExt = ".txt")
        {
            var dir = Path.GetTempPath();                        
            // The name is the prefix, then the local date, then the time to the second. Hyphens
            // separate the time parts because a colon is not allowed in a Windows file name.
            var tempFileTemplate = tempFilePrefix + DateTime.Now.ToString("yyyy-MM-dd_hh-mm-ss");
            // A null or empty comment leaves the name without the underscore and comment part.
            if (!string.IsNullOrEmpty(comment))
            {
                tempFileTemplate = tempFileTemplate + "_" + comment;
            }

            //try 10 different file names
            for (int i = 0;i < 10; i++)
            {
                // The counter digit goes between the comment and the extension. With comment "log"
                // and ".txt", i = 0 gives "..._log.txt", i = 1 gives "..._log1.txt" and i = 9
                // gives "..._log9.txt".
                var fileName = tempFileTemplate;
                if (i > 0)
                    fileName += i.ToString();
                fileName += fileExt;

                var filePath = Path.Combine(dir, fileName);
                // Any exception, such as CreateNew losing to another process or access being
                // denied, moves on to the next suffix.
                try
                {
                    if (!File.Exists(filePath))
                    {
                        // An empty file is created at once so that the name is taken on disk and
                        // the next call with the same second and comment moves on to another name.
                        // CreateNew fails if another process took the name since the check.
                        new FileStream(filePath, FileMode.CreateNew).Dispose();
                        return filePath;
                    }
                }
                catch (Exception e)
                {
                    //unexpected failure, move on with just getting a random temp file path
                }
            }

            //fall back on default method
            try
            {
                // After ten names that were taken or failed, Path.GetTempFileName creates an
                // empty, uniquely named .tmp file in the temp folder. The prefix, comment and
                // extension are then not part of the name.
                return Path.GetTempFileName();
            }
            catch (Exception ex)
            {
                throw new Exception("Error creating temp file - please clean out files from your %temp%-folder.", ex);
            }
        }

        public static void CleanUpTempFiles()
        {
            // Paths are gathered by the scans first and deleted in one pass at the end. Each file
            // has its own try, so one locked file does not stop the others.
            var filesToDelete = new List<string>();
            int numDaysBeforeRemove = 2;
            var now = DateTime.Now;
            var tempPath = Path.GetTempPath();
            if (Directory.Exists(tempPath))
            {
                // The second pattern also matches every name the first one does, so such a file is
                // listed twice. File.Delete does nothing for a file that is already gone, so the
                // second delete is harmless.
                var tempFilesAndFoldersToConsider = new string[] { tempFilePrefix + "*", "*CETOp*" };
                foreach (var tempFileFilter in tempFilesAndFoldersToConsider)
                {
                    foreach (var tempFile in Directory.GetFiles(tempPath, tempFileFilter))
                    {
                        var file = new FileInfo(tempFile);

                        // Age is measured from the last write in local time. A file written 50
                        // hours ago is 2.08 days old and is deleted. One written 47 hours ago is
                        // kept.
                        var difference = new TimeSpan(now.Ticks - file.LastWriteTime.Ticks);

                        if (difference.TotalDays > numDaysBeforeRemove)
                        {
                            filesToDelete.Add(tempFile);
                        }
                    }
                }

                //remove folder CmLogFiles if it exists
                var cmLogFilesFolder = Path.Combine(Path.GetTempPath(), "CmLogFiles");
                // Every file in CmLogFiles is queued whatever its age. The folder itself is
                // removed only if it is already empty during this call, because Directory.Delete
                // without recursion throws on a folder that holds files. A folder emptied by this
                // call goes away on a later call.
                if (Directory.Exists(cmLogFilesFolder))
                {
                    bool hasFiles = false;
                    foreach (var tempFile in Directory.GetFiles(cmLogFilesFolder))
                    {
                        filesToDelete.Add(tempFile);
                        hasFiles = true;
                    }

                    if (!hasFiles)
                    {
                        try
                        {
                            Directory.Delete(cmLogFilesFolder);
                        }
                        catch (Exception ex)
                        {
                            //unexpected failure, move on
                        }
                    }
                }
            }

            foreach (var file in filesToDelete)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    //unexpected failure, move on
                }
            }
        }

        #region RestartManager integration
        /// <summary>
        /// These are the native name buffer lengths. ByValTStr gets one more char than each, for
        /// the terminating null.
        /// </summary>
        const int CCH_RM_MAX_APP_NAME = 255;
        const int CCH_RM_MAX_SVC_NAME = 63;

        /// <summary>
        /// The reboot reason passed in to RmGetList, which overwrites it.
        /// </summary>
        const int RmRebootReasonNone = 0;

        /// <summary>
        /// The values mirror the native application types, so ApplicationType marshals straight
        /// from the native struct.
        /// </summary>
        enum RM_APP_TYPE
        {
            RmUnknownApp = 0,
            RmMainWindow = 1,
            RmOtherWindow = 2,
            RmService = 3,
            RmExplorer = 4,
            RmConsole = 5,
            RmCritical = 1000
        }

        /// <summary>
        /// The field order, sizes and Unicode strings must match the native RM_PROCESS_INFO,
        /// because RmGetList fills an array of these by layout. A reordered field would shift every
        /// entry after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_APP_NAME + 1)]
            public string strAppName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_SVC_NAME + 1)]
            public string strServiceShortName;
            public RM_APP_TYPE ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bRestartable;
        }

        /// <summary>
        /// A process is identified by its id together with its start time, which tells it apart
        /// from a later process that reuses the id.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct RM_UNIQUE_PROCESS
        {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        /// <summary>
        /// Each Restart Manager call returns 0 on success and a Win32 error code otherwise.
        /// WhoIsLocking checks every code.
        /// </summary>
        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        static extern int RmRegisterResources(uint pSessionHandle,
        UInt32 nFiles,
        string[] rgsFilenames,
        UInt32 nApplications,
        [In] RM_UNIQUE_PROCESS[] rgApplications,
        UInt32 nServices,
        string[] rgsServiceNames);

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Auto)]
        static extern int RmStartSession(out uint pSessionHandle,
        int dwSessionFlags, string strSessionKey);

        [DllImport("rstrtmgr.dll")]
        static extern int RmEndSession(uint pSessionHandle);


        /// <summary>
        /// RmGetList is called twice. The first call, with a null array and a capacity of 0,
        /// reports the count needed. The second fills an array of that size.
        /// </summary>
        [DllImport("rstrtmgr.dll")]
        static extern int RmGetList(uint dwSessionHandle,
        out uint pnProcInfoNeeded, ref uint pnProcInfo,
        [In, Out] RM_PROCESS_INFO[] rgAffectedApps,
        ref uint lpdwRebootReasons);

        /// <summary>
        /// Find out what process(es) have a lock on the specified file.
        /// </summary>
        /// <param name="path">Path of the file.</param>
        /// <returns>Processes locking the file</returns>
        /// <remarks>See also:
        /// http://msdn.microsoft.com/library/windows/desktop/aa373661(v=vs.85).aspx
        /// </remarks>
        public static List<Process> WhoIsLocking(string path)
        {
            // Failed with this error value when unable to get size of result.
            const int ERROR_MORE_DATA = 234;

            // This empty list is what the caller gets when the session cannot start or any step
            // fails.
            List<Process> processes = new List<Process>();

            uint handle = 0;
            try
            {
                // A fresh GUID is used as the session key, so each call works in its own session.
                string key = Guid.NewGuid().ToString();

                // If the session does not start, the empty list is returned without logging, and
                // the finally block still runs.
                int res = RmStartSession(out handle, 0, key);
                if (res != 0)
                    return processes;

                uint pnProcInfoNeeded = 0, pnProcInfo = 0, lpdwRebootReasons = RmRebootReasonNone;
                string[] resources = new string[] { path }; // Just checking on one resource.

                // Only the one file is registered, with no applications or services.
                res = RmRegisterResources(handle, (uint)resources.Length, resources, 0, null, 0, null);

                if (res != 0)
                    throw new Exception("Could not register resource.");

                //Note: there's a race condition here -- the first call to RmGetList() returns
                //      the total number of process. However, when we call RmGetList() again to get
                //      the actual processes this number may have increased.
                res = RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo, null, ref lpdwRebootReasons);

                // ERROR_MORE_DATA means at least one process holds the file, and pnProcInfoNeeded
                // holds the count. A result of 0 here means no process holds it, and the empty
                // list is returned.
                if (res == ERROR_MORE_DATA)
                {
                    // Create an array to store the process results
                    var processInfo = new RM_PROCESS_INFO[pnProcInfoNeeded];
                    // On input pnProcInfo is the array's capacity. On output it is the number of
                    // entries filled, which bounds the loop below.
                    pnProcInfo = pnProcInfoNeeded;

                    // Get the list
                    res = RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo, processInfo, ref lpdwRebootReasons);

                    if (res == 0)
                    {
                        // Sized to the filled count so the adds below do not grow the list.
                        processes = new List<Process>((int)pnProcInfo);

                        // Enumerate all of the results and add them to the 
                        // list to be returned
                        for (int i = 0; i < pnProcInfo; i++)
                        {
                            try
                            {
                                // The returned Process objects belong to the caller, who disposes
                                // them. KillProcessesLockingFile does so after each one.
                                processes.Add(Process.GetProcessById(processInfo[i].Process.dwProcessId));
                            }
                            // catch the error -- in case the process is no longer running
                            catch (ArgumentException) { }
                        }
                    }
                    else
                        throw new Exception("Could not list processes locking resource.");
                }
                else if (res != 0)
                    throw new Exception("Could not list processes locking resource. Failed to get size of result.");
            }
            catch (Exception ex)
            {
                // Errors, including those thrown above, are logged and swallowed. The caller gets
                // the list as built so far, usually empty, and cannot tell a failure from a file
                // nobody holds.
                ErrorLogger.Instance.AddError(ex);
            }
            finally
            {
                // The session is ended in every outcome, but only once RmStartSession has set a
                // handle.
                if (handle != 0)
                    RmEndSession(handle);
            }

            return processes;
        }

        /// <summary>
        /// Checks with Windows restart manager which process is locking the file. If these processes are part of the application's own 
        /// installation folders, they are instantly stopped.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="killLockingProcessesBeginningWithPath">Kill the locking process only if the path (executable path of the process and the locker) is under this path. If not set, will not kill any locking processes.</param>
        /// <param name="killLockingProcessWithName"></param>        
        /// <returns>Result with information, warnings and errors about the processes locking the file.</returns>
        public static Result<List<string>> KillProcessesLockingFile(string filePath, string killLockingProcessesBeginningWithPath = null, CaseIgnoringStringSet killLockingProcessWithName = null)
        {
            List<string> processesUsingApp = new List<string>();
            // The result collects one info, warning or error message per process handled, for the
            // caller to report.
            var operationResult = new Result<List<string>>();
            operationResult.ReturnValue = processesUsingApp;

            var lockingProcesses = WhoIsLocking(filePath);
            foreach (var p in lockingProcesses)
            {
                // The value "*" marks every locking process for killing, whatever its path or
                // name.
                bool killProcess = killLockingProcessesBeginningWithPath == "*";
                string executablePath = "";

                try
                {
                    // The module list is read only when a path or name rule is given. Reading
                    // another process's modules can throw, for example without access rights. The
                    // catch below then leaves executablePath empty in the messages.
                    if (p.Modules != null && p.Modules.Count > 0 && (!String.IsNullOrEmpty(killLockingProcessesBeginningWithPath) || killLockingProcessWithName != null))
                    {
                        //check if path is inside installation folder
                        var mainModule = p.Modules[0];
                        // The first module is taken as the process executable.
                        if (mainModule != null)
                        {
                            executablePath = mainModule.FileName;

                            // The path prefix check ignores case, as paths on Windows do. It ends
                            // at a backslash, so "C:\App" does not match "C:\AppOther\x.exe".
                            bool processFileNameIsChildOfInstallationFolder = !String.IsNullOrEmpty(killLockingProcessesBeginningWithPath) && mainModule.FileName.ToLower().StartsWith(killLockingProcessesBeginningWithPath.ToLower().TrimEnd('\\') + "\\");
                            // Only the file name is checked against the set. "C:\Tools\viewer.exe"
                            // is looked up as "viewer.exe".
                            bool processIsInProcessNameList = killLockingProcessWithName != null && killLockingProcessWithName.Contains(Path.GetFileName(executablePath));
                            if (processFileNameIsChildOfInstallationFolder || processIsInProcessNameList)
                            {
                                killProcess = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.Instance.AddError(ex);
                    //failed to get the process path, move on                
                }

                if (killProcess)
                {
                    // Up to 50 attempts 100 ms apart, about 5 seconds per process. Every failed
                    // attempt adds an error, so a process killed on the third attempt leaves two
                    // errors and one info. Kill does not wait for the process to exit.
                    int retryCount = 50;
                    int retryDelayMs = 100;
                    for (int retry = 1; retry <= retryCount; retry++)
                    {
                        try
                        {
                            p.Kill();
                            operationResult.AddInfo("Process '" + executablePath + "' was killed to release its lock on file '" + filePath + "'");
                            break;
                        }
                        catch (Exception ex)
                        {
                            operationResult.AddError("Error killing process '" + executablePath + "': " + ex.Message + Environment.NewLine + "Retry in " + retryDelayMs + " ms.");
                            System.Threading.Thread.Sleep(retryDelayMs);
                        }
                    }
                }
                else
                {
                    // This warning is also given when only the name rule was set, or when the
                    // module path could not be read.
                    operationResult.AddWarning("Process '" + executablePath + "' locking file '" + filePath + "' was not killed because it's not under path '" + killLockingProcessesBeginningWithPath + "' (and isn't in the list of process names that are allowed to be killed despite path).");
                }
                // Each Process from WhoIsLocking is disposed once handled, killed or not.
                p.Dispose();
            }

            return operationResult;
        }

        #endregion

        // One flush at a time: a synchronous write waits for the worker's flush of its text.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void Flush()
        {
            // The flush works on an array returned by FlushValuesToArray, so Flush runs outside
            // any dictionary access. The buffers are taken under the lock that writers hold while
            // they add text, so no text goes into a buffer once it is taken. A buffer whose write
            // fails is put back below, so it is retried by the worker loop; text appended for that
            // path in the meantime follows it.
            RobustFileEnv[] buffersCopy;
            lock (buffers)
            {
                // Flush works on this array and not on the dictionary, so the slow disk writes run
                // outside lock(buffers) and writers are not held up meanwhile.
                buffersCopy = buffers.FlushValuesToArray();
            }
            foreach (var e in buffersCopy)
            {
                try
                {
                    e.Flush();
                }
                catch (Exception ex)
                {
                    lock (buffers)
                    {
                        // If no buffer for the path was added in the meantime, e itself goes back
                        // in. For example, e holds "A" and fails, and a writer has since appended
                        // "B" into a new append buffer. Then newer becomes "AB", so the text keeps
                        // its order. If newer is an overwrite buffer, the text of e is dropped,
                        // because that overwrite replaces the file anyway.
                        var newer = buffers.GetValueOrAddDefault(e.FilePath, e);
                        if (newer != e && newer.AppendToFile)
                        {
                            newer.Buffer.Insert(0, e.Buffer.ToString());
                            // The mode of e is copied, so if e was an overwrite, the combined text
                            // still replaces the file.
                            newer.AppendToFile = e.AppendToFile;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One pending buffer per path string. Every read and change of it, and of
        /// flushToFilesWorker and flushWorkerRunning, happens under lock(buffers).
        /// </summary>
        static ThreadSafeDictionary<string, RobustFileEnv> buffers = new ThreadSafeDictionary<string, RobustFileEnv>();

        static BackgroundWorker flushToFilesWorker = null;
        /// <summary>
        /// Set by ensureWorker and cleared by the worker, both under lock(buffers). It stands for
        /// whether a worker is still looping.
        /// </summary>
        static bool flushWorkerRunning = false;
        static void ensureWorker()
        {            
            // Locking on the buffers object serialises the check-and-start, so two writers do not
            // both start a worker. The worker clears flushWorkerRunning under the same lock when it
            // finds nothing left (IsBusy stays true a while after that), so a buffer added since
            // then starts a new one.
            lock (buffers)
            {
                if (!flushWorkerRunning)
                {
                    flushWorkerRunning = true;
                    flushToFilesWorker = new BackgroundWorker();
                    flushToFilesWorker.DoWork += FlushToFilesWorker_DoWork;
                    flushToFilesWorker.RunWorkerAsync();
                }
            }

        }

        /// <summary>
        /// Runs on a thread-pool thread and flushes until the dictionary is empty. A buffer whose
        /// write keeps failing is put back by Flush, so the loop keeps retrying it in rounds, five
        /// tries 100 ms apart each round.
        /// </summary>
        private static void FlushToFilesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                Flush();
                lock (buffers)
                {
                    // The check and the flag reset happen under the same lock writers take. A
                    // writer adding text after this return finds the flag false and starts a new
                    // worker.
                    if (buffers.Count == 0)
                    {
                        flushWorkerRunning = false;
                        return;
                    }
                }
            }

        }

       

        /// <summary>
        /// A null encoding means Encoding.Default at write time. In synchronous mode, Flush writes
        /// every pending buffer, not only this path. A failed write is not thrown to the caller:
        /// the text stays queued, and the worker retries it. With async set, the call returns as
        /// soon as the text is queued.
        /// </summary>
        public static void AppendAllText(string filePath, string text, System.Text.Encoding encoding = null, bool async = false)
        {
            // There is one buffer object per path, so text appended before a flush is batched and
            // written in a single call. The lock keeps Flush from taking the buffer in between.
            lock (buffers)
            {
                // A new RobustFileEnv is built on every call. It is stored only when no buffer
                // exists yet for the path.
                var existing = buffers.GetValueOrAddDefault(filePath, new RobustFileEnv(filePath));
                existing.Append(text, encoding);
            }
            ensureWorker();
            if (!async)
            {
                Flush();
            }
        }

        /// <summary>
        /// The overwrite throws away any text for this path that is queued but not yet flushed.
        /// Text appended after it, before the next flush, is written after it.
        /// </summary>
        public static void WriteAllText(string filePath, string text, System.Text.Encoding encoding = null, bool async = false)
        {
            lock (buffers)
            {
                var existing = buffers.GetValueOrAddDefault(filePath, new RobustFileEnv(filePath));
                existing.OverwriteWith(text, encoding);
            }
            ensureWorker();
            if (!async)
            {
                Flush();
            }
        }

        public static string[] SafeReadAllLines(string path)
        {
            // A limit of 0 reads every line.
            return SafeReadLines(path, 0);
        }

        public static string[] SafeReadLines(string path, int maxLines = 0)
        {
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing, such as a log still in use. FileMode.Open throws if the file does not
            // exist.
            using (var s = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // StreamReader takes the encoding from a byte order mark if there is one, and
                // otherwise reads UTF-8.
                using (var reader = new StreamReader(s))
                {
                    var lines = new List<string>();
                    // An empty file gives an empty array.
                    while (!reader.EndOfStream)
                    {
                        lines.Add(reader.ReadLine());
                        // With maxLines 3 the loop stops right after the third line. A value of 0
                        // or below never stops it early.
                        if (maxLines > 0 && lines.Count >= maxLines) break;
                    }

                    return lines.ToArray();
                }
            }
        }

        /// <summary>
        /// Never throws. It makes up to 50 attempts 10 ms apart, overwrites the target, and records
        /// a single error only if the last attempt fails.
        /// </summary>
        public static Result TryCopyFile(string sourcePath, string targetPath, bool validateAfterCopy = false)
        {
            var operationResult = new Result();

            int numAttempts = 50;

            for (int i = 1; i <= numAttempts; i++)         
            {
                try
                {
                    File.Copy(sourcePath, targetPath, true);

                    // Validation counts as part of the attempt: any failure in it throws into the
                    // catch and triggers another copy.
                    if (validateAfterCopy)
                    {
                        System.DateTime validateStarted = System.DateTime.Now;
                        FileInfo sourceInfo = new FileInfo(sourcePath);
                        FileInfo targetInfo = new FileInfo(targetPath);
                        
                        // Equal lengths are the only content check made. A mismatch is treated as
                        // a copy still in progress.
                        if (sourceInfo == null || targetInfo == null || sourceInfo.Length != targetInfo.Length)
                        {
                            throw new Exception("File copy of file '" + sourcePath + "' to '" + targetPath + "' has not finished yet.");
                        }
                        // Opening the target for reading fails if another process holds it
                        // exclusively. That also sends the attempt into a retry.
                        using (FileStream fs = File.OpenRead(targetPath))
                        {
                            //Read file stream
                        }

                        var durationUntilValidated = new TimeSpan(DateTime.Now.Ticks - validateStarted.Ticks);

                        if (durationUntilValidated.Ticks > 0)
                        {
                            // Validation time is added to a total shared by all calls, because the
                            // field is static.
                            tryCopyFileVerifyTicksTotal += durationUntilValidated.Ticks;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Earlier failures leave no message. Only the last one is recorded, with its
                    // exception text.
                    if (i == numAttempts)
                    {
                        operationResult.AddError("Failed to copy file '" + sourcePath + "' to '" + targetPath + "' after " + numAttempts + " attempts: " + ex.Message);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    
                    continue;
                }

                // Reached only when an attempt completes without an exception, and it ends the
                // loop.
                break;
            }

            return operationResult;
        }
        static long tryCopyFileVerifyTicksTotal = 0;


        /// <summary>
        /// Attempts to move the file a limited number of times (many attempts for a longer process)
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        public static Result TryMoveFile(string sourcePath, string targetPath)
        {
            // File.Move with two arguments does not overwrite. If the target exists, every attempt
            // fails and after 50 the error is recorded.
            var operationResult = new Result();
            int numAttempts = 50;

            for (int i = 1; i <= numAttempts; i++)
            {
                try
                {
                    File.Move(sourcePath, targetPath);
                }
                catch (Exception ex)
                {
                    if (i == numAttempts)
                    {
                        operationResult.AddError("Failed to copy file '" + sourcePath + "' to '" + targetPath + "' after " + numAttempts + " attempts: " + ex.Message);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    continue;
                }

                break;
            }

            return operationResult;
        }

        public static Result TryMoveDirectory(string sourcePath, string targetPath)
        {
            // Same retry pattern as TryMoveFile, applied to a whole directory with Directory.Move.
            var operationResult = new Result();
            int numAttempts = 50;

            for (int i = 1; i <= numAttempts; i++)
            {
                try
                {
                    Directory.Move(sourcePath, targetPath);
                }
                catch (Exception ex)
                {
                    if (i == numAttempts)
                    {
                        operationResult.AddError("Failed to copy file '" + sourcePath + "' to '" + targetPath + "' after " + numAttempts + " attempts: " + ex.Message);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    continue;
                }

                break;
            }

            return operationResult;
        }

        /// <summary>
        /// Attempts to delete the file a limited number of times (many attempts for a longer process)
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="killLockingProcessesBeginningWithPath"></param>
        /// <param name="killLockingProcessWithName"></param>
        /// <returns></returns>
        public static Result TryDeleteFile(string filePath, string killLockingProcessesBeginningWithPath = null, CaseIgnoringStringSet killLockingProcessWithName = null)
        {
            // A missing file counts as success. Up to 50 attempts are made. Locking processes are
            // killed between attempts only when a path or name rule is given.
            var operationResult = new Result();
            int numAttempts = 50;

            for (int i = 1; i <= numAttempts; i++)
            {
                try
                {
                    // This is also how a successful delete ends: the continue below leads to this
                    // check on the next round, which finds the file gone.
                    if (!File.Exists(filePath))
                    {
                        return operationResult;
                    }
                    // File.Delete refuses a read-only file with UnauthorizedAccessException, so
                    // the flag is cleared first.
                    if (File.GetAttributes(filePath).HasFlag(FileAttributes.ReadOnly))
                    {
                        File.SetAttributes(filePath, FileAttributes.Normal);
                    }

                    File.Delete(filePath);
                }
                catch(UnauthorizedAccessException ua)
                {
                    //For example: wosbrowser.exe running and blocking the application database, which needs to be deleted when reinitializing the database with source data.
                    try
                    {
                        // One more try with all attributes reset. If it succeeds, the continue
                        // leads to the File.Exists return on the next round. This branch does not
                        // sleep and does not check for the last attempt, so a lasting failure adds
                        // one error per round, up to 50.
                        File.SetAttributes(filePath, FileAttributes.Normal);
                        File.Delete(filePath);
                    }
                    catch(Exception ex2)
                    {                        
                        operationResult?.AddError(ex2.Message);
                    }
                    continue;
                }
                catch (Exception ex)
                {
                    if (i == numAttempts)
                    {
                        operationResult.AddError("Failed to delete file '" + filePath + "' after " + numAttempts + " attempts: " + ex.Message);
                    }
                    else
                    {
                        // The kill runs after each failed attempt except the last. Its messages
                        // are merged into this result.
                        if (!string.IsNullOrEmpty(killLockingProcessesBeginningWithPath) || killLockingProcessWithName != null)
                        {
                            //eg. wosbrowser.exe running and blocking the application database, which needs to be deleted when reinitializing the database with source data.
                            operationResult.AddResult(RobustFile.KillProcessesLockingFile(filePath, killLockingProcessesBeginningWithPath, killLockingProcessWithName));
                        }
                        // There are 10 ms between attempts, so without kills the whole retry runs
                        // about half a second.
                        System.Threading.Thread.Sleep(10);
                    }
                    continue;
                }

                break;
            }

            return operationResult;
        }
        /// <summary>
        /// Example: "C:\out\report.txt" has no placeholder and becomes "C:\out\report{number}.txt".
        /// The candidates are then "report.txt", "report-2.txt", "report-3.txt" and so on.
        /// </summary>
        public static string FindFreeFilePath(string filePathTemplate)
        {

            // Environment variables such as %TEMP% are expanded before the path is split or
            // checked.
            filePathTemplate = System.Environment.ExpandEnvironmentVariables(filePathTemplate);
            if (!filePathTemplate.Contains("{number}"))
            {
                filePathTemplate = Path.Combine(Path.GetDirectoryName(filePathTemplate), Path.GetFileNameWithoutExtension(filePathTemplate) + "{number}" + Path.GetExtension(filePathTemplate));
            }

            // The first candidate has no number at all, so "-1" is never produced.
            var defaultFileName = filePathTemplate.Replace("{number}", "");

            int i = 2;
            // The search stops after "-99" and returns that name whether or not it exists. Nothing
            // is created, so another writer can take the name before the caller does.
            while (File.Exists(defaultFileName) && i < 100)
            {
                defaultFileName = filePathTemplate.Replace("{number}", "-" + i.ToString());
                i++;
            }

            return defaultFileName;

        }

        /// <summary>
        /// With a status, a counting pass first sets MaxProgress. The copy pass then raises
        /// CurrentProgress toward it. Without a status only the copy pass runs.
        /// </summary>
        public static void CopyDirectoryTree(string sourceDir, string targetDir, bool overwrite, List<string> ignoreWildcardsRegex = null, StatusIndicator status = null)
        {
            if (status != null)
            {
                status.SetText("Discovering files to copy...");
                status.ProgressValueDescription = "files discovered";
                actionOnDirectoryTree(dirTreeOperation.count, sourceDir, targetDir, overwrite, ignoreWildcardsRegex, status);

                status.ProgressValueDescription = "files copied";
            }
            actionOnDirectoryTree(dirTreeOperation.copy, sourceDir, targetDir, overwrite, ignoreWildcardsRegex, status);
        }

        public static void DeleteDirectoryTree(string sourceDir, StatusIndicator status = null, List<string> ignoreWildcardsRegex = null, string killLockingProcessesBeginningWithPath = null, CaseIgnoringStringSet killLockingProcessWithName = null)
        {
            DeleteDirectoryTrees(new List<string>() { sourceDir }, status, ignoreWildcardsRegex, killLockingProcessesBeginningWithPath, killLockingProcessWithName);
        }

        /// <summary>
        /// Like CopyDirectoryTree, this counts every tree first so the progress covers all of them,
        /// then deletes the trees one after another. Errors reach only status.OperationResult, and
        /// nothing is thrown.
        /// </summary>
        public static void DeleteDirectoryTrees(List<string> sourceDirs, StatusIndicator status = null, List<string> ignoreWildcardsRegex = null, string killLockingProcessesBeginningWithPath = null, CaseIgnoringStringSet killLockingProcessWithName = null)
        {
            if (status != null)
            {
                status.SetText("Discovering files to delete...");
                status.ProgressValueDescription = "files discovered";
                foreach (var sourceDir in sourceDirs)
                {
                    actionOnDirectoryTree(dirTreeOperation.count, sourceDir, null, false, ignoreWildcardsRegex, status, killLockingProcessesBeginningWithPath, killLockingProcessWithName);
                }

                status.ProgressValueDescription = "files deleted";
            }

            foreach (var sourceDir in sourceDirs)
            {
                actionOnDirectoryTree(dirTreeOperation.delete, sourceDir, null, false, ignoreWildcardsRegex, status, killLockingProcessesBeginningWithPath, killLockingProcessWithName);
            }
        }

        public static void DeleteDirectoryTreeAsync(string sourceDir, StatusIndicator status = null, List<string> ignoreWildcardsRegex = null, string killLockingProcessesBeginningWithPath = null)
        {
            DeleteDirectoryTreesAsync(new List<string>() { sourceDir }, status, ignoreWildcardsRegex, killLockingProcessesBeginningWithPath);
        }

        public static void DeleteDirectoryTreesAsync(List<string> sourceDirs, StatusIndicator status = null, List<string> ignoreWildcardsRegex = null, string killLockingProcessesBeginningWithPath = null)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += DeleteDirectoryTreeWorker_DoWork;
            // The arguments are packed in a fixed order that DeleteDirectoryTreeWorker_DoWork
            // unpacks by index, so the two must change together. The name set is not part of this
            // path.
            worker.RunWorkerAsync(new object[] { sourceDirs, status, ignoreWildcardsRegex, killLockingProcessesBeginningWithPath });
        }

        /// <summary>
        /// Runs on a thread-pool thread. Completion is reported through the status, together with
        /// whether a cancel was requested.
        /// </summary>
        private static void DeleteDirectoryTreeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var parameters = e.Argument as object[];
            var sourceDirs = parameters[0] as List<string>;
            var status = parameters[1] as StatusIndicator;
            var ignoreWildcardsRegex = parameters[2] as List<string>;
            var killLockingProcessesBeginningWithPath = parameters[3] as string;

            DeleteDirectoryTrees(sourceDirs, status, ignoreWildcardsRegex, killLockingProcessesBeginningWithPath);
            if (status != null)
                status.SetCompleted(status.CancelRequested);
        }

        enum dirTreeOperation
        {
            count = 0,
            copy = 1,
            delete = 2
        }

        /// <summary>
        /// Walks one directory recursively for one of three operations. Count and copy handle the
        /// files of a level before its subfolders. Delete handles subfolders first, then files,
        /// then the folder itself, so the folder is empty by the time it is removed.
        /// </summary>
        private static void actionOnDirectoryTree(dirTreeOperation op, string sourceDir, string targetDir = null, bool overwrite = false, List<string> ignoreWildcardsRegex = null, StatusIndicator status = null, string killLockingProcessesBeginningWithPath = null, CaseIgnoringStringSet killLockingProcessWithName = null)
        {
            try
            {
                // Only a copy needs the target folder. Count and delete pass a null target.
                if ((op == dirTreeOperation.copy) && !string.IsNullOrEmpty(targetDir) && !Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }

                //count and/or copy files in source folder
                if (op == dirTreeOperation.count || op == dirTreeOperation.copy)
                {
                    foreach (string file in Directory.GetFiles(sourceDir))
                    {
                        // Cancel is checked before each file. A cancelled level returns, but its
                        // callers carry on with their own loops and return at their next file
                        // check.
                        if (status != null && status.CancelRequested)
                        {
                            return;
                        }
                        if (ignoreWildcardsRegex != null)
                        {
                            bool ignoreFile = false;
                            foreach (var regexPattern in ignoreWildcardsRegex)
                            {
                                // Patterns are matched against the full path, not only the name,
                                // so they must allow for the folder part.
                                if (RegexUtils.RegexIsMatch(regexPattern, file))
                                {
                                    ignoreFile = true;
                                    break;
                                }
                            }
                            if (ignoreFile)
                                continue;
                        }
                        string fileName = Path.GetFileName(file);
                        if (op == dirTreeOperation.count)
                        {
                            if (status != null)
                                status.MaxProgress++;
                        }
                        else if (op == dirTreeOperation.copy)
                        {
                            string targetFilePath = Path.Combine(targetDir, fileName);
                            try
                            {
                                if (status != null)
                                {
                                    status.SetText("Copying file " + Path.GetFileName(targetFilePath));
                                    status.CurrentProgress++;
                                }
                                // With overwrite false, an existing target makes File.Copy throw.
                                // The error is recorded and the next file is copied.
                                File.Copy(file, targetFilePath, overwrite);
                            }
                            catch (Exception ex)
                            {
                                // Errors are recorded only when the status has an OperationResult.
                                // Without a status they are lost.
                                if (status != null && status.OperationResult != null)
                                    status.AddError(ex.Message);
                            }
                        }
                    }
                }
                //process subfolders
                foreach (string subDir in Directory.GetDirectories(sourceDir))
                {
                    // An ignored subfolder is skipped entirely: it is neither counted, copied nor
                    // deleted.
                    if (ignoreWildcardsRegex != null)
                    {
                        bool ignoreDir = false;
                        foreach (var regexPattern in ignoreWildcardsRegex)
                        {
                            if (RegexUtils.RegexIsMatch(regexPattern, subDir))
                            {
                                ignoreDir = true;
                                break;
                            }
                        }
                        if (ignoreDir)
                            continue;
                    }
                    string subDirName = Path.GetFileName(subDir);
                    string fullTargetSubDirPath = null;
                    if (!string.IsNullOrEmpty(targetDir))
                    {
                        fullTargetSubDirPath = Path.Combine(targetDir, subDirName);
                    }

                    // The recursion goes as deep as the tree. Each level has its own catch, so a
                    // failing subfolder does not stop its siblings.
                    actionOnDirectoryTree(op, subDir, fullTargetSubDirPath, overwrite, ignoreWildcardsRegex, status, killLockingProcessesBeginningWithPath, killLockingProcessWithName);
                }

                if (op == dirTreeOperation.delete)
                {
                    foreach (string file in Directory.GetFiles(sourceDir))
                    {
                        if (status != null && status.CancelRequested)
                        {
                            return;
                        }
                        if (ignoreWildcardsRegex != null)
                        {
                            bool ignoreFile = false;
                            foreach (var regexPattern in ignoreWildcardsRegex)
                            {
                                if (RegexUtils.RegexIsMatch(regexPattern, file))
                                {
                                    ignoreFile = true;
                                    break;
                                }
                            }
                            if (ignoreFile)
                                continue;
                        }
                        try
                        {
                            if (status != null)
                            {
                                status.SetText("Deleting file " + Path.GetFileName(file));
                                status.CurrentProgress++;
                            }

                            // The Result of TryDeleteFile is not read here. File.Delete afterwards
                            // does nothing if the file is gone and throws if it is still there, so
                            // a failed delete still reaches the status as an error.
                            RobustFile.TryDeleteFile(file, killLockingProcessesBeginningWithPath, killLockingProcessWithName);
                            File.Delete(file);
                        }
                        catch (Exception ex)
                        {
                            if (status != null && status.OperationResult != null)
                                status.OperationResult.AddError(ex.Message);
                        }

                    }
                    // Without recursion this throws if ignored files, ignored subfolders or failed
                    // deletes remain. The catch below records that.
                    Directory.Delete(sourceDir);
                }
            }
            catch (Exception ex)
            {
                // Every failure at this level is recorded under the "deleting" wording, copy and
                // count failures included.
                if (status != null && status.OperationResult != null)
                    status.OperationResult.AddError("Error deleting dir '" + sourceDir + "': " + ex.Message);
            }
        }
    }



    /// <summary>
    /// Holds the text waiting to be written to one path, and whether that text is appended to the
    /// file or replaces it.
    /// </summary>
    public class RobustFileEnv
    {
        string filePath;

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }
        Encoding encoding;

        public Encoding Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }
        bool appendToFile;

        public bool AppendToFile
        {
            get { return appendToFile; }
            set { appendToFile = value; }
        }
        StringBuilder buffer;

        public StringBuilder Buffer
        {
            get { return buffer; }
            set { buffer = value; }
        }

        /// <summary>
        /// A new buffer starts in append mode with no encoding set.
        /// </summary>
        public RobustFileEnv(string filePath)
        {
            FilePath = filePath;
            Buffer = new StringBuilder();
            AppendToFile = true;
        }

        public void Append(string text, Encoding encoding = null)
        {
            // A new buffer is in append mode. After an earlier overwrite in the same buffer the
            // text follows the pending overwrite text, which still replaces the file.
            Buffer.Append(text);
            // Each call replaces the encoding, so the last writer's choice applies to the whole
            // batch. Null goes back to Encoding.Default at write time.
            Encoding = encoding;
        }


        public void OverwriteWith(string text, Encoding encoding = null)
        {
            // Switching to overwrite clears any pending text, so only this text replaces the file.
            AppendToFile = false;
            Buffer.Clear();
            Buffer.Append(text);
            Encoding = encoding;
        }

        /// <summary>
        /// Writes the buffer with up to five attempts 100 ms apart and rethrows the last failure.
        /// The buffer is not cleared.
        /// </summary>
        public void Flush()
        {
            int retryCount = 5;
            int retryDelayMs = 100;
            for (int retry = 1; retry <= retryCount; retry++)
            {
                try
                {
                    // A null encoding falls back to Encoding.Default when the text is written.
                    Encoding fileEncoding = Encoding ?? Encoding.Default;
                    var fileDir = Path.GetDirectoryName(FilePath);

                    // A missing folder is created first, so writing to a new folder works.
                    if (!String.IsNullOrEmpty(fileDir) && !Directory.Exists(fileDir))
                    {
                        Directory.CreateDirectory(fileDir);
                    }

                    string filePath = FilePath;
                    // A bare file name with no folder part is written into the temp folder.
                    // "log.txt" becomes the temp folder path followed by "log.txt".
                    if (string.IsNullOrEmpty(fileDir))
                    {
                        filePath = Path.Combine(Path.GetTempPath(), FilePath);
                    }

                    if (AppendToFile)
                    {
                        File.AppendAllText(filePath, Buffer.ToString(), fileEncoding);
                    }
                    else
                    {
                        File.WriteAllText(filePath, Buffer.ToString(), fileEncoding);
                    }


                    break;
                }
                catch (Exception ex)
                {
                    // After the fifth failure the exception goes up to RobustFile.Flush, which
                    // puts the buffer back for the worker.
                    if (retry == retryCount)
                        throw;
                    System.Threading.Thread.Sleep(retryDelayMs);
                    continue;
                }
            }
        }
    }
}
