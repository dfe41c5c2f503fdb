using System;
using System.IO;

namespace SnSTD
{
    /// <summary>
    /// 日志：追加到程序目录下的 app.log
    /// </summary>
    public static class AppLog
    {
        public static void Info(string msg)
        {
            // Each call opens, appends to and closes the file, stamped with local time.
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg + Environment.NewLine);
        }
    }
}
