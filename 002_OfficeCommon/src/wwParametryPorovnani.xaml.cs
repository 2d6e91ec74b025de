/*
 * Dialog that lets the user pick two DOCX documents, an original and a revised one, either from
 * the server through wsc and the wwVybDokNeboFldr picker or from the local file system, and then
 * exposes them and a set of option checkboxes through public properties once closed with OK. Each
 * side keeps its own most-recent-first history list bound to a combo box, and choosing an old
 * entry re-checks that the document still exists. On first render the histories are loaded from an
 * XML file under local application data, and on every close they are written back, at most 20
 * entries per side. The author text boxes are filled from the documents' LastModifiedBy package
 * property, the original one only in Typy.Slouceni mode. OK stays disabled until both sides have a
 * selection.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Win32;
using ServiceStack.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using XmlSerializer = System.Xml.Serialization.XmlSerializer;

namespace OfficeCommon
{
    /// <summary>
    /// Interaction logic for wwParametryPorovnani.xaml
    /// </summary>
    public partial class wwParametryPorovnani : Window
    {
        /// <summary>
        /// Chosen by the caller and fixed for the window's life: Porovnani disables the
        /// original-author box and makes RefreshOriginalniAuthor do nothing, while Slouceni enables
        /// the box and fills it.
        /// </summary>
        public enum Typy { Porovnani, Slouceni }

        private const int HEIGHT_FULL = 502;
        private const int HEIGHT_MIN = 182;

        /// <summary>
        /// Both history lists serve directly as the ItemsSource of their combo boxes, and new picks
        /// are inserted at index 0.
        /// </summary>
        private List<VybDokument> historieOrig;
        private List<VybDokument> historieRevid;
        private Typy typ;
        private WebSpisClient wsc;
        private decimal pomer;
        private bool _shown;
        private bool heightFull = false;
        /// <summary>
        /// Raised while selections are changed from code, so the SelectionChanged handlers skip the
        /// existence check and leave VybOriginal and VybRevidovany alone.
        /// </summary>
        private bool skipHistorySelectedIndexChanged = false;

        public wwParametryPorovnani(Typy typ, WebSpisClient wsc)
        {
            this.typ = typ;
            this.wsc = wsc;
            historieOrig = new List<VybDokument>();
            historieRevid = new List<VybDokument>();

            InitializeComponent();

            rectHead.PreviewMouseLeftButtonDown += (s, e) => DragMove();

            if (typ == Typy.Porovnani)
            {
                tbOriginalniZmeny.IsEnabled = false;
                lblNadpis.Content = "Porovnat WebSpis";
                Title = "Porovnat WebSpis";
            }
            else
            {
                tbOriginalniZmeny.IsEnabled = true;
                lblNadpis.Content = "Sloučit WebSpis";
                Title = "Sloučit WebSpis";
            }

            pomer = (decimal)Height / HEIGHT_MIN;
        }

        /// <summary>
        /// The _shown guard makes this one-time setup, because ContentRendered can fire again.
        /// LoadSettings must run before the history refreshes so the combos are bound to the loaded
        /// entries. Passing null leaves nothing preselected, so RefreshOK disables OK.
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            if (_shown)
                return;
            _shown = true;

            RefreshHeight();
            LoadSettings();
            RefreshHistorieOrig(null);
            RefreshHistorieRevid(null);
            RefreshOK();
        }

        /// <summary>
        /// Each option property maps onto one checkbox. Reading it uses IsChecked.Value, which
        /// throws InvalidOperationException if the checkbox is in the indeterminate (null) state.
        /// </summary>
        public bool VlozenyAOdstraneny
        {
            get { return chbVlozenyAOdstraneny.IsChecked.Value; }
            set { chbVlozenyAOdstraneny.IsChecked = value; }
        }
        public bool PresunutePolozky
        {
            get { return chbPresunutePolozky.IsChecked.Value; }
            set { chbPresunutePolozky.IsChecked = value; }
        }
        public bool Komentare
        {
            get { return chbKomentare.IsChecked.Value; }
            set { chbKomentare.IsChecked = value; }
        }
        public bool Formatovani
        {
            get { return chbFormatovani.IsChecked.Value; }
            set { chbFormatovani.IsChecked = value; }
        }
        public bool ZmenyVelikostiPismen
        {
            get { return chbZmenyVelikostiPismen.IsChecked.Value; }
            set { chbZmenyVelikostiPismen.IsChecked = value; }
        }
        public bool PrazdneZnaky
        {
            get { return chbPrazdneZnaky.IsChecked.Value; }
            set { chbPrazdneZnaky.IsChecked = value; }
        }
        public bool Tabulky
        {
            get { return chbTabulky.IsChecked.Value; }
            set { chbTabulky.IsChecked = value; }
        }
        public bool ZahlaviAZapati
        {
            get { return chbZahlaviAZapati.IsChecked.Value; }
            set { chbZahlaviAZapati.IsChecked = value; }
        }
        public bool PoznPodCarou
        {
            get { return chbPoznPodCarou.IsChecked.Value; }
            set { chbPoznPodCarou.IsChecked = value; }
        }
        public bool TextovaPole
        {
            get { return chbTextovaPole.IsChecked.Value; }
            set { chbTextovaPole.IsChecked = value; }
        }
        public bool Pole
        {
            get { return chbPole.IsChecked.Value; }
            set { chbPole.IsChecked = value; }
        }

        /// <summary>
        /// These read-only values mirror radio buttons and the two author text boxes at the moment
        /// they are read. The text boxes hold the LastModifiedBy value written by the
        /// Refresh*Author methods unless the user has changed it.
        /// </summary>
        public bool UrovenZnaku { get { return rbUrovenZnaku.IsChecked.Value; } }

        public bool Originalni { get { return rbOriginalni.IsChecked.Value; } }
        public bool Revidovany { get { return rbRevidovany.IsChecked.Value; } }
        public string OriginalniZmeny { get { return tbOriginalniZmeny.Text; } }
        public string RevidovanyZmeny { get { return tbRevidovanyZmeny.Text; } }

        /// <summary>
        /// The selection is cleared before the list is rebound and vyb is selected, all under the
        /// skip flag. As a result, selecting a document the user has just picked does not trigger
        /// TestExistenceDok and a server download. With vyb null, nothing is selected.
        /// </summary>
        private void RefreshHistorieOrig(VybDokument vyb)
        {
            skipHistorySelectedIndexChanged = true;
            cbOriginalni.SelectedItem = null;
            cbOriginalni.ItemsSource = historieOrig;
            cbOriginalni.SelectedItem = vyb;
            skipHistorySelectedIndexChanged = false;
        }

        private void RefreshHistorieRevid(VybDokument vyb)
        {
            skipHistorySelectedIndexChanged = true;
            cbRevidovany.SelectedItem = null;
            cbRevidovany.ItemsSource = historieRevid;
            cbRevidovany.SelectedItem = vyb;
            skipHistorySelectedIndexChanged = false;
        }

        /// <summary>
        /// A non-null VybOriginal and VybRevidovany are what enable OK. The WSPath values are set
        /// only by the server pickers. LastWSPath is shared by both sides as the start location of
        /// the next server picker.
        /// </summary>
        public VybDokument VybOriginal { get; set; }
        public string VybOriginalWSPath { get; set; }
        public VybDokument VybRevidovany { get; set; }
        public string VybRevidovanyWSPath { get; set; }
        public string LastWSPath { get; set; }

        private void btVice_Click(object sender, RoutedEventArgs e)
        {
            heightFull = !heightFull;
            RefreshHeight();
        }

        /// <summary>
        /// The previous VybOriginal is removed from the history before the new one goes to index 0,
        /// so the old choice is replaced, not kept. For example, with history [A, B] and A
        /// selected, picking C gives [C, B]. Only the first returned item is used, and VybDokumenty
        /// takes precedence over VybVerze.
        /// </summary>
        private void btOriginalniWS_Click(object sender, RoutedEventArgs e)
        {
            var f = new wwVybDokNeboFldr(wwVybDokNeboFldr.TypyVyberu.VyberJednohoDokumentu, wsc, LastWSPath);
            if (f.ShowDialog() == true)
            {
                if (VybOriginal != null)
                    historieOrig.Remove(VybOriginal);

                if (f.VybDokumenty != null)
                {
                    var d = f.VybDokumenty.First();
                    // Path stays null and IdVer is set. The author and existence code treat IdVer
                    // > 0 as a server version and anything else as a local Path.
                    VybOriginal = new VybDokument() { IdVer = d.IdVer, Nazev = d.NazevPrip };
                }
                else if (f.VybVerze != null)
                {
                    var v = f.VybVerze.First();
                    VybOriginal = new VybDokument() { IdVer = v.IdVer, Nazev = v.NazevPrip };
                }
                else
                    VybOriginal = null;

                if (VybOriginal != null)
                {
                    historieOrig.Insert(0, VybOriginal);
                    RefreshHistorieOrig(VybOriginal);
                }

                // The picker's path is stored even when neither collection was returned and
                // VybOriginal became null.
                VybOriginalWSPath = f.VybPath;
                LastWSPath = f.VybPath;
            }

            // This runs even when the dialog was cancelled, so the author box and OK state are
            // recomputed from the unchanged selection.
            RefreshOriginalniAuthor();
            RefreshOK();
        }

        /// <summary>
        /// Local files get IdVer 0, so later code opens them by Path. The old selection is swapped
        /// out of the history the same way as in the server branch.
        /// </summary>
        private void btOriginalniFS_Click(object sender, RoutedEventArgs e)
        {
            var f = new OpenFileDialog() { Filter = "Dokumenty DOCX (*.docx)|*.docx" };
            if (f.ShowDialog() == true)
            {
                if (VybOriginal != null)
                    historieOrig.Remove(VybOriginal);

                var p = f.FileName;
                VybOriginal = new VybDokument() { Path = p, Nazev = Path.GetFileName(p) };
                historieOrig.Insert(0, VybOriginal);
                RefreshHistorieOrig(VybOriginal);
            }

            RefreshOriginalniAuthor();
            RefreshOK();
        }

        /// <summary>
        /// A history pick is re-validated first. If it is gone, a message is shown and both the
        /// combo and VybOriginal are cleared. The null assignment re-enters this handler, but the
        /// null SelectedItem is then ignored. Clearing the combo any other way leaves VybOriginal
        /// unchanged.
        /// </summary>
        private void cbOriginalni_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (skipHistorySelectedIndexChanged)
                return;

            var vyb = cbOriginalni.SelectedItem as VybDokument;
            if (vyb != null)
            {
                var existuje = TestExistenceDok(vyb);
                if (!existuje)
                {
                    wwMsg.Show(this, "Dokument z historie již není dostupný.", "WebSpis");
                    cbOriginalni.SelectedItem = null;
                    VybOriginal = null;
                }
                else
                    VybOriginal = vyb;

                RefreshOriginalniAuthor();
                RefreshOK();
            }
        }

        /// <summary>
        /// This mirrors btOriginalniWS_Click for the revised side and writes to the same shared
        /// LastWSPath.
        /// </summary>
        private void btRevidovanyWS_Click(object sender, RoutedEventArgs e)
        {
            var f = new wwVybDokNeboFldr(wwVybDokNeboFldr.TypyVyberu.VyberJednohoDokumentu, wsc, LastWSPath);
            if (f.ShowDialog() == true)
            {
                if (VybRevidovany != null)
                    historieRevid.Remove(VybRevidovany);

                if (f.VybDokumenty != null)
                {
                    var d = f.VybDokumenty.First();
                    VybRevidovany = new VybDokument() { IdVer = d.IdVer, Nazev = d.NazevPrip };
                }
                else if (f.VybVerze != null)
                {
                    var v = f.VybVerze.First();
                    VybRevidovany = new VybDokument() { IdVer = v.IdVer, Nazev = v.NazevPrip };
                }
                else
                    VybRevidovany = null;

                if (VybRevidovany != null)
                {
                    historieRevid.Insert(0, VybRevidovany);
                    RefreshHistorieRevid(VybRevidovany);
                }

                VybRevidovanyWSPath = f.VybPath;
                LastWSPath = f.VybPath;
            }

            RefreshRevidovanyAuthor();
            RefreshOK();
        }

        /// <summary>
        /// This mirrors btOriginalniFS_Click for the revised side.
        /// </summary>
        private void btRevidovanyFS_Click(object sender, RoutedEventArgs e)
        {
            var f = new OpenFileDialog() { Filter = "Dokumenty DOCX (*.docx)|*.docx" };
            if (f.ShowDialog() == true)
            {
                if (VybRevidovany != null)
                    historieRevid.Remove(VybRevidovany);

                var p = f.FileName;
                VybRevidovany = new VybDokument() { Path = p, Nazev = Path.GetFileName(p) };
                historieRevid.Insert(0, VybRevidovany);
                RefreshHistorieRevid(VybRevidovany);
            }

            RefreshRevidovanyAuthor();
            RefreshOK();
        }

        /// <summary>
        /// This mirrors cbOriginalni_SelectionChanged for the revised side, including the clearing
        /// on a missing document.
        /// </summary>
        private void cbRevidovany_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (skipHistorySelectedIndexChanged)
                return;

            var vyb = cbRevidovany.SelectedItem as VybDokument;
            if (vyb != null)
            {
                var existuje = TestExistenceDok(vyb);
                if (!existuje)
                {
                    wwMsg.Show(this, "Dokument z historie již není dostupný.", "WebSpis");
                    cbRevidovany.SelectedItem = null;
                    VybRevidovany = null;
                }
                else
                    VybRevidovany = vyb;

                RefreshRevidovanyAuthor();
                RefreshOK();
            }
        }

        /// <summary>
        /// The selections and server paths are exchanged. Each swapped document is appended to the
        /// end of the other history if it is not already there, and it also stays in its old list.
        /// Contains uses reference equality because VybDokument does not override Equals. For
        /// example, original A with history [A] and revised B with history [B] become original B
        /// with [A, B] and revised A with [B, A].
        /// </summary>
        private void btSwap_Click(object sender, RoutedEventArgs e)
        {
            var tmpVyb = VybOriginal;
            VybOriginal = VybRevidovany;
            VybRevidovany = tmpVyb;

            var tmpPath = VybOriginalWSPath;
            VybOriginalWSPath = VybRevidovanyWSPath;
            VybRevidovanyWSPath = tmpPath;

            if (VybOriginal != null && !historieOrig.Contains(VybOriginal))
                historieOrig.Add(VybOriginal);

            if (VybRevidovany != null && !historieRevid.Contains(VybRevidovany))
                historieRevid.Add(VybRevidovany);

            RefreshHistorieOrig(VybOriginal);
            RefreshHistorieRevid(VybRevidovany);
            RefreshOriginalniAuthor();
            RefreshRevidovanyAuthor();
            RefreshOK();
        }

        /// <summary>
        /// Callers read the public properties after ShowDialog returns true.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btStorno_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Settings are saved on every close, including Storno, so the histories persist whatever
        /// the outcome.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Both states set the window, canvas and grid to the same height and move rectBottom to
        /// just below rectMiddle. Option controls are set to Hidden rather than Collapsed, so they
        /// keep their layout space and are simply not drawn in the short window.
        /// </summary>
        private void RefreshHeight()
        {
            if (heightFull)
            {
                Height = 570;
                canvasMain.Height = 570;
                gridMain.Height = 570;

                rectMiddle.Height = 484;
                Canvas.SetTop(rectBottom, 508);

                RefreshHeight_Visible(Visibility.Visible);

                btVice.Content = "< < Méně";
            }
            else
            {
                Height = 280;
                canvasMain.Height = 280;
                gridMain.Height = 280;

                rectMiddle.Height = 198;
                Canvas.SetTop(rectBottom, 218);

                RefreshHeight_Visible(Visibility.Hidden);

                btVice.Content = "Více > >";
            }
        }
        private void RefreshHeight_Visible(Visibility v)
        {
            lblNastaveniPorovnani.Visibility = v;

            rectNastaveniPorovnani.Visibility = v;
            chbVlozenyAOdstraneny.Visibility = v;
            chbPresunutePolozky.Visibility = v;
            chbKomentare.Visibility = v;
            chbFormatovani.Visibility = v;
            chbZmenyVelikostiPismen.Visibility = v;
            chbPrazdneZnaky.Visibility = v;
            chbTabulky.Visibility = v;
            chbZahlaviAZapati.Visibility = v;
            chbPoznPodCarou.Visibility = v;
            chbTextovaPole.Visibility = v;
            chbPole.Visibility = v;

            lblZobrazeniZmen.Visibility = v;

            rectZobrazeniZmen.Visibility = v;
            gbZmenyNa.Visibility = v;

            gbZmenyV.Visibility = v;
        }

        /// <summary>
        /// OK needs both sides chosen. It does not check that the two are different documents.
        /// </summary>
        private void RefreshOK()
        {
            btOk.IsEnabled = VybOriginal != null && VybRevidovany != null;
        }

        /// <summary>
        /// Server versions are fetched with GetVerzeBin, and their SObsah is JSON-deserialized into
        /// a byte array that is opened read-only from memory. Local files are opened read-only by
        /// path. The box gets an empty string when nothing is selected or the server returns null.
        /// Errors from opening the package are not caught here and reach the calling handler.
        /// </summary>
        private void RefreshOriginalniAuthor()
        {
            if (typ == Typy.Porovnani)
                return;

            var lastModifiedBy = "";
            if (VybOriginal != null)
            {
                if (VybOriginal.IdVer > 0)
                {
                    var vb = wsc.GetVerzeBin(VybOriginal.IdVer);
                    if (vb != null)
                    {
                        var bin = JsonSerializer.DeserializeFromString<byte[]>(vb.SObsah);
                        using (var ms = new MemoryStream(bin))
                        {
                            using (var doc = WordprocessingDocument.Open(ms, false))
                            {
                                var props = doc.PackageProperties;
                                lastModifiedBy = props.LastModifiedBy;
                            }
                        }
                    }
                }
                else
                {
                    using (var doc = WordprocessingDocument.Open(VybOriginal.Path, false))
                    {
                        var props = doc.PackageProperties;
                        lastModifiedBy = props.LastModifiedBy;
                    }
                }
            }
            tbOriginalniZmeny.Text = lastModifiedBy;
        }

        /// <summary>
        /// This works like RefreshOriginalniAuthor but has no mode check, so the revised author box
        /// is filled in both Porovnani and Slouceni.
        /// </summary>
        private void RefreshRevidovanyAuthor()
        {
            var lastModifiedBy = "";
            if (VybRevidovany != null)
            {
                if (VybRevidovany.IdVer > 0)
                {
                    var vb = wsc.GetVerzeBin(VybRevidovany.IdVer);
                    if (vb != null)
                    {
                        var bin = JsonSerializer.DeserializeFromString<byte[]>(vb.SObsah);
                        using (var ms = new MemoryStream(bin))
                        {
                            using (var doc = WordprocessingDocument.Open(ms, false))
                            {
                                var props = doc.PackageProperties;
                                lastModifiedBy = props.LastModifiedBy;
                            }
                        }
                    }
                }
                else
                {
                    using (var doc = WordprocessingDocument.Open(VybRevidovany.Path, false))
                    {
                        var props = doc.PackageProperties;
                        lastModifiedBy = props.LastModifiedBy;
                    }
                }
            }
            tbRevidovanyZmeny.Text = lastModifiedBy;
        }

        /// <summary>
        /// A server entry counts as present only if GetVerzeBin returns an object with non-empty
        /// SObsah, which downloads the whole content just to check. A local entry with a null Path
        /// makes File.Exists return false, so it is reported missing.
        /// </summary>
        private bool TestExistenceDok(VybDokument vd)
        {
            if (vd.IdVer > 0)
            {
                var vb = wsc.GetVerzeBin(vd.IdVer);
                if (vb == null || String.IsNullOrEmpty(vb.SObsah))
                    return false;
            }
            else
            {
                if (!File.Exists(vd.Path))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Each construction takes the next value of a process-wide static counter, so the first
        /// instance gets 1. XmlSerializer also calls this constructor, and then overwrites
        /// FiktivniId with the stored value if the XML contains one.
        /// </summary>
        public class VybDokument
        {
            static int fiktivniId = 0;
            public int FiktivniId { get; set; }
            public int IdVer { get; set; }
            public string Path { get; set; }
            public string Nazev { get; set; }
            public VybDokument()
            {
                FiktivniId = ++fiktivniId;
            }
        }

        /// <summary>
        /// This is the XML root for the history file. The constructor creates empty lists so a
        /// document without entries still gives non-null collections.
        /// </summary>
        public class Settings
        {
            public List<VybDokument> OrigHist { get; set; }
            public List<VybDokument> RevidHist { get; set; }
            public Settings()
            {
                OrigHist = new List<VybDokument>();
                RevidHist = new List<VybDokument>();
            }
        }

        /// <summary>
        /// The history file lives in a per-user folder under LocalApplicationData and is created on
        /// demand by both save and load.
        /// </summary>
        private static readonly string DATA_DIR = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WebSpis", "Office");
        private static readonly string DATA_FILENAME = "ParametryPorovnani.xml";

        /// <summary>
        /// Only the first 20 entries of each history are written, which are the most recent picks
        /// because new picks go to index 0. Entries appended by swap sit at the tail and are
        /// dropped first. For example, a list of 25 loses its last 5. File.Create overwrites any
        /// earlier file.
        /// </summary>
        private void SaveSettings()
        {
            if (!System.IO.Directory.Exists(DATA_DIR))
                System.IO.Directory.CreateDirectory(DATA_DIR);
            var f = System.IO.Path.Combine(DATA_DIR, DATA_FILENAME);

            var sn = new Settings();
            foreach (var h in historieOrig.Take(20))
                sn.OrigHist.Add(h);
            foreach (var h in historieRevid.Take(20))
                sn.RevidHist.Add(h);

            var ser = new XmlSerializer(typeof(Settings));
            using (var fs = System.IO.File.Create(f))
            {
                ser.Serialize(fs, sn);
            }
        }

        /// <summary>
        /// Stored entries are appended to the current lists, which are empty when this runs from
        /// OnContentRendered. A missing file leaves the histories empty. Loaded entries are new
        /// objects, distinct from any current selection.
        /// </summary>
        public void LoadSettings()
        {
            if (!System.IO.Directory.Exists(DATA_DIR))
                System.IO.Directory.CreateDirectory(DATA_DIR);
            var f = System.IO.Path.Combine(DATA_DIR, DATA_FILENAME);

            if (!System.IO.File.Exists(f))
                return;

            var de = new XmlSerializer(typeof(Settings));
            using (var fs = System.IO.File.OpenRead(f))
            {
                var so = de.Deserialize(fs) as Settings;
                foreach (var r in so.OrigHist)
                    historieOrig.Add(r);
                foreach (var r in so.RevidHist)
                    historieRevid.Add(r);
            }
        }
    }
}
