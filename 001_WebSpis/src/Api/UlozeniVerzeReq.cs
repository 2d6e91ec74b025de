/*
 * Request with the three credential strings, the IdVer of an existing version, LokSlozka, the
 * ZapsatUdalostZavreno and BylaZmena flags, and SObsah content as a string.
 */
namespace WebSpis.Api
{
  public class UlozeniVerzeReq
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

    public int IdVer
    {
      get;
      set;
    }

    public string LokSlozka
    {
      get;
      set;
    }

    public bool ZapsatUdalostZavreno
    {
      get;
      set;
    }

    public bool BylaZmena
    {
      get;
      set;
    }

    public string SObsah
    {
      get;
      set;
    }
  }
}
