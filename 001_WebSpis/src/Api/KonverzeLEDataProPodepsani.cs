/*
 * Five strings passed together: a Url, the KvalifikovanyTP and KvalifikovanyCN pair also found in
 * CertInfo, and the SPdf and Xml contents.
 */
namespace WebSpis.Api
{
  public class KonverzeLEDataProPodepsani
  {
    public string Url
    {
      get;
      set;
    }

    public string KvalifikovanyTP
    {
      get;
      set;
    }

    public string KvalifikovanyCN
    {
      get;
      set;
    }

    public string SPdf
    {
      get;
      set;
    }

    public string Xml
    {
      get;
      set;
    }
  }
}
