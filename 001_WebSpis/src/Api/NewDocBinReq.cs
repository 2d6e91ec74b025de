/*
 * Request carrying credentials in both Pwd and PwdHash plus thumbprint, the IdKli/IdSpi/IdSl
 * location that FldrRow also uses, and a NazevPrip name with SObsah string content.
 */
namespace WebSpis.Api
{
  public class NewDocBinReq
  {
    public string Login
    {
      get;
			set;
		}

    public string Pwd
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

    public string NazevPrip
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
