using System.Text;
using ServiceStack;

namespace WebSpis
{
  /// <summary>
  /// String helpers shared by the link builders and the client.
  /// </summary>
  public static class StringExt
  {
    public static string Fmt(string format, params object[] args)
    {
      return string.Format(format, args);
    }

    /// <summary>
    /// The UTF-8 bytes of the string in base64 with '-' and '_' for '+' and '/' and no padding,
    /// so it holds no character that a URL or a comma-separated link would split on.
    /// </summary>
    public static string ToBase64ForUrl(this string str)
    {
      return Encoding.UTF8.GetBytes(str).ToBase64UrlSafe();
    }
  }
}
