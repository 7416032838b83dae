// Third part of the typed DataSet DanfeDataSource (its .xsd is not in the repo): the members the two
// Designer halves leave out. Capa: the columns of InitClass; Item: the DANFE item lines.
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Xml.Schema;

namespace NFeDllv2.Crystal.Danfe.DataSource
{
    public partial class DanfeDataSource
    {
        public DanfeDataSource()
        {
            DataSetName = "DanfeDataSource";
            Tables.Add(Capa);
            Tables.Add(Item);
        }

        public CapaDataTable Capa { get; } = new CapaDataTable();
        public ItemDataTable Item { get; } = new ItemDataTable();

        public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs) { return Esquema(); }

        static XmlSchemaComplexType Esquema() { return new XmlSchemaComplexType { Particle = new XmlSchemaSequence { Items = { new XmlSchemaAny() } } }; }

        public partial class CapaDataTable
        {
            private DataColumn columnLogoTipo, columnBarCode, columnEmitenteRazao, columnEmitenteFantasia, columnEmitenteEndereco, columnEmitenteCidade, columnEmitenteBairro, columnEmitenteUF;
            private DataColumn columnEmitenteTel1, columnEmitenteTel2, columnChaveNfe, columnProtocoloAut, columnNaturezaOperacao, columnDestinatarioRazao, columnDestinatarioFantasia, columnDestinatarioCnpj;
            private DataColumn columnEmitenteCnpj, columnDestinatarioEndereco, columnDestinatarioBairro, columnDestinatarioCidade, columnDestinatarioCEP, columnDestinatarioUF, columnDestinatarioIE, columnEmitenteIE;
            private DataColumn columnDataEmissao, columnDataSaidaEntrada, columnHoraSaida, columnBcICMS, columnVrICMS, columnBcICMS_ST, columnVrICMS_ST, columnVrProdutos;
            private DataColumn columnVrFrete, columnVrSeguro, columnVrDesconto, columnVrOutrasDespesas, columnVrIPI, columnVrTotalNota, columnTransportadorRazao, columnFreteConta;
            private DataColumn columnTransportadorCodigoANTT, columnTransportadorPlacaVeiculo, columnTransportadorUF, columnTransportadorCNPJ, columnTransportadorEndereco, columnTransportadorCidade, columnTransportadorBairro, columnTransportadorIE;
            private DataColumn columnTransportadorQTD, columnTransportadorEspecie, columnTransportadorMarca, columnTransportadorNumeracao, columnTransportadorPesoBruto, columnTransportadorPesoLiq, columnISQN_InscMunicipal, columnVrTotalServicos;
            private DataColumn columnVrBC_ISQN, columnVrISQN, columnInfoComplementar, columnCodigo, columnParcela1, columnParcela2, columnParcela3, columnParcela4;
            private DataColumn columnParcela5, columnLogoEndereco, columnDestinatarioSuframa, columnDestinatarioTelefone, columnDestinatarioIE_ST, columnNFEnro, columnNFESerie, columnEmitenteIM;
            private DataColumn columnvTotTrib, columnCanhotoValor, columnCanhotoNroFatura, columnNroNfe, columnSerieNfe, columndhRecbto, columntpNF, columnEmitenteCep;
            private DataColumn columninfCpl, columninfAdFisco, columnEmitente_IE_ST, columnVrCofins, columnVrTotalTributos, columnlblCST_CSOSN, columnTitulo1, columnTitulo2;
            private DataColumn columnTitulo3, columnTitulo4, columnTitulo5, columnTitulo6, columnTitulo7, columnTitulo8, columnTitulo9, columnTitulo10;
            private DataColumn columnTitulo11, columnTitulo12, columnTituloValor1, columnTituloValor2, columnTituloValor3, columnTituloValor4, columnTituloValor5, columnTituloValor6;
            private DataColumn columnTituloValor7, columnTituloValor8, columnTituloValor9, columnTituloValor10, columnTituloValor11, columnTituloValor12, columnTituloData1, columnTituloData2;
            private DataColumn columnTituloData3, columnTituloData4, columnTituloData5, columnTituloData6, columnTituloData7, columnTituloData8, columnTituloData9, columnTituloData10;
            private DataColumn columnTituloData11, columnTituloData12, columnFormSeguranca, columnExibeParcelas, columnvrPIS, columntpEmis, columnQrCode, columnEndEntrega_Codigo;
            private DataColumn columnEndEntrega_RazaoSocial, columnEndEntrega_CpfCnpj, columnEndEntrega_Ie, columnEndEntrega_Rua, columnEndEntrega_Bairro, columnEndEntrega_Cep, columnEndEntrega_Municipio, columnEndEntrega_UF;
            private DataColumn columnEndEntrega_Telefone, columnEndEntrega_Nro, columnEndEntrega_Complemento;

