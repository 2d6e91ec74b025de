/*
 * Response pairing the IdVerze id with its CisloVerze number.
 */
namespace WebSpis.Api
{
  public class UlozeniNoveVerzeResp
  {
    public int IdVerze
    {
      get;
      set;
    }

    public int CisloVerze
    {
      get;
      set;
    }
  }
}
