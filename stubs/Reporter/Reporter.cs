// Stand-in for Reporter, the in-game log viewer package that the game's ReporterGUI draws: while
// enabled it keeps the lines Debug.Log and its kin write (through Application.logMessageReceived),
// for reading back through Logs. OnGUIDraw shows nothing.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// <summary>One line written to the log.</summary>
    public class Log
    {
        public string Condition { get; private set; }
        public string StackTrace { get; private set; }
        public LogType LogType { get; private set; }

        internal Log(string condition, string stackTrace, LogType logType)
        {
            Condition = condition;
            StackTrace = stackTrace;
            LogType = logType;
        }
    }

    /// <summary>The oldest lines are dropped beyond this many.</summary>
    public const int MaxLogs = 5000;

    private readonly List<Log> logs = new List<Log>();

    /// <summary>The lines kept, oldest first.</summary>
    public IReadOnlyList<Log> Logs
    {
        get { return logs; }
    }

    private void OnEnable()
    {
        Application.logMessageReceived += CaptureLog;
    }

    private void OnDisable()
    {
        Application.logMessageReceived -= CaptureLog;
    }

    public void OnGUIDraw()
    {
    }

    private void CaptureLog(string condition, string stackTrace, LogType type)
    {
        if (logs.Count >= MaxLogs)
        {
            logs.RemoveAt(0);
        }
        logs.Add(new Log(condition, stackTrace, type));
    }
}
