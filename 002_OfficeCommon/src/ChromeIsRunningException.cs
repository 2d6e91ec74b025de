/*
 * Exception type with a fixed Czech message saying that a particular web browser is running.
 */
using System;

namespace OfficeCommon
{
    public class ChromeIsRunningException : ApplicationException
    {
        public ChromeIsRunningException()
            : base(@"Je spuštěný prohlížeč Google Chrome.")
        { }
    }
}
