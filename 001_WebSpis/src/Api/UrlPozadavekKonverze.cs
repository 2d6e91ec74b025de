/*
 * Describes one HTTP request: Url, Metoda, an optional SPostObsah body with its PostContentType,
 * Accept and UserAgent values, cookies as a NazevHodnota list or an SCookies string, and a
 * KomercniCN/KomercniTP pair. Prikaz picks Request, Konec or KonverzeLE. The constructor sets
 * Prikaz to Request and creates an empty Cookies list, so a new instance is a plain request by
 * default.
 */
using System.Collections.Generic;

namespace WebSpis.Api
{
  public class UrlPozadavekKonverze
  {
    public enum Prikazy
    {
      Request,
      Konec,
      KonverzeLE,
    }

    public Prikazy Prikaz
    {
      get;
      set;
    }

    public string Url
    {
      get;
      set;
    }

    public string Metoda
    {
      get;
      set;
    }

    public string SPostObsah
    {
      get;
      set;
    }

    public string PostContentType
    {
      get;
      set;
    }

    public string Accept
    {
      get;
      set;
    }

    public string UserAgent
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

    public string KomercniCN
    {
      get;
      set;
    }

    public string KomercniTP
    {
      get;
      set;
    }

    public UrlPozadavekKonverze()
      : base()
    {
      Cookies = new List<NazevHodnota>();
      Prikaz = Prikazy.Request;
    }
  }
}
