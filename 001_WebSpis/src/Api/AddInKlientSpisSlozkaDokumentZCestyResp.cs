/*
 * Four integer ids returned together; each stays 0 when the server leaves it unset.
 */
namespace WebSpis.Api
{
  public class AddInKlientSpisSlozkaDokumentZCestyResp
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

    public int IdDok
    {
      get;
      set;
    }
  }
}
