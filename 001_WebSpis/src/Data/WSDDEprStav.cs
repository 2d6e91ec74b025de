/*
 * Four states, numbered 0 to 3 in order from CekaNaPdf to Zruseno.
 */
namespace WebSpis.Data
{
  public enum WSDDEprStav
  {
    CekaNaPdf,
    Podepsat,
    Podepsano,
    Zruseno,
  }
}
