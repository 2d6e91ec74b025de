/*
 * One folder row giving its Nazev under the id triple IdKli, IdSpi and IdSl.
 */
namespace WebSpis.Api
{
  public class FldrRow
  {
    public int IdKli
    {
      get;
      set;
    }

    public int IdSpi
    {
      get;
      set;
    }

    public int IdSl
    {
      get;
      set;
    }

    public string Nazev
    {
      get;
      set;
    }
  }
}
