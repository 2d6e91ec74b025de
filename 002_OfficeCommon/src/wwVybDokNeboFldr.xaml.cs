/*
 * A dialog for picking one folder, one document or version, several documents and versions, or a
 * folder to save a named document into, from folders and documents served by WebSpisClient. On
 * first render it captures the UI SynchronizationContext, loads the root folders synchronously and
 * walks an optional backslash-separated preset path. After that, expanding a folder or document,
 * or selecting a folder, fetches data on a thread-pool task and posts the rebuild back through
 * that context. OK copies the selection into the Vyb* properties, asks the optional BeforeOK
 * callback, and closes with DialogResult true only if the callback agrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Collections.ObjectModel;
using WebSpis.Api;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace OfficeCommon
{
    /// <summary>
    /// Return false to keep the dialog open after OK; the result properties are already filled when
    /// it is called.
    /// </summary>
    public delegate bool BeforeOK();

    public partial class wwVybDokNeboFldr : 
        Window
    {
        private static ILog _log = Logging.GetLogger(typeof(wwVybDokNeboFldr));
        /// <summary>
        /// This is set only in OnContentRendered, and every Post in this class, including
        /// RefreshOKbutton, depends on it being set first.
        /// </summary>
        private SynchronizationContext _synchronizationContext;
        /// <summary>
        /// Each document load takes the next number, and only the load whose number still matches
        /// may fill the document tree.
        /// </summary>
        private int posledniNacteniDokumentu;
        private TypyVyberu typVyberu;
        private WebSpisClient wsc;
        private string prednastPath;
        /// <summary>
        /// This makes the setup in OnContentRendered run only once.
        /// </summary>
        private bool _shown;
        /// <summary>
        /// While this is true, Slozky_Expanded ignores expansions, so the synchronous preset walk
        /// is not raced by background reloads.
        /// </summary>
        private bool _rozbalujePrednast;
        public BeforeOK BeforeOK;
        /// <summary>
        /// These are the top-level document nodes of the current folder, and the field stays null
        /// until the first document load has been posted.
        /// </summary>
        private List<DokumentNeboVerzeNode> lstDokumenty;

        /// <summary>
        /// The mode chosen in the constructor sets the title, whether the name box shows, which
        /// tree's selection enables OK, and which result properties OK fills.
        /// </summary>
        public enum TypyVyberu
        {
            VyberJedneSlozky,
            VyberJednohoDokumentu,
            VyberVicDokumentu,
            VyberProUlozeniDokumentu,
        }

        #region Pomocné třídy

        /// <summary>
        /// A node holds a document when DocRow is set or a version when VerzeRow is set; a node
        /// with neither serves only as a placeholder child.
        /// </summary>
        public class DokumentNeboVerzeNode : INotifyPropertyChanged
        {
            public DokumentNeboVerzeNode()
            {
                this.ZobrazitCheck = System.Windows.Visibility.Collapsed;
            }
            public string Popis { get; set; }
            public ObservableCollection<DokumentNeboVerzeNode> Children { get; } = new ObservableCollection<DokumentNeboVerzeNode>();
            private bool _isChecked;
            /// <summary>
            /// Raising PropertyChanged lets bindings follow toggles made in code by
            /// tvDokumenty_SelectedItemChanged.
            /// </summary>
            public bool IsChecked { get { return _isChecked; } set { _isChecked = value; OnPropertyChanged(); } }
            public System.Windows.Visibility ZobrazitCheck { get; set; }
            public DocRow DocRow { get; set; }
            public VerzeRow VerzeRow { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Konstruktor 

        /// <summary>
        /// prednastPath is a folder path with backslash separators, which is opened and selected
        /// once the window first renders.
        /// </summary>
        public wwVybDokNeboFldr(TypyVyberu typVyberu, WebSpisClient wsc, string prednastPath = null)
        {
            this.typVyberu = typVyberu;
            this.wsc = wsc;
            this.prednastPath = prednastPath;

            InitializeComponent();
            rectHead.PreviewMouseLeftButtonDown += (s, e) => this.DragMove();

            // Only the save mode keeps the document name controls visible, and a value outside the
            // enum throws.
            switch (typVyberu)
            {
                case TypyVyberu.VyberJedneSlozky:
                    lblNadpis.Content = "Výběr složky";
                    lblNazevDokumentu.Visibility = System.Windows.Visibility.Collapsed;
                    tbNazevDokumentu.Visibility = System.Windows.Visibility.Collapsed;
                    rectNazevDokumentu.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case TypyVyberu.VyberJednohoDokumentu:
                    lblNadpis.Content = "Výběr dokumentu";
                    lblNazevDokumentu.Visibility = System.Windows.Visibility.Collapsed;
                    tbNazevDokumentu.Visibility = System.Windows.Visibility.Collapsed;
                    rectNazevDokumentu.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case TypyVyberu.VyberVicDokumentu:
                    lblNadpis.Content = "Výběr dokumentů";
                    lblNazevDokumentu.Visibility = System.Windows.Visibility.Collapsed;
                    tbNazevDokumentu.Visibility = System.Windows.Visibility.Collapsed;
                    rectNazevDokumentu.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case TypyVyberu.VyberProUlozeniDokumentu:
                    lblNadpis.Content = "Výběr složky pro uložení dokumentu";
                    break;
                default:
                    throw new ApplicationException(String.Format("Neznámý typ chování formuláře {0}.", typVyberu));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// This reads and writes the text box directly, so it is visible to the user only in
        /// VyberProUlozeniDokumentu mode.
        /// </summary>
        public string NazevDokumentu { get { return tbNazevDokumentu.Text; } set { tbNazevDokumentu.Text = value; } }

        #endregion

        #region Events

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            if (_shown)
                return;
            _shown = true;

            // The context is captured here on the UI thread, before RefreshOKbutton posts to it.
            _synchronizationContext = SynchronizationContext.Current;

            RefreshOKbutton();

            // Root folders are loaded with ids 0, 0, 0 and blocking, so the preset path can be
            // searched right away.
            LoadSlozky_sync(tvSlozky.Items, 0, 0, 0);

            if (!String.IsNullOrEmpty(prednastPath))
            {
                // For example, "A\B" splits into ["A", "B"], and FindAndExpand matches each
                // segment ignoring case.
                var arr = prednastPath.Split('\\');
                _rozbalujePrednast = true;
                var tvi = FindAndExpand(tvSlozky.Items, arr);
                _rozbalujePrednast = false;
                // If only a prefix of the path exists, the deepest matched folder is selected; if
                // the first segment is missing, nothing is selected. Selecting a folder here
                // starts its document load through tvSlozky_SelectedItemChanged.
                if (tvi != null)
                    tvi.IsSelected = true;
            }
        }

        /// <summary>
        /// This is filled on OK in every mode from the selected folder's headers, and is null when
        /// no folder is selected.
        /// </summary>
        public string VybPath { get; set; }

        public FldrRow VybSlozka { get; set; }

        /// <summary>
        /// This is filled only in the two document modes.
        /// </summary>
        public DocRow[] VybDokumenty { get; set; }

        public VerzeRow[] VybVerze { get; set; }

        #endregion

        #region Funkce

        /// <summary>
        /// The check is posted rather than run inline, so it reads selection and check state after
        /// the current event handler has finished. In multi mode, OK needs at least one checked
        /// document or loaded version.
        /// </summary>
        private void RefreshOKbutton()
        {
            _synchronizationContext.Post(o =>
            {
                switch (typVyberu)
                {
                    case TypyVyberu.VyberJedneSlozky:
                    case TypyVyberu.VyberProUlozeniDokumentu:
                        this.btOk.IsEnabled = tvSlozky.SelectedItem != null;
                        break;
                    case TypyVyberu.VyberJednohoDokumentu:
                        this.btOk.IsEnabled = tvDokumenty.SelectedItem != null;
                        break;
                    case TypyVyberu.VyberVicDokumentu:
                        var cnt = 0;
                        if (this.lstDokumenty != null)
                        {
                            var lstVybrane = VratVybraneUzlyDokumentu(this.lstDokumenty);
                            cnt = lstVybrane.Count();
                        }
                        this.btOk.IsEnabled = cnt > 0;
                        break;
                    default:
                        throw new ApplicationException(String.Format("Neznámý typ chování formuláře {0}.", typVyberu));
                }
            }, null);
        }

        /// <summary>
        /// The walk is depth-first, with a parent before its children. Placeholder children are
        /// never checked, so they never appear. For example, document A checked with its versions 1
        /// and 3 checked gives [A, v1, v3].
        /// </summary>
        private IEnumerable<DokumentNeboVerzeNode> VratVybraneUzlyDokumentu(IEnumerable<DokumentNeboVerzeNode> coll)
        {
            var lst = new List<DokumentNeboVerzeNode>();
            foreach (var itm in coll)
            {
                if (itm.IsChecked)
                    lst.Add(itm);
                if (itm.Children.Count > 0)
                    lst.AddRange(VratVybraneUzlyDokumentu(itm.Children));
            }
            return lst;
        }

        /// <summary>
        /// This blocking load is used on first render. Each folder gets a string placeholder child
        /// so the tree shows an expander, and the placeholder is replaced when the folder is
        /// expanded.
        /// </summary>
        private void LoadSlozky_sync(ItemCollection coll, int idKli, int idSpi, int idSl)
        {
            var slozky = wsc.Slozky(idKli, idSpi, idSl);
            coll.Clear();
            foreach (var slozka in slozky)
            {
                var tviSl = new TreeViewItem();
                tviSl.Header = slozka.Nazev;
                tviSl.Tag = slozka;
                tviSl.Items.Add("prázdbný");
                tviSl.Expanded += Slozky_Expanded;
                coll.Add(tviSl);
            }
        }

        /// <summary>
        /// The service call runs off the UI thread while the TreeViewItems are built in the posted
        /// callback on the UI thread. The returned task finishes when the fetch ends, before the
        /// posted rebuild has run.
        /// </summary>
        private Task LoadSlozky(ItemCollection coll, int idKli, int idSpi, int idSl)
        {
            return Task.Run(() =>
            {
                var slozky = wsc.Slozky(idKli, idSpi, idSl);
                _synchronizationContext.Post(o =>
                {
                    coll.Clear();
                    foreach (var slozka in slozky)
                    {
                        var tviSl = new TreeViewItem();
                        tviSl.Header = slozka.Nazev;
                        tviSl.Tag = slozka;
                        tviSl.Items.Add("prázdbný");
                        tviSl.Expanded += Slozky_Expanded;
                        coll.Add(tviSl);
                    }
                }, null);
            });
        }

        /// <summary>
        /// Using e.Source targets the item that actually expanded. Each expansion clears and
        /// refetches the children, so collapsing and reopening a folder loads it again.
        /// </summary>
        private async void Slozky_Expanded(object sender, RoutedEventArgs e)
        {
            var tvi = e.Source as TreeViewItem;
            if (tvi == null || _rozbalujePrednast)
                return;

            var row = tvi.Tag as FldrRow;
            if (row != null)
                await LoadSlozky(tvi.Items, row.IdKli, row.IdSpi, row.IdSl);
        }

        private async void tvSlozky_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var tvi = tvSlozky.SelectedItem as TreeViewItem;
            if (tvi == null)
                return;

            var row = tvi.Tag as FldrRow;
            if (row != null)
                await LoadDokumenty(row.IdKli, row.IdSpi, row.IdSl);

            RefreshOKbutton();
        }

        /// <summary>
        /// The number is taken on the UI thread and compared in the posted callback, also on the UI
        /// thread. For example, if loads 3 and 4 start and 4 posts first, it fills the tree; 3 then
        /// sees 4 ≠ 3 and is dropped.
        /// </summary>
        private Task LoadDokumenty(int idKli, int idSpi, int idSl)
        {
            var cisloNacteni = ++posledniNacteniDokumentu;
            return Task.Run(() =>
            {
                var dokumenty = wsc.Dokumenty(idKli, idSpi, idSl);

                _synchronizationContext.Post(o =>
                {
                    // Only the last load started, for the folder now selected, fills the list.
                    if (cisloNacteni != posledniNacteniDokumentu)
                        return;
                    lstDokumenty = new List<DokumentNeboVerzeNode>();
                    
                    foreach (var dokument in dokumenty)
                    {
                        var uzel = new DokumentNeboVerzeNode();
                        uzel.Popis = String.Format("{0} (v {1})", dokument.NazevPrip, dokument.PoslVerze);
                        // Check boxes are shown only in multi mode.
                        uzel.ZobrazitCheck = typVyberu == TypyVyberu.VyberVicDokumentu ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        uzel.DocRow = dokument;
                        // The empty child makes every document expandable until its versions
                        // replace the placeholder.
                        uzel.Children.Add(new DokumentNeboVerzeNode());
                        lstDokumenty.Add(uzel);
                    }
                    // A new list replaces the whole tree, dropping earlier checks and loaded
                    // versions.
                    tvDokumenty.ItemsSource = lstDokumenty;
                }, null);
            });
        }

        /// <summary>
        /// OriginalSource is the container that expanded, and its DataContext is the bound node.
        /// </summary>
        private async void Dokumenty_Expanded(object sender, RoutedEventArgs e)
        {
            var tvi = e.OriginalSource as TreeViewItem;
            if (tvi == null)
                return;
            var dn = tvi.DataContext as DokumentNeboVerzeNode;
            if (dn == null)
                return;

            await LoadVerze(dn.Children, dn.DocRow.IdDoc);
        }

        /// <summary>
        /// Expanding a document again clears its children and rebuilds them, so the check marks on
        /// its earlier version nodes are lost. In the description, {3:g} and {5:g} use the current
        /// culture's short date and time pattern.
        /// </summary>
        private Task LoadVerze(ObservableCollection<DokumentNeboVerzeNode> coll, int idDoc)
        {
            return Task.Run(() =>
            {
                var verze = wsc.Verze(idDoc);
                _synchronizationContext.Post(o =>
                {
                    coll.Clear();
                    foreach (var v in verze)
                    {
                        var uzel = new DokumentNeboVerzeNode();
                        uzel.Popis = String.Format("verze {0}, velikost {1} bytů, autor {2} {3:g}, poslední změna {4} {5:g}", 
                            v.Cislo, v.Velikost, v.ZkrUzivVytv, v.CasVytv, v.ZkrUzivZmena, v.CasZmeny);
                        uzel.ZobrazitCheck = typVyberu == TypyVyberu.VyberVicDokumentu ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        uzel.VerzeRow = v;
                        coll.Add(uzel);
                    }
                }, null);
            });
        }

        /// <summary>
        /// In multi mode, selecting a row toggles its check. Reselecting the same row raises no
        /// change, so it toggles back only after another row has been selected in between.
        /// </summary>
        private void tvDokumenty_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (typVyberu == TypyVyberu.VyberVicDokumentu)
            {
                var dn = e.NewValue as DokumentNeboVerzeNode;
                if (dn != null)
                    dn.IsChecked = !dn.IsChecked;
            }
            RefreshOKbutton();
        }

        /// <summary>
        /// Each level is expanded with the handler suppressed, loaded synchronously, and then
        /// searched for the next segment. The walk returns the deepest match, or null only when the
        /// first segment has no match; for example, with "A\B\X" where X is missing, it returns B.
        /// </summary>
        private TreeViewItem FindAndExpand(ItemCollection col, string[] path)
        {
            if (path.Length == 0)
                return null;

            var first = path.First();
            // The Cast holds because each searched collection was just loaded with TreeViewItems,
            // which replaced the string placeholder.
            var tviFl = col.Cast<TreeViewItem>().FirstOrDefault(n => ((string)n.Header).Equals(first, StringComparison.CurrentCultureIgnoreCase));
            if (tviFl != null)
            {
                // Expanded is ignored while the preset path is walked, so the synchronous load
                // below fills the children and the selected node is not replaced later.
                tviFl.IsExpanded = true;
                var f = tviFl.Tag as FldrRow;
                LoadSlozky_in(tviFl.Items, f.IdKli, f.IdSpi, f.IdSl);

                var tviFl2 = FindAndExpand(tviFl.Items, path.Skip(1).ToArray());
                if (tviFl2 == null)
                    return tviFl;
                tviFl = tviFl2;
            }
            return tviFl;
        }

        /// <summary>
        /// Unlike LoadSlozky_sync, this attaches no Expanded handler to the new items.
        /// </summary>
        private void LoadSlozky_in(ItemCollection coll, int idKli, int idSpi, int idSl)
        {
            var slozky = wsc.Slozky(idKli, idSpi, idSl);
            coll.Clear();
            foreach (var slozka in slozky)
            {
                var tviSl = new TreeViewItem();
                tviSl.Header = slozka.Nazev;
                tviSl.Tag = slozka;
                tviSl.Items.Add("prázdbný");

                coll.Add(tviSl);
            }
        }

        /// <summary>
        /// The result properties are set before BeforeOK runs, so the callback can inspect them; if
        /// it refuses, they stay set while the window stays open.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            this.VybPath = VratVybPath();

            switch (typVyberu)
            {
                case TypyVyberu.VyberJedneSlozky:
                    this.VybSlozka = ((TreeViewItem)tvSlozky.SelectedItem)?.Tag as FldrRow;
                    break;
                case TypyVyberu.VyberJednohoDokumentu:
                    var uzelDokumentu = tvDokumenty.SelectedItem as DokumentNeboVerzeNode;
                    if (uzelDokumentu != null)
                    {
                        if (uzelDokumentu.DocRow != null)
                            this.VybDokumenty = new[] { uzelDokumentu.DocRow };
                        // With a document row picked, VybVerze is a one-element array holding
                        // null; with a version row picked, VybDokumenty is left unchanged.
                        this.VybVerze = new[] { uzelDokumentu.VerzeRow };
                    }
                    break;
                case TypyVyberu.VyberVicDokumentu:
                    // Checked nodes are split by kind, so a checked version whose document is
                    // unchecked still appears in VybVerze.
                    var lstVybrane = VratVybraneUzlyDokumentu(lstDokumenty);
                    this.VybDokumenty = lstVybrane.Where(v => v.DocRow != null).Select(v => v.DocRow).ToArray();
                    this.VybVerze = lstVybrane.Where(v => v.VerzeRow != null).Select(v => v.VerzeRow).ToArray();
                    break;
                case TypyVyberu.VyberProUlozeniDokumentu:
                    this.VybSlozka = ((TreeViewItem)tvSlozky.SelectedItem)?.Tag as FldrRow;
                    break;
                default:
                    throw new ApplicationException(String.Format("Neznámý typ chování formuláře {0}.", typVyberu));
            }

            var ok = true;
            if (BeforeOK != null)
                ok = BeforeOK();
            if (!ok)
                return;

            DialogResult = true;
            Close();
        }

        private string VratVybPath()
        {
            var tvi = tvSlozky.SelectedItem as TreeViewItem;
            if (tvi == null)
                return null;
            return VratVybPath2(tvi, "");
        }

        /// <summary>
        /// Headers are prepended on the way up. For a folder C under B under A, Path.Combine("C",
        /// "") gives "C", then "B\C", then "A\B\C", the same form prednastPath uses.
        /// </summary>
        private string VratVybPath2(TreeViewItem treeNode, string path)
        {
            path = Path.Combine((string)treeNode.Header, path);
            var parentTreeViewItem = FindParentTreeViewItem(treeNode);
            if (parentTreeViewItem != null)
                return VratVybPath2(parentTreeViewItem, path);
            return path;
        }

        /// <summary>
        /// This climbs the visual tree until it reaches a TreeViewItem. Above a root item no
        /// TreeViewItem is found, so GetParent eventually receives null and throws, and the catch
        /// returns null to end the path.
        /// </summary>
        private TreeViewItem FindParentTreeViewItem(object child)
        {
            try
            {
                DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(child as DependencyObject);
                while ((parent as TreeViewItem) == null)
                {
                    parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
                }
                return parent as TreeViewItem;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void btStorno_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// The OK button is re-evaluated whenever a check box changes.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            RefreshOKbutton();
        }

        #endregion
    }
}
