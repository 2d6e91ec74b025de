/*
 * Request body with the credential strings Login, PwdHash and thumbprint, an integer Spis, and
 * message fields: sender as SenderEml and SenderTxt, RecipTxt, Predmet, Text, the Seen and Flagged
 * flags, and SObsah. SDatum and SObsah are carried as strings; no format for them appears here.
 */
namespace WebSpis.Api
{
  public class AddInCreateEmlReq
  {
    public string Login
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

		public int Spis
		{
			get;
			set;
		}

    public string SDatum
    {
      get;
      set;
    }

    public string SenderEml
    {
      get;
      set;
    }

    public string SenderTxt
    {
      get;
      set;
    }

    public string RecipTxt
    {
      get;
      set;
    }

    public string Predmet
    {
      get;
      set;
    }

    public string Text
    {
      get;
      set;
    }

    public bool Seen
    {
      get;
      set;
    }

    public bool Flagged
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
