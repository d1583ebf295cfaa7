/*
 * Declares a log store: append Log entries, read them all back as one string, and clear them.
 */
using SharedMauiLibrary.AppLogic.Models;

namespace SharedMauiLibrary.Services.Interfaces
{
    public interface ILogService
    {
        void Log(Log log);
        string GetLogs();
        void ClearLogs();
    }
}
