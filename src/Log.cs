/*
 * Appends lines of text to one of two log files in a fixed folder under the user's Desktop, one
 * for saving progress and one for errors. Both public writers go through one helper, which creates
 * the folder when needed and serializes the appends with a shared lock.
 */
using System;
using System.IO;

namespace MacMBoxExport
{
    public static class Log
    {
        static readonly object LogLock = new object();

        public static void WriteLog(string strText)
        {
            AppendLine("SavingLog.txt", strText);
        }

        public static void WriteErrorLog(string strText)
        {
            AppendLine("ErrorLog.txt", strText);
        }

        static void AppendLine(string strFileName, string strText)
        {
            try
            {
                string strLogDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                strLogDir += "/TalsaTix/OLMToVcardConverter";
                // The lock keeps appends from different threads of this process from running at
                // once; it does nothing against other processes writing the same file.
                lock (LogLock)
                {
                    Directory.CreateDirectory(strLogDir);
                    // Each call adds exactly one line ending in "\n", and the file is created by
                    // the first append.
                    File.AppendAllText(strLogDir + "/" + strFileName, strText + "\n");
                }
            }
            catch (Exception)
            {
                // The log is where errors go; a log that cannot be written has nowhere to report.
            }
        }
    }
}
