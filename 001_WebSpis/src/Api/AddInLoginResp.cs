/*
 * Login response with Jmeno, the AktDoc flag and Err as text.
 */
namespace WebSpis.Api
{
  public class AddInLoginResp
  {
    public string Jmeno
    {
      get;
      set;
    }

    public bool AktDoc
    {
      get;
      set;
    }

    public string Err
    {
      get;
      set;
    }
  }
}
