/*
 * Four-part version number, Major.Minor.Build.Revision, as plain integers that default to 0.
 */
namespace WebSpis.Api
{
  public class AddInVerzeResp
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
