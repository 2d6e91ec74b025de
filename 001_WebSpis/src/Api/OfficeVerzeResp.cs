/*
 * Four-part version number shaped like AddInVerzeResp; each part defaults to 0.
 */
namespace WebSpis.Api
{
  public class OfficeVerzeResp
  {
    public int Major
    {
      get;
      set;
    }

    public int Minor
    {
      get;
      set;
    }

    public int Build
    {
      get;
      set;
    }

    public int Revision
    {
      get;
      set;
    }
  }
}
