/*
 * A NazevPrip name paired with SObsah content, both plain strings.
 */
namespace WebSpis.Api
{
  public class PrilDZBinResp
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
