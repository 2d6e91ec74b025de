/*
 * Adapter that implements the application's ILog by forwarding every call unchanged to a wrapped
 * log4net logger, keeping the level and the optional exception.
 */
using System;
using log4net;

namespace OfficeCommon
{
    public class LogToLog4Net : ILog
    {
        /// <summary>
        /// Must be non-null, because every method dereferences it without a check.
        /// </summary>
        private log4net.ILog _int;

        public LogToLog4Net(log4net.ILog log)
        {
            this._int = log;
        }

        /// <summary>
        /// Each pair of methods maps one level; the overload with an exception passes it as
        /// log4net's exception argument.
        /// </summary>
        public void Debug(string msg)
        {
            _int.Debug(msg);
        }

        public void Debug(string msg, Exception e)
        {
            _int.Debug(msg, e);
        }

        public void Info(string msg)
        {
            _int.Info(msg);
        }

        public void Info(string msg, Exception e)
        {
            _int.Info(msg, e);
        }

        public void Warn(string msg)
        {
            _int.Warn(msg);
        }

        public void Warn(string msg, Exception e)
        {
            _int.Warn(msg, e);
        }

        public void Error(string msg)
        {
            _int.Error(msg);
        }

        public void Error(string msg, Exception e)
        {
            _int.Error(msg, e);
        }

        public void Fatal(string msg)
        {
            _int.Fatal(msg);
        }

        public void Fatal(string msg, Exception e)
        {
            _int.Fatal(msg, e);
        }
    }
}
