/*
 * Identifies a folder target by a Typy kind and an integer Id, and turns that pair into a "Typ_Id"
 * string and back, for example "Spi_42".
 */
using System;

namespace WebSpis.D2.Doc
{
  [Serializable]
  [System.Diagnostics.DebuggerDisplay("{Typ} {Id}")]
  public class FldrInfo
  {
    public enum Typy
    {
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

    [Obsolete("Jen pro deserializaci!")]
    public FldrInfo()
      : base()
    { }

    public FldrInfo(Typy typ, int id)
      : base()
    {
      Typ = typ;
      Id = id;
    }

    public override string ToString()
    {
      return string.Format("{0}_{1}", Typ, Id);
    }

    public static FldrInfo Parse(string str)
    {
      // A string without '_' makes a[1] throw IndexOutOfRangeException, and a non-numeric id makes
      // int.Parse throw FormatException.
      string[] a = str.Split('_');
      Typy t = EnumExt.FromString<Typy>(a[0]);
      int i = int.Parse(a[1]);
      return new FldrInfo(t, i);
    }
  }
}
