/*
 * Details of one version: Id, Verze number, NazevPrip, creation and change times with their users,
 * Hash, a long Velikost, and Klient and Spis as strings. PosledniOtevreni is a nullable DateTime
 * that may be absent, while the other times default to DateTime.MinValue.
 */
using System;

namespace WebSpis.Api
{
  public class VerzeInfoResp
  {
    public int Id
    {
      get;
      set;
    }

    public string NazevPrip
    {
      get;
      set;
    }

    public int Verze
    {
      get;
      set;
    }

    public DateTime CasVytv
    {
      get;
      set;
    }

    public string UzivVytv
    {
      get;
      set;
    }

    public DateTime CasZmeny
    {
      get;
      set;
    }

    public string UzivZmeny
    {
      get;
      set;
    }

    public string Hash
    {
      get;
      set;
    }

    public long Velikost
    {
      get;
      set;
    }

    public DateTime? PosledniOtevreni
    {
      get;
      set;
    }

		public string Klient
		{
			get;
			set;
		}

		public string Spis
		{
			get;
			set;
		}
	}
}
