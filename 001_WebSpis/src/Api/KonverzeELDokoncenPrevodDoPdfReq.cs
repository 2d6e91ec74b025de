/*
 * Request carrying the Login, PwdHash and thumbprint credentials, the IdKonverze it applies to,
 * and SObsah as string content.
 */
namespace WebSpis.Api
{
  public class KonverzeELDokoncenPrevodDoPdfReq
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

    public string SObsah
    {
      get;
      set;
    }
  }

}
