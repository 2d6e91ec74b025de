/*
 * One entry whose kind comes from the nested Typy enum (Schuzka or Termin), with a CasOd to CasDo
 * time span, Spis held as a string rather than an int, and three text fields.
 */
using System;

namespace WebSpis.Api
{
  public class AddInKalResp
	{
    public enum Typy
    {
      Schuzka,
      Termin,
    }

		public int Id
		{
			get;
			set;
		}

    public Typy Typ
    {
      get;
      set;
    }

    public DateTime CasOd
    {
      get;
      set;
    }

    public DateTime CasDo
    {
      get;
      set;
    }

		public string Spis
		{
			get;
			set;
		}

    public string Predmet
    {
      get;
      set;
    }

    public string Popis
    {
      get;
      set;
    }

    public string Misto
    {
      get;
      set;
    }
	}
}
