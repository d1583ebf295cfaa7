using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.Services
{
    /// <summary>The app's log, kept in memory for the settings page's log view.</summary>
    public class LogService : ILogService
    {
        readonly List<Log> _logs = [];

        public void Log(Log log)
        {
            lock (_logs) _logs.Add(log);
        }

        public string GetLogs()
        {
            lock (_logs) return string.Join(Environment.NewLine, _logs);
        }

        public void ClearLogs()
        {
            lock (_logs) _logs.Clear();
        }
    }
}
