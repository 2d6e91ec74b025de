using System.Linq;
using ServiceStack;

namespace WebSpis
{
  /// <summary>
  /// Extensions usable on any value.
  /// </summary>
  public static class ObjectExt
  {
    /// <summary>
    /// True when the value equals one of the given values.
    /// </summary>
    public static bool In<T>(this T obj, params T[] values)
    {
      return values.Contains(obj);
    }

    /// <summary>
    /// The object's JSV text in the base64-for-URL form, so it can stand as one field of a
    /// comma-separated wsdd: link.
    /// </summary>
    public static string ToJsvEncForUrl<T>(this T obj)
    {
      return obj.ToJsv().ToBase64ForUrl();
    }
  }
}
