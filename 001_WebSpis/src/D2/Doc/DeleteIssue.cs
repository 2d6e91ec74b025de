/*
 * Builds the issues that a delete operation reports for a folder, a document or the whole
 * selection. Each static factory sets the state, the Czech message, the Druh, the source (a folder
 * in FldrZdroje or a document in Src) and the numbered choices, using the MOZNOST_ constants as
 * choice ids. A new issue's inherited VybranaMoznost is 0, which equals MOZNOST_NEVYBRAL, until a
 * choice is stored. EqFldrZdrojeADruh and EqSrcZdroje match an existing issue against a folder or
 * document and a kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WebSpis.D2.Doc
{
    [Serializable]
    public class DeleteIssue : BLIssue
    {
        /// <summary>
        /// druh problému co BL naházela v GUI, konkrétní oblasti v BL a konkrétní pozouzení textu, musí se spolupodílet GUI a BL
        /// </summary>
        public enum Druhy
        {
            DotazSmazat,
            SlozkuKlientaNeboSpisuNelze,
            ObsahujeDokumentyKtereNevidi,
            NemuzeMenitDokumenty,
            DokumentNemaPrava,
            DokumentOtevren
        }


        /// <summary>
        /// Choice ids shared by all factories; the same id means the same action in every issue
        /// kind, so the answer is read from VybranaMoznost regardless of Druh.
        /// </summary>
        public static readonly Int32 MOZNOST_NEVYBRAL = 0;
        public static readonly Int32 MOZNOST_PRESTO_SMAZAT = 1;
        public static readonly Int32 MOZNOST_PRESKOCIT = 2;
        public static readonly Int32 MOZNOST_SMAZAT_OBSAH_SLOZKU_PONECHAT = 3;


        /// <summary>
        /// Chains to the base(bool) constructor, giving an empty Moznosti list and a fresh Guid
        /// Key; Stav stays Nelze and Druh stays DotazSmazat, the first members of their enums.
        /// </summary>
        [Obsolete("Jen pro deserializaci!")]
        public DeleteIssue() : base(true) { }
        /// <summary>
        /// Private, so outside code can only create issues through the static factories; the
        /// BLIssue chain sets Nadpis to "Problém".
        /// </summary>
        private DeleteIssue(Stavy stav, String msg) : base(stav, msg) { }

        public Druhy Druh { get; set; }
        public SrcInfo Src { get; set; }
        public FldrInfo FldrZdroje { get; set; }
        /// <summary>
        /// jedna pro logiku aby se neopakovalo pro srcFldr
        /// </summary>
        public bool EqFldrZdrojeADruh(FldrInfo fi, DeleteIssue.Druhy druh) {
            // False when FldrZdroje is null, so issues for documents or the general question never
            // match; fi must be non-null. Typ and Id are compared by value, not by reference, so a
            // FldrInfo with Typ and Id equal to the stored one matches even if it is a different
            // object.
            return this.FldrZdroje != null && this.FldrZdroje.Typ == fi.Typ && this.FldrZdroje.Id == fi.Id && this.Druh == druh;
        }
        /// <summary>
        /// jedna pro logiku aby se neopakovalo pro src
        /// </summary>
        public bool EqSrcZdroje(SrcInfo si, DeleteIssue.Druhy druh) {
            // Same rule as the folder variant, applied to Src; a null fi throws when its Typ is
            // read.
            return this.Src != null && this.Src.Typ == si.Typ && this.Src.Id == si.Id && this.Druh == druh;
        }
        /// <summary>
        /// pouze pro zdroje, zda má BL předskočit/aborn/vrátit zpět, až se vyžádají všechny, protože tam už je BegTran
        /// </summary>
        public static DeleteIssue DotazSmazat() {
            // Sets neither Src nor FldrZdroje, so both Eq methods return false for this issue.
            DeleteIssue di = new DeleteIssue(Stavy.Dotaz, "Opravdu chcete smazat vybrané dokumenty a složky?");
            di.Druh = Druhy.DotazSmazat;
            di.AddMoznost(MOZNOST_PRESTO_SMAZAT, "Ano");
            di.AddMoznost(MOZNOST_PRESKOCIT, "Ne");
            return di;
        }

        /// <summary>
        /// Offers skipping the folder, or deleting its contents while keeping the folder itself.
        /// </summary>
        public static DeleteIssue SlozkuKlientaNeboSpisuNelze(FldrInfo src, String srcNazev) {
            DeleteIssue di = new DeleteIssue(Stavy.Nelze, "Složka " + srcNazev + " je složkou klienta nebo spisu, nelze ji smazat.");
            di.FldrZdroje = src;
            di.Druh = Druhy.SlozkuKlientaNeboSpisuNelze;
            di.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit složku");
            di.AddMoznost(MOZNOST_SMAZAT_OBSAH_SLOZKU_PONECHAT, "Smazat obsah, složku ponechat");
            return di;
        }
        
        public static DeleteIssue ObsahujeDokumentyKtereNevidi(FldrInfo src, String srcNazev, Int32 pocet) {
            // pocet is used only in the message text.
            DeleteIssue di = new DeleteIssue(Stavy.Dotaz, String.Format("Složka \"{0}\" obsahuje {1} dokumentů, ke kterým nemáte přístup.", srcNazev, pocet));
            di.FldrZdroje = src;
            di.Druh = Druhy.ObsahujeDokumentyKtereNevidi;
            di.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit složku");
            di.AddMoznost(MOZNOST_SMAZAT_OBSAH_SLOZKU_PONECHAT, "Tyto přeskočit, ostatní smazat");
            return di;
        }
        public static DeleteIssue NemuzeMenitDokumenty(FldrInfo src, String srcNazev, IEnumerable<String> nazvy) {
            // An empty nazvy yields an empty list after the colon; a null nazvy makes String.Join
            // throw ArgumentNullException.
            String nz = String.Join(Environment.NewLine, nazvy);
            DeleteIssue di = new DeleteIssue(Stavy.Dotaz, "Ve složce \"" + srcNazev + "\" jsou dokumenty, které nemáte oprávnění smazat:" + Environment.NewLine + nz);
            di.FldrZdroje = src;
            di.Druh = Druhy.NemuzeMenitDokumenty;
            di.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit složku");
            di.AddMoznost(MOZNOST_SMAZAT_OBSAH_SLOZKU_PONECHAT, "Tyto přeskočit, ostatní smazat");
            return di;
        }
        public static DeleteIssue DokumentNemaPrava(SrcInfo srcDoc, String srcNazev) {
            DeleteIssue di = new DeleteIssue(Stavy.Nelze, "Nemáte oprávnění smazat dokument " + srcNazev + ".");
            di.Src = srcDoc;
            di.Druh = Druhy.DokumentNemaPrava;
            di.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit dokument");
            return di;
        }
        public static DeleteIssue DokumentOtevren(SrcInfo srcDoc, String srcNazev, String uzivOtevren) {
            // State Nelze, yet the options include MOZNOST_PRESTO_SMAZAT alongside skipping.
            DeleteIssue di = new DeleteIssue(Stavy.Nelze, "Dokument " + srcNazev + " je otevřen uživatelem " + uzivOtevren + ".");
            di.Src = srcDoc;
            di.Druh = Druhy.DokumentOtevren;
            di.AddMoznost(MOZNOST_PRESKOCIT, "Přeskočit dokument");
            di.AddMoznost(MOZNOST_PRESTO_SMAZAT, "Přesto dokument smazat");
            return di;
        }
    }
}
