/*
 * Passes log text to whatever LoggerFunc is assigned to TheLogger; while it is null, Log drops the
 * message.
 */
namespace Melvoria.IQvitals.Zone.Connection
{
    public static class Logger
    {
        public static LoggerFunc TheLogger { get; set; }
        public delegate void LoggerFunc(string msg);
        public static void Log(string msg)
        {
            TheLogger?.Invoke(msg);
        }
    }
}
