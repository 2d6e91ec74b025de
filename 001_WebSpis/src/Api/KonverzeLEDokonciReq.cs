/*
 * Request with the three credential strings, an IdKonverze, and Xml and SPdf strings named like
 * those in KonverzeLEDataProPodepsani.
 */
namespace WebSpis.Api
{
  public class KonverzeLEDokonciReq
  {
    public string Login
    {
      get;
      set;
    }

    public string PwdHash
    {
      get;
      set;
    }

    public string thumbprint
    {
      get;
      set;
    }

    public int IdKonverze
    {
      get;
      set;
    }

    public string Xml
    {
      get;
      set;
    }

    public string SPdf
    {
      get;
      set;
    }
  }
}
