/*
 * A NazevPrip name with SObsah content, both plain strings.
 */
namespace WebSpis.Api
{
  public class VerzeBinResp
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
