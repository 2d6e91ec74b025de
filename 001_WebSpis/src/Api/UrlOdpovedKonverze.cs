/*
 * Returns an HTTP response for the conversion IdKonverze, together with the credentials, the
 * System.Net status code and the body as the SObsah string. Cookies and headers come both as
 * NazevHodnota lists and as SCookies/SHeaders strings. The constructor creates both lists empty,
 * so Add works at once, while the string forms start null.
 */
using System.Collections.Generic;
using System.Net;

namespace WebSpis.Api
{
  public class UrlOdpovedKonverze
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

    public HttpStatusCode StatusCode
    {
      get;
      set;
    }

    public List<NazevHodnota> Cookies
    {
      get;
      set;
    }

    public string SCookies
    {
      get;
      set;
    }

    public List<NazevHodnota> Headers
    {
      get;
      set;
    }

    public string SHeaders
    {
      get;
      set;
    }


    public string SObsah
    {
      get;
      set;
    }

    public UrlOdpovedKonverze()
      : base()
    {
      Cookies = new List<NazevHodnota>();
      Headers = new List<NazevHodnota>();
    }
  }
}
