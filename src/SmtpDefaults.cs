/*
 * Groups SMTP constants, here a single private logging context name.
 */
namespace LocalServer;

internal static class SmtpDefaults
{
    /// <summary>
    /// Private, so only code inside this class can use it.
    /// </summary>
    private const string LogContext = "AlriLin.RvtMonitor.Smtp";
}
