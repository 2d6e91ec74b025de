/*
 * Reports an exception to the user. It logs the exception when a logger is given, then passes the
 * message followed by the full exception text to wwMsg.Show.
 */
using System;

namespace OfficeCommon
{
    /* Odchytává vyjimky v dědicích z c-k c-k Control
     */
    public class InFormExceptionHandler
    {
        /// <summary>
        /// Zobrazí chybu na MessageBoxu
        /// </summary>
        static public void Handle(Exception ex, ILog log)
        {
            if (log != null)
                log.Error(ex.Message, ex);

            var msg = ex.Message + Environment.NewLine + Environment.NewLine + ex.ToString();
            wwMsg.Show(msg, "WebSpis");
        }
    }
}
