/*
 * Response with the NeniTrebaPrevadet flag plus a NazevPrip name and SObsah string content.
 */
namespace WebSpis.Api
{
  public class KonverzeELDotazPrevodDoPdfResp
  {
    public bool NeniTrebaPrevadet
    {
      get;
      set;
    }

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
