/*
 * One version row: IdVer, its IdDoc, NazevPrip, the Cislo number, short user fields with creation
 * and change times, and Velikost. Velikost is an int here, while VerzeInfoResp uses a long.
 */
using System;

namespace WebSpis.Api
{
  public class VerzeRow
  {
    public int IdVer
    {
      get;
      set;
    }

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

    public int Cislo
    {
      get;
      set;
    }

    public string ZkrUzivVytv
    {
      get;
      set;
    }

    public DateTime CasVytv
    {
      get;
      set;
    }

    public string ZkrUzivZmena
    {
      get;
      set;
    }

    public DateTime CasZmeny
    {
      get;
      set;
    }

    public int Velikost
    {
      get;
      set;
    }
  }
}
