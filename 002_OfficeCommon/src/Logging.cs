/*
 * Factory returning an ILog backed by a log4net logger named after the given type.
 */
using System;
using log4net;

namespace OfficeCommon
{
    public class Logging
    {
        public static ILog GetLogger(Type t)
        {
            return new LogToLog4Net(LogManager.GetLogger(t));
        }
    }
}
