/*
 * Request with the Login, PwdHash and thumbprint credentials plus SessionId and SCertsTP, each a
 * single string.
 */
namespace WebSpis.Api
{
  public class KonverzeSeznamCertReq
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

    public string SessionId
    {
      get;
      set;
    }

    public string SCertsTP
    {
      get;
      set;
    }
  }
}
