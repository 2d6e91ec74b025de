/*
 * Pairs a NazevPrip name with SObsah content, both strings.
 */
namespace WebSpis.Api
{
  public class UpustenyDokumentResp
  {
    public string NazevPrip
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
