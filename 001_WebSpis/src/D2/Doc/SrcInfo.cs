/*
 * Identifies the source item of a copy or move by Typ and Id, and records where it ended up in
 * PastedToTyp and PastedToId. FromFldrInfo and PastedToFromFldrInfo map the three FldrInfo kinds
 * onto the Typy values of the same names.
 */
using System;

namespace WebSpis.D2.Doc
{
  [Serializable]
  [System.Diagnostics.DebuggerDisplay("{Typ} {Id}")]
  public class SrcInfo
  {
    public enum Typy
    {
      Doc,
      Upload,
      Slozka,
      Kli,
      Spi
    }

    public Typy Typ
    {
      get;
      set;
    }

    public int Id
    {
      get;
      set;
    }

    public bool JeDokument
    {
      get
      {
        return Typ.In(Typy.Doc, Typy.Upload);
      }
    }

    /// <summary>
    /// Defined as !JeDokument, so any Typ that JeDokument rejects counts as a folder.
    /// </summary>
    public bool JeSlozka
    {
      get
      {
        return !JeDokument;
      }
    }

    /// <summary>
    /// Typ cile po nakopirovani/presunuti
    /// </summary>
    public Typy PastedToTyp
    {
      get;
      set;
    }

    /// <summary>
    /// Sets both target fields from fi. An unhandled kind throws ApplicationException before either
    /// field is written, so both keep their earlier values.
    /// </summary>
    public void PastedToFromFldrInfo(FldrInfo fi)
    {
      switch (fi.Typ)
      {
        case FldrInfo.Typy.Kli: PastedToTyp = Typy.Kli; break;
        case FldrInfo.Typy.Spi: PastedToTyp = Typy.Spi; break;
        case FldrInfo.Typy.Slozka: PastedToTyp = Typy.Slozka; break;
        default: throw new System.ApplicationException(string.Format("Neznámý typ složky {0} {1}.", fi.Typ, fi.Id));
      }
      PastedToId = fi.Id;
    }

    /// <summary>
    /// Id dokummetu/slozky po nakopirovani/presunuti
    /// </summary>
    public int PastedToId
    {
      get;
      set;
    }

    /// <summary>
    /// Copies Id before the switch and throws on an unhandled kind. PastedToTyp and PastedToId stay
    /// at their defaults, Doc and 0.
    /// </summary>
    public static SrcInfo FromFldrInfo(FldrInfo fi)
    {
      SrcInfo ret = new SrcInfo();
      ret.Id = fi.Id;
      switch (fi.Typ)
      {
        case FldrInfo.Typy.Kli: ret.Typ = Typy.Kli; break;
        case FldrInfo.Typy.Spi: ret.Typ = Typy.Spi; break;
        case FldrInfo.Typy.Slozka: ret.Typ = Typy.Slozka; break;
        default: throw new System.ApplicationException(string.Format("Neznámý typ složky {0}.", fi.Typ));
      }
      return ret;
    }
  }
}
