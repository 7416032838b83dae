/*
 * Lets the user import product rows from an Excel sheet, keep them in a per-type JSON file, review
 * them in a grid and send them through ImportaProdutosService. Servico.Config is the state every
 * handler shares. The constructor fills it from the JSON file, ImportarListaExcel rebuilds its
 * Colunas and returns new rows, and the import button stores those rows in Lista and saves them.
 * RefreshGrid draws Lista and hides each column whose ColunaInfo has Importa false. The transmit
 * button replaces Config with the service's result and deletes the file, so the next session for
 * that type starts empty.
 */
using ComponentFactory.Krypton.Toolkit;
using Peldedex.Business.Cadastros;
using Peldedex.ClassesApoio;
using Peldedex.Properties;
using Peldedex.Servicos;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Peldedex.UI.Importacao
{
    public class uiImportaServicos : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        #region "propriedades"
        /// <summary>
        /// Holds the Config that every handler reads and replaces; it is created in the constructor
        /// before InitializeComponent, so Load and the buttons never see it null.
        /// </summary>
        public ImportaProdutosService Servico { get; set; }
        public Business.Cadastros.Empresa Empresa { get; set; }
        /// <summary>
        /// Each product type gets its own file, e.g. Tipo Pedra gives
        /// DiretorioAplicacao\Arquivos\Importacao_Pedra.json, so forms opened for different types
        /// keep separate lists.
        /// </summary>
        public string LocalFilePath => Fn.DiretorioAplicacao + @"\Arquivos\Importacao_" + Tipo.ToString() + ".json";

        #endregion

        /// <summary>
        /// Column names used both as headers of the downloadable template and, compared in upper
        /// case, to recognise the mapped spreadsheet columns in ImportarListaExcel.
        /// </summary>
        public static class Campo
        {
            public static string Código => "Código";
            public static string Descrição => "Descrição";
            public static string Métrica => "Métrica";
            public static string Custo => "Custo";
            public static string Margem => "Margem";
            public static string Preço => "Preço";
        }

        /// <summary>
        /// Read by LocalFilePath, so the constructor must assign it before calling GetLocalConfig.
        /// </summary>
        private ImportaProdutosConfig.TpProduto Tipo = ImportaProdutosConfig.TpProduto.None;
        /// <summary>
        /// Tipo is set first because GetLocalConfig builds its path from it. Empresa defaults to
        /// the user's first company and is replaced only when the saved default product carries a
        /// nonzero Filial.
        /// </summary>
        public uiImportaServicos(ImportaProdutosConfig.TpProduto tipo)
        {
            Tipo = tipo;
            this.Empresa = Fn.User.Empresas[0];
            Servico = new ImportaProdutosService(GetLocalConfig());
            // Overwrites whatever type string the saved file held with this form's type.
            Servico.Config.TipoProduto = Tipo.ToString();
            if (Servico.Config.ProdutoPadrao.Filial != 0)
                this.Empresa = Fn.User.GetEmpresa(Servico.Config.ProdutoPadrao.Filial);

            // Runs after the config is loaded; the button and title are set after it because the
            // designer code assigns its own fixed title.
            InitializeComponent();
            this.btnExportarDados.Visible = false;
            this.Text = "Importação de " + Tipo.ToString();
        }

        /// <summary>
        /// Caches a successful server check for the life of the form; a failed check leaves it
        /// false so the next call tries again.
        /// </summary>
        bool verificouServidor = false;
        #region "métodos"
        /// <summary>
        /// Draws the grid only when the saved file had rows, and passes false so no wait dialog
        /// appears while the form opens.
        /// </summary>
        private void uiImportaProdutos_Load(object sender, EventArgs e)
        {
            this.Invalidate();
            if (Servico.Config.Lista.Count > 0)
                RefreshGrid(false);
        }
        private void uiImportaProdutos_Shown(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Fills row idx, which must already exist, from one list item. The check cell gets 0 to
        /// match the column's FalseValue. Only Erro items get the red style; RefreshGrid clears and
        /// recreates every row, so other rows start with the default style.
        /// </summary>
        private void UpdateRow(int idx, ImportaProdutosConfig.DetalheProduto it)
        {
            this.GridListaDocumentos.Rows[idx].Cells[this.CheckColumn.Name].Value = 0;

            this.GridListaDocumentos.Rows[idx].Cells[this.ColCodigo.Name].Value = it.Cod;
            this.GridListaDocumentos.Rows[idx].Cells[this.ColDesc.Name].Value = it.xDesc;
            this.GridListaDocumentos.Rows[idx].Cells[this.ColUn.Name].Value = it.xUnid;
            this.GridListaDocumentos.Rows[idx].Cells[this.ColCustoUn.Name].Value = it.CustoUn;
            this.GridListaDocumentos.Rows[idx].Cells[this.ColMargemLucro.Name].Value = it.Margem;
            this.GridListaDocumentos.Rows[idx].Cells[this.ColPrecoUn.Name].Value = it.PrecoUn;
            this.GridListaDocumentos.Rows[idx].Cells[colStatus.Name].Value = it.xStatus;
            if (it.cStatus == ImportaProdutosConfig.DetalheProduto.TpStatus.Erro)
            {
                this.GridListaDocumentos.Rows[idx].Cells[colStatus.Name].Style = new DataGridViewCellStyle() { BackColor = Color.Red, ForeColor = Color.White };
                this.GridListaDocumentos.Rows[idx].DefaultCellStyle = new DataGridViewCellStyle() { BackColor = Color.Red, ForeColor = Color.White };
            }
        }
        /// <summary>
        /// Returns true at once after the first success. On failure it shows a message and returns
        /// false without caching.
        /// </summary>
        private bool VerificaConexaoServidor()
        {
            if (!verificouServidor)
            {
                if (!ServerRequest.VerificaConexaoServidor())
                {
                    Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
                    return false;
                }
                verificouServidor = true;
            }
            return verificouServidor;
        }
        /// <summary>
        /// Shorthand used by the buttons, which always show the hourglass and wait dialog.
        /// </summary>
        private void RefreshGrid()
        {
            RefreshGrid(true);
        }
        /// <summary>
        /// Rebuilds the grid from Servico.Config.Lista: clear rows, show all columns, add one row
        /// per item, hide columns whose ColunaInfo has Importa false, then decide whether the
        /// export button appears.
        /// </summary>
        private void RefreshGrid(bool wait)
        {
            int idx = 0;
            if (wait)
            {
                Fn.Hourglass(true);
                Wait.Show("Carregando Lista de Produtos...");
            }
            if (this.GridListaDocumentos.Rows != null)
                this.GridListaDocumentos.Rows.Clear();
            // Makes every column visible again so that a column hidden by an earlier import can
            // reappear when the new list supplies that field.
            foreach (DataGridViewColumn dgvx in this.GridListaDocumentos.Columns)
                dgvx.Visible = true;
            foreach (var it in Servico.Config.Lista)
            {
                bool ignora = false;
                if (!ignora)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.Height = 30;
                    // The grid was just cleared and users cannot add rows, so idx always equals
                    // the index of the row added here.
                    this.GridListaDocumentos.Rows.Add(row);
                    UpdateRow(idx, it);
                    idx++;
                }
            }
            // The keys match the Data values that ImportarListaExcel puts in Colunas. A column
            // stays visible only when the import marked that field as imported.
            if (!Servico.Config.GetColunaInfo("Cod").Importa)
                this.GridListaDocumentos.Columns[ColCodigo.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("xDesc").Importa)
                this.GridListaDocumentos.Columns[ColDesc.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("xUnid").Importa)
                this.GridListaDocumentos.Columns[ColUn.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("CustoUn").Importa)
                this.GridListaDocumentos.Columns[ColCustoUn.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Margem").Importa)
                this.GridListaDocumentos.Columns[ColMargemLucro.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("PrecoUn").Importa)
                this.GridListaDocumentos.Columns[ColPrecoUn.Name].Visible = false;
            if (wait)
            {
                Fn.Hourglass(false);
                Wait.Close();
                Application.DoEvents();
            }

            // Resets every check cell once the wait dialog is closed, so all rows start unchecked.
            for (int i = 0; i < this.GridListaDocumentos.Rows.Count; i++)
                this.GridListaDocumentos.Rows[i].Cells[this.CheckColumn.Name].Value = 0;
            this.Invalidate();
            this.GridListaDocumentos.Refresh();
            this.btnExportarDados.Visible = false;
            // The export button is hidden on every refresh and shown only while some row's status
            // is not Importado.
            if (Servico.Config.Lista.Count > 0)
            {
                // E.g. three rows, two Importado and one Erro, give cont 1 and the button is
                // shown.
                int cont = Servico.Config.Lista.Where(c => c.cStatus != ImportaProdutosConfig.DetalheProduto.TpStatus.Importado).Count();
                if (cont > 0)
                    this.btnExportarDados.Visible = true;
            }
            this.Invalidate();
        }
        /// <summary>
        /// Clicking a Status cell shows the stored Erro text of the matching item. The item is
        /// found by Cod, so rows without a code do nothing, and with duplicate codes the first item
        /// in Lista is used.
        /// </summary>
        private void GridListaDocumentos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (this.GridListaDocumentos.Columns[e.ColumnIndex].Name == colStatus.Name)
                    {
                        var cod = Fn.CInt(this.GridListaDocumentos.Rows[e.RowIndex].Cells[this.ColCodigo.Name].Value);
                        if (cod == 0) return;
                        var i = Servico.Config.Lista.FindIndex(c => c.Cod.Equals(cod));
                        if (i == -1) return;
                        string msg = Servico.Config.Lista[i].Erro;
                        if (string.IsNullOrEmpty(msg)) return;
                        Fn.msgBox(msg);
                    }
                }
            }
        }
        /// <summary>
        /// Writes Servico.Config as JSON to LocalFilePath. It returns the file's full path on
        /// success or a message starting with "Erro:" on failure, and never throws.
        /// </summary>
        private string SaveLocalConfig()
        {
            string response = string.Empty;
            System.IO.FileInfo fi = new System.IO.FileInfo(LocalFilePath);
            try
            {
                var serial = new System.Web.Script.Serialization.JavaScriptSerializer();
                // Raises the serializer's default length limit so large lists can still be
                // serialized.
                serial.MaxJsonLength = int.MaxValue;
                response = serial.Serialize(Servico.Config);
            }
            catch (Exception ex)
            {
                return "Erro: Falha ao Salvar Arquivo: " + ex.Message;
            }

            if (string.IsNullOrEmpty(response)) return "Erro: Falha ao Salvar Arquivo!";

            try
            {
                // Creates the Arquivos folder on first save.
                if (!fi.Directory.Exists)
                    fi.Directory.Create();
                // Removes an existing file through Fn.ExcluiArquivo before writing the new
                // content.
                if (fi.Exists)
                    Fn.ExcluiArquivo(fi.FullName);
                File.WriteAllText(fi.FullName, response);
                fi = new System.IO.FileInfo(LocalFilePath);
                return fi.FullName;
            }
            catch (Exception ex)
            {
                return "Erro: Falha ao Gerar o XML: " + ex.Message;
            }
        }
        /// <summary>
        /// Loads the saved config. A missing file, a read error, empty text or JSON that fails to
        /// parse all yield a new ImportaProdutosConfig, so it never returns null. The current
        /// user's ID and SetNullables are applied on every path.
        /// </summary>
        private ImportaProdutosConfig GetLocalConfig()
        {
            ImportaProdutosConfig result = null;
            string xmlStr = string.Empty;
            System.IO.FileInfo fi = new System.IO.FileInfo(LocalFilePath);
            if (fi.Exists)
            {
                try
                {
                    xmlStr = File.ReadAllText(fi.FullName);
                }
                catch (Exception)
                { }
            }
            if (xmlStr.Length > 0)
            {
                try
                {
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<ImportaProdutosConfig>(xmlStr);
                }
                catch (Exception)
                {
                    result = null;
                }
            }
            if (result == null)
                result = new ImportaProdutosConfig();
            result.userHash = Fn.User.ID;
            result.SetNullables();
            return result;
        }
        /// <summary>
        /// Runs the spreadsheet import and replaces the whole list with its result; rows are not
        /// merged with the previous list. An exception inside the import leaves the list empty, so
        /// nothing changes.
        /// </summary>
        private void btnImportarExcel_Click(object sender, EventArgs e)
        {
            // ImportarListaExcel reads the default product's Tipo, xUnid, xCat, xNCM and xEAN, so
            // it must exist first.
            if (Servico.Config.ProdutoPadrao == null)
                Servico.Config.ProdutoPadrao = new ImportaProdutosConfig.DetalheProduto();
            List<ImportaProdutosConfig.DetalheProduto> list = new List<ImportaProdutosConfig.DetalheProduto>();
            try
            {
                list = ImportarListaExcel();
            }
            catch (Exception)
            { }
            if (list.Count == 0) return;
            // A single item carrying Erro is how ImportarListaExcel reports a failure, so it is
            // shown and the current list is kept. A one-row sheet whose only row hit a conversion
            // error is handled the same way.
            if (list.Count == 1)
            {
                if (Fn.SetTexto(list[0].Erro).Length > 0)
                {
                    Fn.msgBox(list[0].Erro, "Atenção", true);
                    return;
                }
            }
            // Saved before refreshing so the JSON file matches what the grid shows.
            Servico.Config.Lista = list;
            SaveLocalConfig();
            this.Invalidate();
            RefreshGrid();
            this.Invalidate();

        }
        /// <summary>
        /// Builds a table with one text column per Campo name, in GetListaCampos order, plus one
        /// empty row, and opens it. An empty path from Fn.ExportDataTable means no file was
        /// produced, so nothing is opened.
        /// </summary>
        private void btnBaixarModelo_Click(object sender, EventArgs e)
        {
            DataTable dtc = new DataTable();
            foreach (ImportaExcell.Campos cp in GetListaCampos())
                dtc.Columns.Add(new DataColumn(cp.NomeCampo, typeof(string)));
            DataRow dr = dtc.NewRow();
            dtc.Rows.Add(dr);
            dtc.AcceptChanges();
            string fileLoc = Fn.ExportDataTable(dtc);
            if (string.IsNullOrEmpty(fileLoc)) return;
            Fn.AbrirArquivo(fileLoc);
        }
        /// <summary>
        /// Sends the saved JSON file when it exists, otherwise calls the parameterless overload. An
        /// Erro text in the result is shown and leaves the current list in place.
        /// </summary>
        private void btnTransmitirServidor_Click(object sender, EventArgs e)
        {
            ImportaProdutosConfig result = new ImportaProdutosConfig();
            if (File.Exists(LocalFilePath))
                result = Servico.ConsumirServico(new FileInfo(LocalFilePath));
            else
                result = Servico.ConsumirServico();
            // Called before Erro.Length is read on the returned config.
            result.SetNullables();
            if (result.Erro.Length > 0)
            {
                Fn.msgBox(result.Erro, "Atenção", true);
            }
            else
            {
                // The returned config becomes the list shown, with its per-row statuses. The local
                // file is then deleted, so reopening this type starts from an empty config.
                Servico.Config = result;
                this.Invalidate();
                RefreshGrid();
                this.Invalidate();
                Fn.ExcluiArquivo(new FileInfo(LocalFilePath));
                Fn.msgBox("Importação dos Dados Concluída com Sucesso!", "Atenção", true);
            }
        }
        /// <summary>
        /// The six importable fields in the order used for the template columns and offered in the
        /// mapping dialog.
        /// </summary>
        private List<ImportaExcell.Campos> GetListaCampos()
        {
            List<ImportaExcell.Campos> result = new List<ImportaExcell.Campos>();
            result.Add(new ImportaExcell.Campos(Campo.Código));
            result.Add(new ImportaExcell.Campos(Campo.Descrição));
            result.Add(new ImportaExcell.Campos(Campo.Métrica));
            result.Add(new ImportaExcell.Campos(Campo.Custo));
            result.Add(new ImportaExcell.Campos(Campo.Margem));
            result.Add(new ImportaExcell.Campos(Campo.Preço));
            return result;

        }
        /// <summary>
        /// Turns a chosen spreadsheet into product rows. Cancelling the file picker or choosing a
        /// missing file returns one error item. Cancelling the mapping dialog, an empty sheet, no
        /// selected fields or no column mapped to Descrição return an empty list. Otherwise every
        /// sheet row with a code or description becomes an item built on the default product's
        /// values.
        /// </summary>
        private List<ImportaProdutosConfig.DetalheProduto> ImportarListaExcel()
        {
            List<ImportaProdutosConfig.DetalheProduto> result = new List<ImportaProdutosConfig.DetalheProduto>();
            Servico.Config.SetNullables();
            System.IO.FileInfo arquivo = null;
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                arquivo = new System.IO.FileInfo(openFileDialog1.FileName);
            if (arquivo == null)
            {
                result.Add(new ImportaProdutosConfig.DetalheProduto() { Erro = "Não Foi Possível Carregar o Arquivo!" });
                return result;
            }
            if (!arquivo.Exists)
            {
                result.Add(new ImportaProdutosConfig.DetalheProduto() { Erro = "Arquivo Não Localizado!" });
                return result;
            }
            ImportaExcell myForm = new ImportaExcell(arquivo);
            myForm.ListaCampos = GetListaCampos();
            if (myForm.ShowDialog() != DialogResult.OK) return result;
            if (myForm.ListaProdutos.Rows.Count == 0) return result;
            List<ImportaExcell.Campos> selecionados = new List<ImportaExcell.Campos>();
            foreach (var item in myForm.ListaCampos)
                if (item.Selecionado)
                    selecionados.Add(item);
            if (selecionados.Count == 0) return result;
            // Colunas is rebuilt with every field marked not imported. AddColuna is then called
            // with Importa true for each field that gets a value, either from the defaults below
            // or from a sheet cell, and RefreshGrid reads these flags to hide columns.
            Servico.Config.Colunas = new List<ColunaInfo>();
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Cod", Nome = "Cod", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xDesc", Nome = "xDesc", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xUnid", Nome = "xUnid", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xCat", Nome = "xCat", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "CustoUn", Nome = "CustoUn", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Margem", Nome = "Margem", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "PrecoUn", Nome = "PrecoUn", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "EstoqueUn", Nome = "EstoqueUn", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xNCM", Nome = "xNCM", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xEAN", Nome = "xEAN", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "EstoquePadrao", Nome = "EstoquePadrao", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "PercReposicao", Nome = "PercReposicao", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Moeda", Nome = "Moeda", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Peso", Nome = "Peso", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Marca", Nome = "Marca", Importa = false });

            // Starts as a column with no Tag. If no mapped column is Descrição, the Tag stays null
            // and the method returns an empty list.
            DataGridViewColumn dtg = new DataGridViewColumn();
            foreach (DataGridViewColumn fff in myForm.ListaProdutos.Columns)
            {
                if (fff.Tag != null)
                {
                    if (((ImportaExcell.Campos)fff.Tag).NomeCampo.ToUpper() == Campo.Descrição.ToUpper())
                    {
                        dtg = fff;
                        break;
                    }
                }
            }
            if (dtg.Tag == null) return result;
            if (((ImportaExcell.Campos)dtg.Tag).NomeCampo.ToUpper() != Campo.Descrição.ToUpper())
            {
                result.Add(new ImportaProdutosConfig.DetalheProduto() { Erro = "É necessário especificar o campo 'Descrição'!" });
                return result;
            }

            // A default type of None is taken from the config; Pedra then forces the unit "M2" for
            // all rows.
            if (Servico.Config.ProdutoPadrao.Tipo == ImportaProdutosConfig.TpProduto.None) Servico.Config.ProdutoPadrao.Tipo = Servico.Config.GetTipoProduto();
            if (Servico.Config.ProdutoPadrao.Tipo == ImportaProdutosConfig.TpProduto.Pedra) Servico.Config.ProdutoPadrao.xUnid = "M2";
            Fn.Hourglass(true);
            Wait.Show("Obter Lista de Produtos...");
            // Default values mark their columns as imported even when the sheet does not contain
            // them.
            if (Servico.Config.ProdutoPadrao.xUnid.Length > 0)
                Servico.Config.AddColuna(new ColunaInfo() { Data = "xUnid", Nome = "xUnid", Importa = true });
            if (Servico.Config.ProdutoPadrao.xCat.Descricao.Length > 0 || Servico.Config.ProdutoPadrao.xCat.Codigo > 0)
                Servico.Config.AddColuna(new ColunaInfo() { Data = "xCat", Nome = "xCat", Importa = true });

            if (Servico.Config.ProdutoPadrao.xNCM.Length > 0)
                Servico.Config.AddColuna(new ColunaInfo() { Data = "xNCM", Nome = "xNCM", Importa = true });
            if (Servico.Config.ProdutoPadrao.xEAN.Length > 0)
                Servico.Config.AddColuna(new ColunaInfo() { Data = "xEAN", Nome = "xEAN", Importa = true });

            try
            {
                // Every row starts from copies of the default product's fields. xCat gets a new
                // DetalheData so the rows do not share the default's object.
                foreach (DataGridViewRow row in myForm.ListaProdutos.Rows)
                {
                    ImportaProdutosConfig.DetalheProduto det = new ImportaProdutosConfig.DetalheProduto();
                    det.SetNullables();
                    det.Tipo = Servico.Config.ProdutoPadrao.Tipo;
                    det.xUnid = Servico.Config.ProdutoPadrao.xUnid;
                    det.xCat = new ObterListaService.DetalheData() { Codigo = Servico.Config.ProdutoPadrao.xCat.Codigo, Descricao = Servico.Config.ProdutoPadrao.xCat.Descricao };
                    det.xNCM = Servico.Config.ProdutoPadrao.xNCM;
                    det.xEAN = Servico.Config.ProdutoPadrao.xEAN;
                    det.Filial = Servico.Config.ProdutoPadrao.Filial;

                    det.Erro = string.Empty;
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Only columns mapped in the dialog carry a Campos Tag; cells in other
                        // columns are skipped.
                        if (cell.OwningColumn.Tag != null)
                        {
                            try
                            {
                                ImportaExcell.Campos campo = (ImportaExcell.Campos)cell.OwningColumn.Tag;

                                if (campo.NomeCampo.ToUpper().Equals(Campo.Código.ToUpper()))
                                {
                                    // Removes the text NULL wherever it appears and is
                                    // case-sensitive: "NULL" gives "" and leaves Cod unset, while
                                    // "12NULL" gives "12".
                                    var cod = Fn.SetTexto(cell.Value).Trim().Replace("NULL", string.Empty);
                                    if (cod.Length > 0)
                                    {
                                        det.Cod = Fn.CInt(cod);
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "Cod", Nome = campo.NomeCampo, Importa = true });
                                    }
                                }
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Descrição.ToUpper()))
                                {
                                    det.xDesc = Fn.SetTexto(cell.Value).Trim();
                                    det.xDesc = det.xDesc.Replace("NULL", string.Empty);
                                    // Keeps at most 200 characters, e.g. a 250-character
                                    // description keeps its first 200.
                                    det.xDesc = (det.xDesc.Length > 200 ? Fn.Left(det.xDesc, 200) : det.xDesc);
                                    if (det.xDesc.Length > 0)
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "xDesc", Nome = campo.NomeCampo, Importa = true });
                                }
                                // For Pedra the sheet value is ignored and the default unit is
                                // kept; for other types a blank cell falls back to the default
                                // unit.
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Métrica.ToUpper()))
                                {
                                    if (Servico.Config.ProdutoPadrao.Tipo == ImportaProdutosConfig.TpProduto.Pedra)
                                    {
                                        det.xUnid = Servico.Config.ProdutoPadrao.xUnid;
                                    }
                                    else
                                    {
                                        var val = Fn.SetTexto(cell.Value).Trim().Replace("NULL", string.Empty);
                                        if (string.IsNullOrEmpty(val))
                                            det.xUnid = Servico.Config.ProdutoPadrao.xUnid;
                                        else
                                            det.xUnid = val;
                                    }
                                    if (det.xUnid.Length > 0)
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "xUnid", Nome = campo.NomeCampo, Importa = true });
                                }
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Custo.ToUpper()))
                                {
                                    var val = Fn.SetTexto(cell.Value).Trim().Replace("NULL", string.Empty);
                                    if (val.Length > 0)
                                    {
                                        det.CustoUn = Fn.CDec(val, true);
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "CustoUn", Nome = campo.NomeCampo, Importa = true });
                                    }
                                }
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Margem.ToUpper()))
                                {
                                    var val = Fn.SetTexto(cell.Value).Trim().Replace("NULL", string.Empty);
                                    if (val.Length > 0)
                                    {
                                        det.Margem = Fn.CDec(val, true);
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "Margem", Nome = campo.NomeCampo, Importa = true });
                                    }
                                }
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Preço.ToUpper()))
                                {
                                    var val = Fn.SetTexto(cell.Value).Trim().Replace("NULL", string.Empty);
                                    if (val.Length > 0)
                                    {
                                        det.PrecoUn = Fn.CDec(val, true);
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "PrecoUn", Nome = campo.NomeCampo, Importa = true });
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failing cell records its message on the row and the remaining
                                // cells are still read. A later failure overwrites the message,
                                // and the description in it is empty if that column had not been
                                // read yet.
                                det.Erro = "Item " + det.xDesc + " - " + ex.Message;
                            }
                        }
                    }
                    // Rows with neither a positive code nor a description, such as a row holding
                    // only a cost, are dropped.
                    bool seleciona = false;
                    if (det.Cod > 0)
                        seleciona = true;
                    if (det.xDesc.Length > 0)
                        seleciona = true;
                    if (seleciona)
                    {
                        if (!result.Contains(det))
                            result.Add(det);
                    }
                }
            }
            catch (Exception)
            { }
            // Reached even when an exception stops the row loop; the rows collected up to that
            // point are returned.
            Fn.Hourglass(false);
            Wait.Close();
            return result;
        }
        /// <summary>
        /// Empties the list and deletes the JSON file, so reopening the form also starts empty.
        /// Colunas and the default product are kept in memory.
        /// </summary>
        private void btnLimparLista_Click(object sender, EventArgs e)
        {
            Servico.Config.Lista = new List<ImportaProdutosConfig.DetalheProduto>();
            Fn.ExcluiArquivo(new FileInfo(LocalFilePath));
            this.Invalidate();
            RefreshGrid();
            this.Invalidate();
        }
        /// <summary>
        /// Exports the whole list, including rows with Importado status.
        /// </summary>
        private void btnExportarDados_Click(object sender, EventArgs e)
        {
            // Unlike the template button, the exported file is not opened here.
            DataTable dt = Fn.ConverteListParaDataTable<ImportaProdutosConfig.DetalheProduto>(Servico.Config.Lista);
            Fn.ExportDataTable(dt);
        }
        #endregion

        #region "obrigatórios"
        /// <summary>
        /// Designer-created controls. Grid cells are addressed through these columns' Name values,
        /// so renaming a column in the designer keeps the code working.
        /// </summary>
        internal KryptonDataGridView GridListaDocumentos;
        internal Panel pnlBotton;
        internal Panel pnlTop;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnImportarExcel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBaixarModelo;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnTransmitirServidor;
        private OpenFileDialog openFileDialog1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnLimparLista;
        /// <summary>
        /// Its TrueValue is "1" and FalseValue "0"; the code writes the integer 0 to clear it.
        /// </summary>
        private KryptonDataGridViewCheckBoxColumn CheckColumn;
        private KryptonDataGridViewTextBoxColumn ColCodigo;
        private KryptonDataGridViewTextBoxColumn ColDesc;
        private KryptonDataGridViewTextBoxColumn ColUn;
        private KryptonDataGridViewTextBoxColumn ColCustoUn;
        private KryptonDataGridViewTextBoxColumn ColMargemLucro;
        private KryptonDataGridViewTextBoxColumn ColPrecoUn;
        private DataGridViewTextBoxColumn colStatus;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnExportarDados;
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout. It wires Load, Shown, CellContentClick and the button clicks and sets
        /// the default title, which the constructor later replaces. The grid gets no DataSource, so
        /// UpdateRow fills the cells by hand even though DataPropertyName values are set.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            GridListaDocumentos = new KryptonDataGridView();
            CheckColumn = new KryptonDataGridViewCheckBoxColumn();
            ColCodigo = new KryptonDataGridViewTextBoxColumn();
            ColDesc = new KryptonDataGridViewTextBoxColumn();
            ColUn = new KryptonDataGridViewTextBoxColumn();
            ColCustoUn = new KryptonDataGridViewTextBoxColumn();
            ColMargemLucro = new KryptonDataGridViewTextBoxColumn();
            ColPrecoUn = new KryptonDataGridViewTextBoxColumn();
            colStatus = new DataGridViewTextBoxColumn();
            pnlBotton = new Panel();
            btnLimparLista = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnTransmitirServidor = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            btnImportarExcel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            pnlTop = new Panel();
            btnBaixarModelo = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            openFileDialog1 = new OpenFileDialog();
            btnExportarDados = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)GridListaDocumentos).BeginInit();
            pnlBotton.SuspendLayout();
            pnlTop.SuspendLayout();
            SuspendLayout();
            // 
            // GridListaDocumentos
            // 
            GridListaDocumentos.AllowUserToAddRows = false;
            GridListaDocumentos.AllowUserToDeleteRows = false;
            GridListaDocumentos.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.NullValue = null;
            dataGridViewCellStyle1.SelectionBackColor = Color.White;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            GridListaDocumentos.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            GridListaDocumentos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            GridListaDocumentos.Columns.AddRange(new DataGridViewColumn[] { CheckColumn, ColCodigo, ColDesc, ColUn, ColCustoUn, ColMargemLucro, ColPrecoUn, colStatus });
            GridListaDocumentos.Dock = DockStyle.Fill;
            GridListaDocumentos.Location = new Point(0, 49);
            GridListaDocumentos.Margin = new Padding(4);
            GridListaDocumentos.MultiSelect = false;
            GridListaDocumentos.Name = "GridListaDocumentos";
            GridListaDocumentos.RowHeadersVisible = false;
            GridListaDocumentos.RowTemplate.Height = 18;
            GridListaDocumentos.SelectionMode = DataGridViewSelectionMode.CellSelect;
            GridListaDocumentos.ShowCellToolTips = false;
            GridListaDocumentos.Size = new Size(884, 407);
            GridListaDocumentos.TabIndex = 131;
            GridListaDocumentos.TabStop = false;
            GridListaDocumentos.CellContentClick += GridListaDocumentos_CellContentClick;
            // 
            // CheckColumn
            // 
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = false;
            CheckColumn.DefaultCellStyle = dataGridViewCellStyle2;
            CheckColumn.FalseValue = "0";
            CheckColumn.HeaderText = "";
            CheckColumn.IndeterminateValue = "0";
            CheckColumn.Name = "CheckColumn";
            CheckColumn.TrueValue = "1";
            CheckColumn.Width = 30;
            // 
            // ColCodigo
            // 
            ColCodigo.DataPropertyName = "Cod";
            ColCodigo.HeaderText = "Codigo";
            ColCodigo.MaxInputLength = 200;
            ColCodigo.Name = "ColCodigo";
            ColCodigo.ReadOnly = true;
            ColCodigo.Resizable = DataGridViewTriState.False;
            ColCodigo.ToolTipText = "ID do Produto";
            ColCodigo.Width = 70;
            // 
            // ColDesc
            // 
            ColDesc.DataPropertyName = "xDesc";
            ColDesc.HeaderText = "Descricao";
            ColDesc.Name = "ColDesc";
            ColDesc.ReadOnly = true;
            ColDesc.ToolTipText = "Descrição do Produto";
            ColDesc.Width = 200;
            // 
            // ColUn
            // 
            ColUn.DataPropertyName = "xUnid";
            ColUn.HeaderText = "Un";
            ColUn.Name = "ColUn";
            ColUn.ReadOnly = true;
            ColUn.Resizable = DataGridViewTriState.False;
            ColUn.ToolTipText = "Unidade de Medida";
            ColUn.Width = 30;
            // 
            // ColCustoUn
            // 
            ColCustoUn.DataPropertyName = "CustoUn";
            ColCustoUn.HeaderText = "Custo Un.";
            ColCustoUn.Name = "ColCustoUn";
            ColCustoUn.ReadOnly = true;
            ColCustoUn.ToolTipText = "Custo Unitário";
            ColCustoUn.Width = 80;
            // 
            // ColMargemLucro
            // 
            ColMargemLucro.DataPropertyName = "Margem";
            ColMargemLucro.HeaderText = "Mrg %";
            ColMargemLucro.Name = "ColMargemLucro";
            ColMargemLucro.ReadOnly = true;
            ColMargemLucro.ToolTipText = "Margem de Lucro";
            ColMargemLucro.Width = 80;
            // 
            // ColPrecoUn
            // 
            ColPrecoUn.DataPropertyName = "PrecoUn";
            ColPrecoUn.HeaderText = "Preço Un";
            ColPrecoUn.Name = "ColPrecoUn";
            ColPrecoUn.ReadOnly = true;
            ColPrecoUn.ToolTipText = "Preço Unitário do Produto";
            ColPrecoUn.Width = 80;
            // 
            // colStatus
            // 
            colStatus.DataPropertyName = "cStatus";
            colStatus.HeaderText = "Status";
            colStatus.Name = "colStatus";
            colStatus.ReadOnly = true;
            // 
            // pnlBotton
            // 
            pnlBotton.Controls.Add(btnExportarDados);
            pnlBotton.Controls.Add(btnLimparLista);
            pnlBotton.Controls.Add(btnTransmitirServidor);
            pnlBotton.Dock = DockStyle.Bottom;
            pnlBotton.Location = new Point(0, 456);
            pnlBotton.Name = "pnlBotton";
            pnlBotton.Size = new Size(884, 48);
            pnlBotton.TabIndex = 134;
            // 
            // btnLimparLista
            // 
            btnLimparLista.AutoSize = true;
            btnLimparLista.Location = new Point(10, 3);
            btnLimparLista.Name = "btnLimparLista";
            btnLimparLista.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            btnLimparLista.Size = new Size(125, 41);
            btnLimparLista.TabIndex = 8;
            btnLimparLista.Values.Image = Resources.gridviewdelete;
            btnLimparLista.Values.Text = "Limpar Lista";
            btnLimparLista.Click += btnLimparLista_Click;
            // 
            // btnTransmitirServidor
            // 
            btnTransmitirServidor.AutoSize = true;
            btnTransmitirServidor.Location = new Point(139, 3);
            btnTransmitirServidor.Name = "btnTransmitirServidor";
            btnTransmitirServidor.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            btnTransmitirServidor.Size = new Size(185, 41);
            btnTransmitirServidor.TabIndex = 7;
            btnTransmitirServidor.Values.Image = Resources.ImportarCadastro;
            btnTransmitirServidor.Values.Text = "Atualizar Banco de Dados";
            btnTransmitirServidor.Click += btnTransmitirServidor_Click;
            // 
            // btnImportarExcel
            // 
            btnImportarExcel.AutoSize = true;
            btnImportarExcel.Location = new Point(3, 3);
            btnImportarExcel.Name = "btnImportarExcel";
            btnImportarExcel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            btnImportarExcel.Size = new Size(133, 41);
            btnImportarExcel.TabIndex = 2;
            btnImportarExcel.Values.Image = Resources.FileImgExcel;
            btnImportarExcel.Values.Text = "Importar Planilha";
            btnImportarExcel.Click += btnImportarExcel_Click;
            // 
            // pnlTop
            // 
            pnlTop.Controls.Add(btnBaixarModelo);
            pnlTop.Controls.Add(btnImportarExcel);
            pnlTop.Dock = DockStyle.Top;
            pnlTop.Location = new Point(0, 0);
            pnlTop.Name = "pnlTop";
            pnlTop.Size = new Size(884, 49);
            pnlTop.TabIndex = 135;
            // 
            // btnBaixarModelo
            // 
            btnBaixarModelo.AutoSize = true;
            btnBaixarModelo.Location = new Point(139, 3);
            btnBaixarModelo.Name = "btnBaixarModelo";
            btnBaixarModelo.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            btnBaixarModelo.Size = new Size(133, 41);
            btnBaixarModelo.TabIndex = 6;
            btnBaixarModelo.Values.Image = Resources.arrow_document_down_32;
            btnBaixarModelo.Values.Text = "Baixar Modelo";
            btnBaixarModelo.Click += btnBaixarModelo_Click;
            // 
            // openFileDialog1
            // 
            openFileDialog1.AddExtension = false;
            openFileDialog1.Filter = "Excel 2007 XML (*.xlsx)|*.xlsx|Excel 2007 Binary (*.xlsb)|*.xlsb|Excel 2007 Macro-enabled (*.xlsm)|*.xlsm|Excel 97/2000/2003 (*.xls)|*.xls|Excel 5.0/95 (*.xls)|*.xls";
            openFileDialog1.ReadOnlyChecked = true;
            openFileDialog1.Title = "Open Excel Worksheet";
            // 
            // btnExportarDados
            // 
            btnExportarDados.AutoSize = true;
            btnExportarDados.Location = new Point(328, 3);
            btnExportarDados.Name = "btnExportarDados";
            btnExportarDados.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            btnExportarDados.Size = new Size(104, 41);
            btnExportarDados.TabIndex = 11;
            btnExportarDados.Values.Image = Resources.arrow_document_down_32;
            btnExportarDados.Values.Text = "Exportar";
            btnExportarDados.Click += btnExportarDados_Click;
            // 
            // uiImportaServicos
            // 
            ClientSize = new Size(884, 504);
            Controls.Add(GridListaDocumentos);
            Controls.Add(pnlTop);
            Controls.Add(pnlBotton);
            Margin = new Padding(3, 2, 3, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "uiImportaServicos";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Importação de Serviços";
            Load += uiImportaProdutos_Load;
            Shown += uiImportaProdutos_Shown;
            ((System.ComponentModel.ISupportInitialize)GridListaDocumentos).EndInit();
            pnlBotton.ResumeLayout(false);
            pnlBotton.PerformLayout();
            pnlTop.ResumeLayout(false);
            pnlTop.PerformLayout();
            ResumeLayout(false);

        }
        #endregion

    }
}
