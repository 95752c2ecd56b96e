/*
 * Declares a single-method contract through which a log message is handed over as one string.
 */
namespace Logger
{
    internal interface ILogger
    {
        void ProcessLogMessage(string logMessage);
    }
}
