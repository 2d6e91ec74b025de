/*
 * Five log levels, numbered by position from Debug 0 to Fatal 4.
 */
namespace WebSpis.Api
{
	public enum LogLevel
	{
    Debug,
    Info,
    Warn,
    Error,
    Fatal
  }
}
