/*
 * A Nazev/Hodnota string pair, used for the cookie and header lists.
 */
namespace WebSpis.Api
{
  public class NazevHodnota
  {
    public string Nazev
    {
      get;
      set;
    }

    public string Hodnota
    {
      get;
      set;
    }
  }
}
