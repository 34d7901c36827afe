using System;
using System.IO;

namespace DeviceService
{ 
    /// <summary>
    /// Process-wide log writer. Every message is written with a time of day prefix and flushed at
    /// once, so the file stays current even if the process ends abruptly.
    /// </summary>
    public class Logger
    {
        private Logger()
        {
            sw = null;
            // Opens the log in append mode beside the application, so earlier runs are kept.
            sw = new StreamWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceDataTransferDLL.log"), true);
        }

        public static Logger GetInstance()
        {
            
            // Double-checked creation: the second test under the mutex stops two threads from each
            // building a writer on the same file.
            if (null == _instance)
            {
                _mut.WaitOne();
                try
                {
                    if (null == _instance)
                    {
                        _instance = new Logger();
                        _instance.logMessage("Logger Initilized");
                    }
                }
                finally
                {
                    // Released even when the log file cannot be opened, so later callers do not wait forever.
                    _mut.ReleaseMutex();
                }
            }

            return _instance;
        }

        public void logMessage(String msg)
        {
            if (sw != null)
            {
                // One writer is shared by every thread, so each line is written and flushed whole.
                lock (sw)
                {
                    String sTime = DateTime.Now.ToString("HH:mm:ss.fff");
                    sw.WriteLine(sTime + " " + msg);
                    sw.Flush();
                }
            }
        }

        StreamWriter sw;
        private static Logger _instance = null;
        private static System.Threading.Mutex _mut = new System.Threading.Mutex();
    }
}
