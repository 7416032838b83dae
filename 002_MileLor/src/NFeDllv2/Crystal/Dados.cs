/*
 * Defines two typed tables, Capa and Detalhe, whose rows expose typed properties. Each table
 * builds its columns from its row type through LinhaTipada.CriaColunas. Each also overrides
 * GetRowType and NewRowFromBuilder so that NewRow creates the matching row class, which is what
 * lets the casts in NewCapaRow and NewDetalheRow succeed. Every property reads and writes through
 * Valor and SetValor of LinhaTipada.
 */
using System;
using System.Data;

namespace NFeDllv2.Crystal.Dados
{
    /// <summary>
    /// Tables of the correction letter (CC-e) report (written by hand; its .xsd is not in the
    /// repo): one column per property of the row class.
    /// </summary>
    public class CapaDataTable : DataTable
    {
        public CapaDataTable() : base("Capa") { LinhaTipada.CriaColunas(this, typeof(CapaRow)); }
        /// <summary>
        /// The new row is detached and joins the table only through AddCapaRow. Rows.Add throws if
        /// the row already belongs to a table, so each row can be added only once.
        /// </summary>
        public CapaRow NewCapaRow() { return (CapaRow)NewRow(); }
        public void AddCapaRow(CapaRow row) { Rows.Add(row); }
        protected override Type GetRowType() { return typeof(CapaRow); }
        /// <summary>
        /// DataTable calls this whenever it needs a row, for NewRow and while loading data, so
        /// every row of this table is a CapaRow.
        /// </summary>
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CapaRow(builder); }
    }

    public class DetalheDataTable : DataTable
    {
        /// <summary>
        /// Follows the same pattern as CapaDataTable, under the table name Detalhe.
        /// </summary>
        public DetalheDataTable() : base("Detalhe") { LinhaTipada.CriaColunas(this, typeof(DetalheRow)); }
        public DetalheRow NewDetalheRow() { return (DetalheRow)NewRow(); }
        public void AddDetalheRow(DetalheRow row) { Rows.Add(row); }
        protected override Type GetRowType() { return typeof(DetalheRow); }
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DetalheRow(builder); }
    }

    /// <summary>
    /// The row constructors are internal, so code outside this assembly gets rows only from the
    /// tables.
    /// </summary>
    public class CapaRow : LinhaTipada
    {
        internal CapaRow(DataRowBuilder builder) : base(builder) { }

        public int Codigo { get { return Valor<int>(); } set { SetValor(value); } }
        public string NroNfe { get { return Valor<string>(); } set { SetValor(value); } }
        public string nfModelo { get { return Valor<string>(); } set { SetValor(value); } }
        public string nfSerie { get { return Valor<string>(); } set { SetValor(value); } }
        public string stChave { get { return Valor<string>(); } set { SetValor(value); } }
        public byte[] CodigoBarrasChave { get { return Valor<byte[]>(); } set { SetValor(value); } }
        public string MesEmissao { get { return Valor<string>(); } set { SetValor(value); } }
        /// <summary>
        /// dtSaida is a DateTime, unlike the date columns of the DANFE Capa table, which are
        /// strings.
        /// </summary>
        public DateTime dtSaida { get { return Valor<DateTime>(); } set { SetValor(value); } }
        public int NroPedido { get { return Valor<int>(); } set { SetValor(value); } }
        public string NroProtocolo { get { return Valor<string>(); } set { SetValor(value); } }
        public string MotivoExclusao { get { return Valor<string>(); } set { SetValor(value); } }
        public byte[] Emitente_LogoTipo { get { return Valor<byte[]>(); } set { SetValor(value); } }
        public string Emitente_RazaoSocial { get { return Valor<string>(); } set { SetValor(value); } }
        public string Emitente_Endereço { get { return Valor<string>(); } set { SetValor(value); } }
        public string Emitente_InscEstadual { get { return Valor<string>(); } set { SetValor(value); } }
        public string Emitente_CNPJ { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_RazaoSocial { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_Fantasia { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_CNPJ { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_IE { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_SUFRAMA { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_Rua { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_Bairro { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_Municipio { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_UF { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_Cep { get { return Valor<string>(); } set { SetValor(value); } }
        public string Destinatario_Fone { get { return Valor<string>(); } set { SetValor(value); } }
    }

    /// <summary>
    /// Nothing in these two tables links a Detalhe row to a Capa row; nrNotaFiscal is an ordinary
    /// column.
    /// </summary>
    public class DetalheRow : LinhaTipada
    {
        internal DetalheRow(DataRowBuilder builder) : base(builder) { }

        public int nrNotaFiscal { get { return Valor<int>(); } set { SetValor(value); } }
        public string Observacao { get { return Valor<string>(); } set { SetValor(value); } }
    }
}
