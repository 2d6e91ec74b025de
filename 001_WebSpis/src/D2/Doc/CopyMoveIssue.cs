/*
 * Builds the questions raised while copying or moving documents and folders. Each static factory
 * creates an issue in state Stavy.Dotaz with a message. It then sets Druh to the Druhy value of
 * the same name and stores the item concerned as SrcZdroje for a document or FldrZdroje for a
 * folder. Finally it adds the answers the user may pick, coded by the MOZNOST_ constants.
 * EqFldrZdrojeADruh and EqSrcZdroje let a caller test whether an issue already concerns a given
 * source and kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WebSpis.D2.Doc
{
  [Serializable]
  public class CopyMoveIssue : BLIssue
  {
    /// <summary>
    /// Answer codes passed to AddMoznost. These are static readonly, not const, so they cannot be
    /// used as case labels in a switch. No factory here adds MOZNOST_NEVYBRAL; only the codes 1 to
    /// 3 are offered.
    /// </summary>
    public static readonly int MOZNOST_NEVYBRAL = 0;
    /// <summary>
    /// Serves as the go-ahead answer in several factories, each with its own label, for example
    /// overwrite, move anyway or upload anyway.
    /// </summary>
    public static readonly int MOZNOST_PREPSAT = 1;
    public static readonly int MOZNOST_PRESKOCIT = 2;
    /// <summary>
    /// Offered only by the three Move folder factories, with a different label in the first than in
    /// the other two.
    /// </summary>
    public static readonly int MOZNOST_PRESUNOT_OBSAH_SLOZKU_PONECHAT = 3;

    /// <summary>
    /// Kind stored in Druh. Values are numbered by position, so inserting one in the middle shifts
    /// the numbers of all later values in any serialized issue.
    /// </summary>
    public enum Druhy
    {
      JizExistuje,
      DokumentJeVetsiNezLimit,
      DokumentJeVetsiNezLimitKlienta,
      PrekracujeDelkuWebDavCesty,
      NemaPravaVidetCilovyDokument,
      NemaPravaPrepsatCilovyDokument,
      NemaPravaMenitZdrojovyDokument,
      CilovyDokumentJeOtevreny,
      CilovyDokumentJeStazeny,
      CilJePodslozkouSlozkyZdroje,
      MoveZdrojJeSlozkaKlientaNeboSpisu,
      MoveObsahujeDokumentyKtereNevidi,
      MoveNemuzeMenitDokumentyZdroje,
      MoveZdrojovyDokumentJeOtevreny,
      ExistujeDokumentNemaPravaMenit,
    }

    /// <summary>
    /// Exists for deserialization only and is marked Obsolete so that direct use is flagged. It
    /// passes true to the base, leaves SrcZdroje and FldrZdroje null and leaves Druh at
    /// JizExistuje, its value 0.
    /// </summary>
    [Obsolete("Jen pro deserializaci!")]
    public CopyMoveIssue()
      : base(true)
    { }

    /// <summary>
    /// Private, so issues are created only through the static factories below. This form takes a
    /// message alone.
    /// </summary>
    private CopyMoveIssue(Stavy stav, string msg)
      : base(stav, msg)
    {
    }

    /// <summary>
    /// Adds a separate nadpis heading; only DokumentJeVetsiNezLimit, DokumentJeVetsiNezLimitKlienta
    /// and PrekracujeDelkuWebDavCesty use it.
    /// </summary>
    private CopyMoveIssue(Stavy stav, string nadpis, string msg)
      : base(stav, nadpis, msg)
    {
    }

    /// <summary>
    /// Set by the document-level factories. DokumentJeVetsiNezLimitKlienta and
    /// PrekracujeDelkuWebDavCesty set it to null, and the folder factories leave it null.
    /// </summary>
    public SrcInfo SrcZdroje
    {
      get;
      set;
    }

    /// <summary>
    /// Set only by the four factories that take a FldrInfo; every other factory leaves it null.
    /// </summary>
    public FldrInfo FldrZdroje
    {
      get;
      set;
    }

    public Druhy Druh
    {
      get;
      set;
    }

    /// <summary>
    /// True when this issue has kind druh and concerns folder fi. Folders are compared by Typ and
    /// Id rather than by reference, so an equal but separate FldrInfo still matches. An issue
    /// without FldrZdroje returns false before fi is read.
    /// </summary>
    public bool EqFldrZdrojeADruh(FldrInfo fi, Druhy druh)
    {
      return FldrZdroje != null && FldrZdroje.Typ == fi.Typ && FldrZdroje.Id == fi.Id && Druh == druh;
    }

    public bool EqSrcZdroje(SrcInfo si, Druhy druh)
    {
      // A null si matches only issues that have no SrcZdroje and kind druh. For example,
      // EqSrcZdroje(null, Druhy.DokumentJeVetsiNezLimitKlienta) finds the issue made by that
      // factory.
      if (si == null)
        return SrcZdroje == null && Druh == druh;
      return SrcZdroje != null && SrcZdroje.Typ == si.Typ && SrcZdroje.Id == si.Id && Druh == druh;
    }

    /// <summary>
    /// Raised for a folder that cannot itself be moved. The answers are skip the folder, or code 3,
    /// which moves its content and keeps the folder.
    /// </summary>
    public static CopyMoveIssue MoveZdrojJeSlozkaKlientaNeboSpisu(FldrInfo src, string srcNazev)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "Složka \"" + srcNazev + "\" je složkou klienta nebo spisu, nelze ji přesunout.");
      ret.FldrZdroje = src;
      ret.Druh = Druhy.MoveZdrojJeSlozkaKlientaNeboSpisu;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit složku");
      ret.AddMoznost(MOZNOST_PRESUNOT_OBSAH_SLOZKU_PONECHAT, "Přesunout obsah, složku ponechat");
      return ret;
    }

    /// <summary>
    /// pocet is formatted into the message as a count of documents. The answers are skip the
    /// folder, or code 3, which skips those documents and moves the rest.
    /// </summary>
    public static CopyMoveIssue MoveObsahujeDokumentyKtereNevidi(FldrInfo src, string srcNazev, int pocet)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, string.Format("Složka \"{0}\" obsahuje {1} dokumentů, ke kterým nemáte přístup.", srcNazev, pocet));
      ret.FldrZdroje = src;
      ret.Druh = Druhy.MoveObsahujeDokumentyKtereNevidi;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit složku");
      ret.AddMoznost(MOZNOST_PRESUNOT_OBSAH_SLOZKU_PONECHAT, "Tyto přeskočit, ostatní přesunout");
      return ret;
    }

    public static CopyMoveIssue MoveNemuzeMenitDokumentyZdroje(FldrInfo src, string srcNazev, IEnumerable<string> nazvy)
    {
      // Puts each name in nazvy on its own line. An empty sequence leaves the message ending in a
      // bare line break, and a null nazvy makes string.Join throw ArgumentNullException.
      string dokumenty = string.Join(Environment.NewLine, nazvy);
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "Ve složce \"" + srcNazev + "\" jsou dokumenty, které nemáte oprávnění měnit:" + Environment.NewLine + dokumenty);
      ret.FldrZdroje = src;
      ret.Druh = Druhy.MoveNemuzeMenitDokumentyZdroje;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit složku");
      ret.AddMoznost(MOZNOST_PRESUNOT_OBSAH_SLOZKU_PONECHAT, "Tyto přeskočit, ostatní přesunout");
      return ret;
    }

    /// <summary>
    /// Adds skip as the only answer, so the user cannot push this document through.
    /// </summary>
    public static CopyMoveIssue NemaPravaMenitZdrojovyDokument(SrcInfo src, string srcNazevPrip)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "Nemáte oprávnění měnit dokument \"" + srcNazevPrip + "\".");
      ret.SrcZdroje = src;
      ret.Druh = Druhy.NemaPravaMenitZdrojovyDokument;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit dokument");
      return ret;
    }

    /// <summary>
    /// usrName appears in the message as the user who has the document open; MOZNOST_PREPSAT here
    /// means move it anyway.
    /// </summary>
    public static CopyMoveIssue MoveZdrojovyDokumentJeOtevreny(SrcInfo src, string srcNazev, string usrName)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "Přesouvaný dokument \"" + srcNazev + "\"." + Environment.NewLine + "Je otevřený uživatelem " + usrName + ".");
      ret.SrcZdroje = src;
      ret.Druh = Druhy.MoveZdrojovyDokumentJeOtevreny;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit dokument");
      ret.AddMoznost(MOZNOST_PREPSAT, "Přesto přesunout dokument");
      return ret;
    }

    /// <summary>
    /// Offers only skip for a folder that would be copied or moved into its own subfolder.
    /// </summary>
    public static CopyMoveIssue CilJePodslozkouSlozkyZdroje(FldrInfo src, string srcNazev)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "Složku \"" + srcNazev + "\" nelze kopírovat nebo přesunout do její vlastní podsložky.");
      ret.FldrZdroje = src;
      ret.Druh = Druhy.CilJePodslozkouSlozkyZdroje;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit složku");
      return ret;
    }

    /// <summary>
    /// The target path already holds a document; the answers are skip or overwrite.
    /// </summary>
    public static CopyMoveIssue JizExistuje(SrcInfo src, string tgtFullPath)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "V cílovém umístění již existuje dokument" + Environment.NewLine + tgtFullPath + ".");
      ret.SrcZdroje = src;
      ret.Druh = Druhy.JizExistuje;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit dokument");
      ret.AddMoznost(MOZNOST_PREPSAT, "Přepsat dokument");
      return ret;
    }


    /// <summary>
    /// Builds a heading plus a message that names tgtFullPath and limitMB; limitMB 10 prints as "10
    /// MB". Upload anyway is added only when muzePrestoNahrat is true, otherwise skip is the only
    /// answer.
    /// </summary>
    public static CopyMoveIssue DokumentJeVetsiNezLimit(SrcInfo src, string tgtFullPath, int limitMB, bool muzePrestoNahrat)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "Chyba uložení - překročení velikosti souboru", string.Format("Dokument \"{0}\" je větší než nastavená maximální velikost dokumentu {1} MB.", tgtFullPath, limitMB));
      ret.SrcZdroje = src;
      ret.Druh = Druhy.DokumentJeVetsiNezLimit;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit dokument");
      if (muzePrestoNahrat)
        ret.AddMoznost(MOZNOST_PREPSAT, "Přesto nahrát");
      return ret;
    }

    /// <summary>
    /// Concerns the whole selection rather than one document, so SrcZdroje is null. strVolnoBytu is
    /// inserted as ready-made text after a line break, and the skip code is labelled Ok here.
    /// </summary>
    public static CopyMoveIssue DokumentJeVetsiNezLimitKlienta(int limitMB, string strVolnoBytu, bool muzePrestoNahrat)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "Chyba uložení - překročení velikosti složky", string.Format("Vybrané dokumenty pro uložení překračují nastavenou maximální velikost složky klienta {0} MB.{1}Zbývající místo ve složce je {2}.", limitMB, Environment.NewLine, strVolnoBytu));
      ret.SrcZdroje = null;
      ret.Druh = Druhy.DokumentJeVetsiNezLimitKlienta;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Ok");
      if (muzePrestoNahrat)
        ret.AddMoznost(MOZNOST_PREPSAT, "Přesto nahrát");
      return ret;
    }


    /// <summary>
    /// msg is passed through unchanged as the body. Here the skip code is labelled as an abort, and
    /// upload anyway is always offered, unlike in the two size-limit factories.
    /// </summary>
    public static CopyMoveIssue PrekracujeDelkuWebDavCesty(string msg)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "Chyba uložení - překročení délky cesty", msg);
      ret.SrcZdroje = null;
      ret.Druh = Druhy.PrekracujeDelkuWebDavCesty;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přerušit");
      ret.AddMoznost(MOZNOST_PREPSAT, "Přesto nahrát");
      return ret;
    }


    /// <summary>
    /// Like JizExistuje, but the existing document is hidden from the user, so only skip is
    /// offered.
    /// </summary>
    public static CopyMoveIssue NemaPravaVidetCilovyDokument(SrcInfo src, string tgtFullPath)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "V cílovém umístění již existuje dokument" + Environment.NewLine + tgtFullPath + "." + Environment.NewLine + "Nemáte oprávnění dokument vidět.");
      ret.SrcZdroje = src;
      ret.Druh = Druhy.NemaPravaVidetCilovyDokument;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit dokument");
      return ret;
    }

    /// <summary>
    /// The existing target document may not be changed by the user, so skip is the only answer.
    /// </summary>
    public static CopyMoveIssue NemaPravaPrepsatCilovyDokument(SrcInfo src, string tgtFullPath)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "V cílovém umístění již existuje dokument" + Environment.NewLine + tgtFullPath + "." + Environment.NewLine + "Nemáte oprávnění dokument měnit.");
      ret.SrcZdroje = src;
      ret.Druh = Druhy.NemaPravaPrepsatCilovyDokument;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit dokument");
      return ret;
    }

    /// <summary>
    /// uziv is named as the user holding the target open; the answers are skip or overwrite.
    /// </summary>
    public static CopyMoveIssue CilovyDokumentJeOtevreny(SrcInfo src, string tgtFullPath, string uziv)
    {
      CopyMoveIssue ret = new CopyMoveIssue(Stavy.Dotaz, "Cílový dokument " + tgtFullPath + Environment.NewLine + "má otevřený uživatel " + uziv + ".");
      ret.SrcZdroje = src;
      ret.Druh = Druhy.CilovyDokumentJeOtevreny;
      ret.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit dokument");
      ret.AddMoznost(MOZNOST_PREPSAT, "Přepsat dokument");
      return ret;
    }

  }
}
