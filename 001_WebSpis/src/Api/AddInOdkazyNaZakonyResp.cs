/*
 * Response row holding three integers, Paragraf, Zakon and Rok, plus a LinkSbirka string.
 */
namespace WebSpis.Api
{
  public class AddInOdkazyNaZakonyResp
  {
    public int Paragraf
    {
      get;
      set;
    }

    public int Zakon
    {
      get;
      set;
    }

    public int Rok
    {
      get;
      set;
    }

    public string LinkSbirka
    {
      get;
      set;
    }
  }
}
