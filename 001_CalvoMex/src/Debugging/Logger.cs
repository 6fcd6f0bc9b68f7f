/*
 * Static helpers that print one entry to the console and append it to a daily log file, with the
 * entry type, message and executing assembly version. Log writes under the Logging subfolder of
 * Settings.BaseFilePath. Both ThreadLogger overloads write into BaseFilePath itself and report the
 * task's exception, or "None". Reading BaseFilePath creates its folder. A failed file append is
 * swallowed, so the console copy may be the only one.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;


namespace CalvoMex.Debugging
{
    public class Logger
    {
        public static void Log(string message, LogType type, Exception ex = null)
        {
            // The day's file name follows yyyy-dd-M: four-digit year, two-digit day, then the
            // month without padding, plus a .log suffix.
            string path = System.IO.Path.Combine(Data.Settings.BaseFilePath, "Logging\\" + DateTime.Now.ToString("yyyy-dd-M") + ".log");
            // Each entry begins with a blank line, then the type and message. A null ex leaves
            // "Exception Info:" empty, and a missing inner exception is written as "NULL".
            string line = $"{Environment.NewLine}@{DateTime.Now} - {type} - {message} v{Assembly.GetExecutingAssembly().GetName().Version} - Exception Info: {ex}" + Environment.NewLine +
                          $"Inner Exception: {ex?.InnerException?.ToString() ?? "NULL"}" + Environment.NewLine;
            // The Logging folder must exist before AppendAllText, which creates the file but not
            // its folder.
            if (!Directory.Exists(Data.Settings.BaseFilePath + "Logging\\"))
            {
                Directory.CreateDirectory(Data.Settings.BaseFilePath + "Logging\\");
            }
            Console.WriteLine(line);
            try
            {
                File.AppendAllText(path, line);
            }
            catch (Exception)
            {
                
            }
        }

        public static void ThreadLogger(string message, LogType type, Task<object> task)
        {
            // Path.Combine of a single string returns it unchanged, so the file sits directly in
            // BaseFilePath.
            string path = Path.Combine(new string[] { Data.Settings.BaseFilePath + DateTime.Now.ToString("yyyy-dd-M") + ".log" });
            string line = $"{type} @ {DateTime.Now} - {message} v{Assembly.GetExecutingAssembly().GetName().Version} - Exception Info: {task.Exception?.ToString() ?? "None"}{Environment.NewLine}";

            if (!Directory.Exists(Data.Settings.BaseFilePath))
            {
                Directory.CreateDirectory(Data.Settings.BaseFilePath);
            }

            Console.WriteLine(line);
            try
            {
                File.AppendAllText(path, line);
            }
            catch (Exception)
            {
                
            }
        }

        public static void ThreadLogger(string message, string appName, LogType type, Task task)
        {
            string path = Path.Combine(new string[] {Data.Settings.BaseFilePath + DateTime.Now.ToString("yyyy-dd-M") + ".log"});
            string line = $"{type} @ {DateTime.Now} - {message} v{Assembly.GetExecutingAssembly().GetName().Version} - Exception Info: {task.Exception?.ToString() ?? "None"}{Environment.NewLine}";

            if (!Directory.Exists(Data.Settings.BaseFilePath))
            {
                Directory.CreateDirectory(Data.Settings.BaseFilePath);
            }

            Console.WriteLine(line);
            try
            {
                File.AppendAllText(path, line);
            }
            catch (Exception)
            {
                
            }
        }
    }

}
