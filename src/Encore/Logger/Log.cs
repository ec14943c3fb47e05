using System;

namespace Encore.Logger
{
    /// <summary>
    /// Writes log entries to standard error.
    /// </summary>
    public static class Log
    {
        #region Public Methods

        /// <summary>
        /// Writes a warning: the word WARN, the name of the type that reports it, and the message.
        /// </summary>
        public static void LogWarn(string message, Type source)
        {
            Console.Error.WriteLine("WARN " + source.Name + ": " + message);
        }

        #endregion
    }
}
