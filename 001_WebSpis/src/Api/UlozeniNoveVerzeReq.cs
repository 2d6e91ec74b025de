/*
 * Request with the three credential strings, IdOldVer naming an existing version, a LokSlozka
 * string, and SCasVytv and SObsah, both carried as strings.
 */
namespace WebSpis.Api
{
  public class UlozeniNoveVerzeReq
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

    public int IdOldVer
    {
      get;
      set;
    }

    public string LokSlozka
    {
      get;
      set;
    }

    public string SCasVytv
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
