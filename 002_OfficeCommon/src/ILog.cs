/*
 * Contract for logging without tying callers to a logging library: five severity levels, each
 * taking either a message alone or a message with its exception.
 */
using System;

namespace OfficeCommon
{
    /* Logování nezávislé na knihovně, viz Logging.GetLogger
     */
    public interface ILog
    {
        void Debug(string msg);
        void Debug(string msg, Exception e);
        void Info(string msg);
        void Info(string msg, Exception e);
        void Warn(string msg);
        void Warn(string msg, Exception e);
        void Error(string msg);
        void Error(string msg, Exception e);
        void Fatal(string msg);
        void Fatal(string msg, Exception e);
    }
}
