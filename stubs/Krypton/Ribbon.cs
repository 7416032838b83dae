// Stands in for the ComponentFactory Krypton Ribbon (ComponentFactory.Krypton.Ribbon): a Control
// docked on top that hosts a TabControl; each tab page holds a row of captioned groups, each
// group a row of buttons. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Ribbon
{
    /// <summary>
    /// This stub names only DropDown, with 0 as a push button; Krypton's GroupButtonType also has
    /// push, check and split kinds.
    /// </summary>
    public enum GroupButtonType { DropDown = 1 } // 0: a push button

    public enum GroupItemSize { Large }

    /// <summary>A list that tells its owner when items come or go, so the visuals follow it.</summary>
    public class RibbonColecao<T> : Collection<T>
    {
        readonly Action mudou;
        internal RibbonColecao(Action mudou) { this.mudou = mudou; }
        public void AddRange(T[] itens) { foreach (T item in itens) Add(item); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); mudou(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); mudou(); }
    }

    public class KryptonRibbon : Control, ISupportInitialize
    {
        /// <summary>
        /// This stub shows the ribbon as a plain TabControl, without Krypton's own drawing, quick
        /// access toolbar or minimising.
        /// </summary>
        readonly TabControl abas = new TabControl { Dock = DockStyle.Fill };

        public KryptonRibbon()
        {
            Dock = DockStyle.Top;
            Height = 115;
            Controls.Add(abas);
            RibbonTabs = new RibbonColecao<KryptonRibbonTab>(Monta);
        }

        public RibbonColecao<KryptonRibbonTab> RibbonTabs { get; }
        /// <summary>
        /// This stub keeps the application button and ribbon strings but shows neither, unlike
        /// Krypton.
        /// </summary>
        public RibbonAppButton RibbonAppButton { get; } = new RibbonAppButton();
        public RibbonStrings RibbonStrings { get; } = new RibbonStrings();
        public bool InDesignHelperMode { get; set; }

        public KryptonRibbonTab SelectedTab
        {
            get { foreach (KryptonRibbonTab t in RibbonTabs) if (t.Pagina == abas.SelectedTab) return t; return null; }
            set { if (value != null && RibbonTabs.Contains(value)) abas.SelectedTab = value.Pagina; }
        }

        void Monta()
        {
            TabPage atual = abas.SelectedTab;
            abas.TabPages.Clear();
            foreach (KryptonRibbonTab t in RibbonTabs) abas.TabPages.Add(t.Pagina);
            if (atual != null && abas.TabPages.Contains(atual)) abas.SelectedTab = atual;
        }

        /// <summary>
        /// Empty here: this stub defers nothing, and each change to RibbonTabs, Groups or Items
        /// rebuilds the visuals at once.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RibbonAppButton
    {
        public Image AppButtonImage { get; set; }
        public List<KryptonRibbonRecentDoc> AppButtonRecentDocs { get; } = new List<KryptonRibbonRecentDoc>();
    }

    public class RibbonStrings
    {
        public string CustomizeQuickAccessToolbar { get; set; }
        public string Minimize { get; set; }
        public string RecentDocuments { get; set; }
        public string ShowAboveRibbon { get; set; }
        public string ShowBelowRibbon { get; set; }
    }

    public class KryptonRibbonRecentDoc : Component
    {
        public string Text { get; set; }
    }

    public class KryptonRibbonTab : Component
    {
        internal readonly TabPage Pagina = new TabPage();
        readonly FlowLayoutPanel linha = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Padding = new Padding(2) };

        public KryptonRibbonTab()
        {
            Pagina.Controls.Add(linha);
            Groups = new RibbonColecao<KryptonRibbonGroup>(() =>
            {
                linha.Controls.Clear();
                foreach (KryptonRibbonGroup g in Groups) linha.Controls.Add(g.Visual);
            });
        }

        public string Text { get => Pagina.Text; set => Pagina.Text = value; }
        /// <summary>
        /// Key tips, here and on groups and buttons, are stored but never shown in this stub.
        /// </summary>
        public string KeyTip { get; set; }
        public RibbonColecao<KryptonRibbonGroup> Groups { get; }
    }

    public class KryptonRibbonGroup : Component
    {
        internal readonly Panel Visual = new Panel { BorderStyle = BorderStyle.FixedSingle, Margin = new Padding(0, 0, 4, 0), Height = 84 };
        readonly Label titulo = new Label { TextAlign = ContentAlignment.MiddleCenter, Height = 15 };

        public KryptonRibbonGroup()
        {
            Visual.Layout += (s, e) => Arranja();
            Items = new RibbonColecao<KryptonRibbonGroupContainer>(Sincroniza);
        }

        /// <summary>The group holds the buttons of all its containers, side by side.</summary>
        internal void Sincroniza()
        {
            Visual.Controls.Clear();
            Visual.Controls.Add(titulo);
            foreach (KryptonRibbonGroupTriple t in Items)
            {
                t.Grupo = this;
                foreach (KryptonRibbonGroupItem i in t.Items) Visual.Controls.Add(i.Visual);
            }
            Visual.PerformLayout();
        }

        void Arranja()
        {
            int x = 2;
            foreach (KryptonRibbonGroupTriple t in Items)
                foreach (KryptonRibbonGroupItem i in t.Items) { i.Visual.Location = new Point(x, 2); x += i.Visual.Width + 2; }
            int largura = Math.Max(x, TextRenderer.MeasureText(titulo.Text, titulo.Font).Width + 8) + 2;
            titulo.SetBounds(0, Visual.Height - 19, largura - 2, 15);
            if (Visual.Width != largura) Visual.Width = largura;
        }

        public string TextLine1 { get => titulo.Text; set { titulo.Text = value; Visual.PerformLayout(); } }
        /// <summary>
        /// Image, AllowCollapsed, DialogBoxLauncher and KeyTipGroup are only stored in this stub;
        /// groups never collapse and show no launcher.
        /// </summary>
        public Image Image { get; set; }
        public bool AllowCollapsed { get; set; }
        public bool DialogBoxLauncher { get; set; }
        public string KeyTipGroup { get; set; }
        public RibbonColecao<KryptonRibbonGroupContainer> Items { get; }
    }

    public abstract class KryptonRibbonGroupItem : Component
    {
        internal virtual Control Visual => null;
    }

    public abstract class KryptonRibbonGroupContainer : KryptonRibbonGroupItem { }

    public class KryptonRibbonGroupTriple : KryptonRibbonGroupContainer
    {
        internal KryptonRibbonGroup Grupo;

        public KryptonRibbonGroupTriple()
        {
            Items = new RibbonColecao<KryptonRibbonGroupItem>(() => Grupo?.Sincroniza());
        }

        public RibbonColecao<KryptonRibbonGroupItem> Items { get; }
        public GroupItemSize MinimumSize { get; set; }
    }

    public class KryptonRibbonGroupButton : KryptonRibbonGroupItem
    {
        readonly Button botao = new Button
        {
            FlatStyle = FlatStyle.Flat, Size = new Size(56, 64),
            TextImageRelation = TextImageRelation.ImageAboveText, TextAlign = ContentAlignment.BottomCenter
        };
        string linha1 = "", linha2 = "";
        Image grande, pequena;
        GroupButtonType tipo;

        public KryptonRibbonGroupButton()
        {
            botao.FlatAppearance.BorderSize = 0;
            botao.Click += (s, e) =>
            {
                if (tipo == GroupButtonType.DropDown && ContextMenuStrip != null)
                    ContextMenuStrip.Show(botao, 0, botao.Height);
                else
                    Click?.Invoke(this, e);
            };
        }

        internal override Control Visual => botao;
        public event EventHandler Click;
        public object Tag { get; set; }
        public string KeyTip { get; set; }
        public ContextMenuStrip ContextMenuStrip { get; set; }
        public bool Enabled { get => botao.Enabled; set => botao.Enabled = value; }
        public GroupButtonType ButtonType { get => tipo; set { tipo = value; Mostra(); } }
        public string TextLine1 { get => linha1; set { linha1 = value ?? ""; Mostra(); } }
        public string TextLine2 { get => linha2; set { linha2 = value ?? ""; Mostra(); } }
        public Image ImageLarge { get => grande; set { grande = value; Imagem(); } }
        public Image ImageSmall { get => pequena; set { pequena = value; Imagem(); } }

        void Imagem()
        {
            Image img = grande ?? pequena;
            botao.Image = img == null ? null : new Bitmap(img, 32, 32);
        }

        void Mostra()
        {
            // A drop-down button shows a small arrow after its text, as the ribbon does.
            string l2 = tipo == GroupButtonType.DropDown ? (linha2 + " \u25BE").Trim() : linha2;
            botao.Text = l2.Length > 0 ? linha1 + "\n" + l2 : linha1;
            int largura = Math.Max(TextRenderer.MeasureText(linha1, botao.Font).Width, TextRenderer.MeasureText(l2, botao.Font).Width);
            botao.Width = Math.Max(44, largura + 16);
            botao.Parent?.PerformLayout();
        }
    }
}
