using System;

namespace WebSpis
{
  /// <summary>
  /// Conversions of enum values.
  /// </summary>
  public static class EnumExt
  {
    /// <summary>
    /// Parses the name of a member of T, as Enum.ToString writes it; an unknown name throws.
    /// </summary>
    public static T FromString<T>(string str) where T : struct
    {
      return (T)Enum.Parse(typeof(T), str);
    }
  }
}
