using System;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace NFeDllv2.Crystal.Dados
{
    /// <summary>
    /// Tables of the correction letter (CC-e) report (written by hand; its .xsd is not in the
    /// repo): one column per property of the row class.
    /// </summary>
    public class CapaDataTable : DataTable
    {
        public CapaDataTable() : base("Capa") { LinhaTipada.CriaColunas(this, typeof(CapaRow)); }
        public CapaRow NewCapaRow() { return (CapaRow)NewRow(); }
        public void AddCapaRow(CapaRow row) { Rows.Add(row); }
        protected override Type GetRowType() { return typeof(CapaRow); }
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CapaRow(builder); }
    }

    public class DetalheDataTable : DataTable
    {
        public DetalheDataTable() : base("Detalhe") { LinhaTipada.CriaColunas(this, typeof(DetalheRow)); }
        public DetalheRow NewDetalheRow() { return (DetalheRow)NewRow(); }
        public void AddDetalheRow(DetalheRow row) { Rows.Add(row); }
        protected override Type GetRowType() { return typeof(DetalheRow); }
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DetalheRow(builder); }
    }

    public abstract class LinhaTipada : DataRow
    {
        protected LinhaTipada(DataRowBuilder builder) : base(builder) { }

        protected T G<T>([CallerMemberName] string c = null) { return IsNull(c) ? default(T) : (T)this[c]; }
        protected void S(object v, [CallerMemberName] string c = null) { this[c] = v ?? DBNull.Value; }

        internal static void CriaColunas(DataTable tabela, Type linha)
        {
            foreach (var p in linha.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                tabela.Columns.Add(p.Name, p.PropertyType);
        }
    }

    public class CapaRow : LinhaTipada
    {
        internal CapaRow(DataRowBuilder builder) : base(builder) { }

        public int Codigo { get { return G<int>(); } set { S(value); } }
        public string NroNfe { get { return G<string>(); } set { S(value); } }
        public string nfModelo { get { return G<string>(); } set { S(value); } }
        public string nfSerie { get { return G<string>(); } set { S(value); } }
        public string stChave { get { return G<string>(); } set { S(value); } }
        public byte[] CodigoBarrasChave { get { return G<byte[]>(); } set { S(value); } }
        public string MesEmissao { get { return G<string>(); } set { S(value); } }
        public DateTime dtSaida { get { return G<DateTime>(); } set { S(value); } }
        public int NroPedido { get { return G<int>(); } set { S(value); } }
        public string NroProtocolo { get { return G<string>(); } set { S(value); } }
        public string MotivoExclusao { get { return G<string>(); } set { S(value); } }
        public byte[] Emitente_LogoTipo { get { return G<byte[]>(); } set { S(value); } }
        public string Emitente_RazaoSocial { get { return G<string>(); } set { S(value); } }
        public string Emitente_Endereço { get { return G<string>(); } set { S(value); } }
        public string Emitente_InscEstadual { get { return G<string>(); } set { S(value); } }
        public string Emitente_CNPJ { get { return G<string>(); } set { S(value); } }
        public string Destinatario_RazaoSocial { get { return G<string>(); } set { S(value); } }
        public string Destinatario_Fantasia { get { return G<string>(); } set { S(value); } }
        public string Destinatario_CNPJ { get { return G<string>(); } set { S(value); } }
        public string Destinatario_IE { get { return G<string>(); } set { S(value); } }
        public string Destinatario_SUFRAMA { get { return G<string>(); } set { S(value); } }
        public string Destinatario_Rua { get { return G<string>(); } set { S(value); } }
        public string Destinatario_Bairro { get { return G<string>(); } set { S(value); } }
        public string Destinatario_Municipio { get { return G<string>(); } set { S(value); } }
        public string Destinatario_UF { get { return G<string>(); } set { S(value); } }
        public string Destinatario_Cep { get { return G<string>(); } set { S(value); } }
        public string Destinatario_Fone { get { return G<string>(); } set { S(value); } }
    }

    public class DetalheRow : LinhaTipada
    {
        internal DetalheRow(DataRowBuilder builder) : base(builder) { }

        public int nrNotaFiscal { get { return G<int>(); } set { S(value); } }
        public string Observacao { get { return G<string>(); } set { S(value); } }
    }
}
