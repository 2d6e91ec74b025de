using System;
using System.Security.Cryptography;

namespace WebSpis.Tools
{
  /// <summary>
  /// Hash of a document version's content, as the server keeps it beside each version.
  /// </summary>
  public static class VerzeDokHash
  {
    /// <summary>
    /// SHA-256 of the content as upper-case hex.
    /// </summary>
    public static string VratStringHash(byte[] obsah)
    {
      using (var sha = SHA256.Create())
      {
        return BitConverter.ToString(sha.ComputeHash(obsah)).Replace("-", "");
      }
    }
  }
}
