/*
 * A static log sink that sends messages to an in-memory list, a file, or both, as chosen by
 * LogTarget flags. Startup must run before Log: it creates the list for console mode and opens a
 * file under persistentDataPath for file mode. Terminate closes the file, drops the list and sets
 * the target to None, so later Log calls do nothing. LogConsole draws the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// Log pipeline.
/// </summary>
public class LogPipeline
{
    public const string FileFolder = "/log_pipeline";
    public static List<LogItem> logs;

    
    static StreamWriter fileWrite;

    static StringBuilder consoleWrite;

    [System.Flags]
    public enum LogTarget
    {
        None = 0,
        Console = 0x0001,
        File = 0x0002,
        All = Console | File
    }
    static LogTarget _target;

    #region property
    public static bool IsFileMode
    {
        get
        {
            return (_target & LogTarget.File) > 0;
        }
    }

    public static bool IsConsoleMode
    {
        get
        {
            return (_target & LogTarget.Console) > 0;
        }
    }
    
    #endregion

    #region api
    public static void Startup(LogTarget target)
    {
        _target = target;
        if (IsConsoleMode)
        {
            logs = new List<LogItem>();
        }

        if (IsFileMode)
        {
            var path = GenerateFilePath();

            // If the writer cannot be created, file mode is cleared, so Log skips the file while
            // the console target keeps working.
            try
            {
                fileWrite = new StreamWriter(path);
            }
            catch
            {
                //打开失败
                _target &= ~LogTarget.File;
            }
        }
    }
    public static void Terminate()
    {
        //如果当前模式是文件 且文件输出被创建
        if (IsFileMode && fileWrite != null)
        {
            fileWrite.Close();
            fileWrite = null;
        }
        if (IsConsoleMode)
        {
            logs = null;
        }

        _target = LogTarget.None;
    }
    public static void Log(string logString, string stackTrace, LogType type)
    {
        if (IsFileMode)
        {
            fileWrite.WriteLine(LogFormat(logString, stackTrace, type));
            // Flushing after each line puts every entry in the file at once, at the cost of one
            // write per call.
            fileWrite.Flush();
        }
        if (IsConsoleMode)
        {
            logs.Add(new LogItem(logString, stackTrace, type));
        }
    }
    #endregion

    #region Helper
    /// <summary>
    /// 格式化Log  
    /// </summary>
    /// <returns>The format.</returns>
    /// <param name="stackTrace">Stack trace.</param>
    /// <param name="type">Type.</param>
    /// <param name="logString">Log string.</param>
    public static string LogFormat(string logString, string stackTrace, LogType type)
    {
        // Only exceptions carry the stack trace, as in "[Exception]msg" followed by the trace;
        // other types give "[Warning]msg".
        if (type == LogType.Exception)//如果类型为错误，则添加调用堆栈
            return string.Format("[{0}]{1}\n{2}", type, logString, stackTrace);
        
        return string.Format("[{0}]{1}", type, logString);
    }

    public static string GenerateFileName()
    {
        System.DateTime now = System.DateTime.Now;
        // Month and day have no leading zeros and the time is to the second, so two startups
        // within the same second produce the same name.
        return string.Format("dw_{0}.log", now.ToString("yyyy_M_d_HHmmss"));
    }

    public static string GenerateFilePath()
    {
        string folderPath = GenerateFolder();
        string fileName = GenerateFileName();
        return string.Format("{0}/{1}", folderPath, fileName);
    }
    public static string GenerateFolder()
    {
        string path = Application.persistentDataPath + FileFolder;
        try
        {
			// On any failure it logs an error and falls back to the persistentDataPath root, so a
			// path is always returned.
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
            return path;
        }catch{
            D.error("[Log Pipeline]Create log folder error.");
        }
        return Application.persistentDataPath;
    }
    #endregion

    #region internal class

    public class LogItem
    {
        public string logTitle;
        public string logString;
        public string stackTrace;
        public LogType type;
        public bool isExpand;

        public LogItem(string logString, string stackTrace, LogType type)
        {
            // The button title is cut to the first 100 characters; the full text stays in
            // logString for the expanded view.
            if (logString.Length > 100)
                logTitle = logString.Substring(0, 100);
            else
                logTitle = logString;
            this.logString = logString;
            this.stackTrace = stackTrace;
            this.type = type;
            this.isExpand = false;
        }
    }
    #endregion
}
