/*
 * One document row: IdDoc, NazevPrip, the IdVer version id and PoslVerze.
 */
namespace WebSpis.Api
{
  public class DocRow
  {
    public int IdDoc
    {
      get;
      set;
    }

    public string NazevPrip
    {
      get;
      set;
    }

    public int IdVer
    {
      get;
      set;
    }

    public int PoslVerze
    {
      get;
      set;
    }
  }
}