            public CapaDataTable()
            {
                TableName = "Capa";
                BeginInit();
                InitClass();
                EndInit();
            }

            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) { return Esquema(); }
        }

        public class ItemDataTable : TypedTableBase<ItemRow>
        {
            public ItemDataTable()
            {
                TableName = "Item";
                foreach (var p in typeof(ItemRow).GetProperties())
                    if (p.DeclaringType == typeof(ItemRow)) Columns.Add(p.Name, p.PropertyType);
            }

            public ItemRow NewItemRow() { return (ItemRow)NewRow(); }
            public void AddItemRow(ItemRow row) { Rows.Add(row); }
            protected override DataTable CreateInstance() { return new ItemDataTable(); }
            protected override Type GetRowType() { return typeof(ItemRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ItemRow(builder); }
        }

        public abstract class LinhaTipada : DataRow
        {
            protected LinhaTipada(DataRowBuilder builder) : base(builder) { }
            protected T G<T>([CallerMemberName] string c = null) { return IsNull(c) ? default(T) : (T)this[c]; }
            protected void S(object v, [CallerMemberName] string c = null) { this[c] = v ?? DBNull.Value; }
        }

        public class CapaRow : LinhaTipada
        {
            internal CapaRow(DataRowBuilder builder) : base(builder) { }

            // Typed access to the columns the DANFE/DAMDFE code sets; the others (Titulo11-12,
            // TituloData*, TituloValor*, EmitenteTel2) are reached by name.

            public byte[] LogoTipo { get => G<byte[]>(); set => S(value); }
            public byte[] BarCode { get => G<byte[]>(); set => S(value); }
            public string EmitenteRazao { get => G<string>(); set => S(value); }
            public string EmitenteFantasia { get => G<string>(); set => S(value); }
            public string EmitenteEndereco { get => G<string>(); set => S(value); }
            public string EmitenteCidade { get => G<string>(); set => S(value); }
            public string EmitenteBairro { get => G<string>(); set => S(value); }
            public string EmitenteUF { get => G<string>(); set => S(value); }
            public string EmitenteTel1 { get => G<string>(); set => S(value); }
            public string ChaveNfe { get => G<string>(); set => S(value); }
            public string ProtocoloAut { get => G<string>(); set => S(value); }
            public string NaturezaOperacao { get => G<string>(); set => S(value); }
            public string DestinatarioRazao { get => G<string>(); set => S(value); }
            public string DestinatarioFantasia { get => G<string>(); set => S(value); }
            public string DestinatarioCnpj { get => G<string>(); set => S(value); }
            public string EmitenteCnpj { get => G<string>(); set => S(value); }
            public string DestinatarioEndereco { get => G<string>(); set => S(value); }
            public string DestinatarioBairro { get => G<string>(); set => S(value); }
            public string DestinatarioCidade { get => G<string>(); set => S(value); }
            public string DestinatarioCEP { get => G<string>(); set => S(value); }
            public string DestinatarioUF { get => G<string>(); set => S(value); }
            public string DestinatarioIE { get => G<string>(); set => S(value); }
            public string EmitenteIE { get => G<string>(); set => S(value); }
            public string DataEmissao { get => G<string>(); set => S(value); }
            public string DataSaidaEntrada { get => G<string>(); set => S(value); }
            public string HoraSaida { get => G<string>(); set => S(value); }
            public double BcICMS { get => G<double>(); set => S(value); }
            public double VrICMS { get => G<double>(); set => S(value); }
            public double BcICMS_ST { get => G<double>(); set => S(value); }
            public double VrICMS_ST { get => G<double>(); set => S(value); }
            public double VrProdutos { get => G<double>(); set => S(value); }
            public double VrFrete { get => G<double>(); set => S(value); }
            public double VrSeguro { get => G<double>(); set => S(value); }
            public double VrDesconto { get => G<double>(); set => S(value); }
            public double VrOutrasDespesas { get => G<double>(); set => S(value); }
            public double VrIPI { get => G<double>(); set => S(value); }
            public double VrTotalNota { get => G<double>(); set => S(value); }
            public string TransportadorRazao { get => G<string>(); set => S(value); }
            public string FreteConta { get => G<string>(); set => S(value); }
            public string TransportadorCodigoANTT { get => G<string>(); set => S(value); }
            public string TransportadorPlacaVeiculo { get => G<string>(); set => S(value); }
            public string TransportadorUF { get => G<string>(); set => S(value); }
            public string TransportadorCNPJ { get => G<string>(); set => S(value); }
            public string TransportadorEndereco { get => G<string>(); set => S(value); }
            public string TransportadorCidade { get => G<string>(); set => S(value); }
            public string TransportadorBairro { get => G<string>(); set => S(value); }
            public string TransportadorIE { get => G<string>(); set => S(value); }
            public string TransportadorQTD { get => G<string>(); set => S(value); }
            public string TransportadorEspecie { get => G<string>(); set => S(value); }
            public string TransportadorMarca { get => G<string>(); set => S(value); }
            public string TransportadorNumeracao { get => G<string>(); set => S(value); }
            public string TransportadorPesoBruto { get => G<string>(); set => S(value); }
            public string TransportadorPesoLiq { get => G<string>(); set => S(value); }
            public string ISQN_InscMunicipal { get => G<string>(); set => S(value); }
            public double VrTotalServicos { get => G<double>(); set => S(value); }
            public double VrBC_ISQN { get => G<double>(); set => S(value); }
            public double VrISQN { get => G<double>(); set => S(value); }
            public string InfoComplementar { get => G<string>(); set => S(value); }
            public int Codigo { get => G<int>(); set => S(value); }
            public string Parcela1 { get => G<string>(); set => S(value); }
            public string Parcela2 { get => G<string>(); set => S(value); }
            public string Parcela3 { get => G<string>(); set => S(value); }
            public string Parcela4 { get => G<string>(); set => S(value); }
            public string Parcela5 { get => G<string>(); set => S(value); }
            public string LogoEndereco { get => G<string>(); set => S(value); }
            public string DestinatarioSuframa { get => G<string>(); set => S(value); }
            public string DestinatarioTelefone { get => G<string>(); set => S(value); }
            public string DestinatarioIE_ST { get => G<string>(); set => S(value); }
            public string NFEnro { get => G<string>(); set => S(value); }
            public string NFESerie { get => G<string>(); set => S(value); }
            public string EmitenteIM { get => G<string>(); set => S(value); }
            public double vTotTrib { get => G<double>(); set => S(value); }
            public string CanhotoValor { get => G<string>(); set => S(value); }
            public string CanhotoNroFatura { get => G<string>(); set => S(value); }
            public string NroNfe { get => G<string>(); set => S(value); }
            public string SerieNfe { get => G<string>(); set => S(value); }
            public string dhRecbto { get => G<string>(); set => S(value); }
            public string tpNF { get => G<string>(); set => S(value); }
            public string EmitenteCep { get => G<string>(); set => S(value); }
            public string infCpl { get => G<string>(); set => S(value); }
            public string infAdFisco { get => G<string>(); set => S(value); }
            public string Emitente_IE_ST { get => G<string>(); set => S(value); }
            public double VrCofins { get => G<double>(); set => S(value); }
            public double VrTotalTributos { get => G<double>(); set => S(value); }
            public string lblCST_CSOSN { get => G<string>(); set => S(value); }
            public string Titulo1 { get => G<string>(); set => S(value); }
            public string Titulo2 { get => G<string>(); set => S(value); }
            public string Titulo3 { get => G<string>(); set => S(value); }
            public string Titulo4 { get => G<string>(); set => S(value); }
            public string Titulo5 { get => G<string>(); set => S(value); }
            public string Titulo6 { get => G<string>(); set => S(value); }
            public string Titulo7 { get => G<string>(); set => S(value); }
            public string Titulo8 { get => G<string>(); set => S(value); }
            public string Titulo9 { get => G<string>(); set => S(value); }
            public string Titulo10 { get => G<string>(); set => S(value); }
            public int FormSeguranca { get => G<int>(); set => S(value); }
            public int ExibeParcelas { get => G<int>(); set => S(value); }
            public double vrPIS { get => G<double>(); set => S(value); }
            public int tpEmis { get => G<int>(); set => S(value); }
            public byte[] QrCode { get => G<byte[]>(); set => S(value); }
            public string EndEntrega_Codigo { get => G<string>(); set => S(value); }
            public string EndEntrega_RazaoSocial { get => G<string>(); set => S(value); }
            public string EndEntrega_CpfCnpj { get => G<string>(); set => S(value); }
            public string EndEntrega_Ie { get => G<string>(); set => S(value); }
            public string EndEntrega_Rua { get => G<string>(); set => S(value); }
            public string EndEntrega_Bairro { get => G<string>(); set => S(value); }
            public string EndEntrega_Cep { get => G<string>(); set => S(value); }
            public string EndEntrega_Municipio { get => G<string>(); set => S(value); }
            public string EndEntrega_UF { get => G<string>(); set => S(value); }
            public string EndEntrega_Telefone { get => G<string>(); set => S(value); }
            public string EndEntrega_Nro { get => G<string>(); set => S(value); }
            public string EndEntrega_Complemento { get => G<string>(); set => S(value); }
        }

        public class ItemRow : LinhaTipada
        {
            internal ItemRow(DataRowBuilder builder) : base(builder) { }

            public int CodigoNF { get => G<int>(); set => S(value); }
            public string CodProduto { get => G<string>(); set => S(value); }
            public string Descricao { get => G<string>(); set => S(value); }
            public string NCM { get => G<string>(); set => S(value); }
            public string CST { get => G<string>(); set => S(value); }
            public string CFOP { get => G<string>(); set => S(value); }
            public string UNID { get => G<string>(); set => S(value); }
            public string QUANT { get => G<string>(); set => S(value); }
            public double VrUnitario { get => G<double>(); set => S(value); }
            public double VrTotal { get => G<double>(); set => S(value); }
            public double VrDesconto { get => G<double>(); set => S(value); }
            public double VrBcICMS { get => G<double>(); set => S(value); }
            public double VrICMS { get => G<double>(); set => S(value); }
            public double VrIPI { get => G<double>(); set => S(value); }
            public double percICMS { get => G<double>(); set => S(value); }
            public double percIPI { get => G<double>(); set => S(value); }
            public string EAN { get => G<string>(); set => S(value); }
        }

        public class CapaRowChangeEvent : EventArgs
        {
            public CapaRowChangeEvent(CapaRow row, DataRowAction action) { Row = row; Action = action; }
            public CapaRow Row { get; }
            public DataRowAction Action { get; }
        }

        public delegate void CapaRowChangeEventHandler(object sender, CapaRowChangeEvent e);
    }
}
