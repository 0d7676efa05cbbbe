/*
 * Buffers Error and Exception log messages with their stack traces from any thread, and Update
 * appends the buffer to log.txt under persistentDataPath. Init seeds the buffer from the
 * Error_cache preference and subscribes to the log; each further Init call adds another handler.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Log收集
/// </summary>
public class ErrorCatch : SingerMonoObject<ErrorCatch> {

    /// <summary>
    /// log路径
    /// </summary>
    private string path { get { return Application.persistentDataPath + "/log.txt"; } }

    /// <summary>
    /// 文字信息
    /// </summary>
    private string str;

    public void Init()
    {
        if (!File.Exists(path))
        {

            StreamWriter sw = File.CreateText(path);
            sw.Close();
            str = string.Empty;
        }
        str = PlayerPrefs.GetString("Error_cache");
        Application.logMessageReceivedThreaded += (string condition, string stackTrace, LogType ltype) =>
        {
            if (ltype == LogType.Exception || ltype == LogType.Error)
            {
                // The log callback can run off the main thread, so the buffer changes only under
                // the lock that Update also takes.
                lock (this) str += condition + "\n" + stackTrace;
            }
        };
    }

    void Update()
    {
        if (!string.IsNullOrEmpty(str))
        {
            lock (this)
            {
                File.AppendAllText(path, str);
                str = string.Empty;
            }
            PlayerPrefs.SetString("Error_cache", string.Empty);
        }
    }
}
