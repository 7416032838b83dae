// Third part of the typed DataSet DanfeDataSource (its .xsd is not in the repo): the members the two
// Designer halves leave out. Capa: the columns of InitClass; Item: the DANFE item lines.
using System;
using System.Data;
using System.Xml.Schema;

namespace NFeDllv2.Crystal.Danfe.DataSource
{
    public partial class DanfeDataSource
    {
        /// <summary>
        /// The property initializers have already created both tables by the time this body runs.
        /// The body names the set, then adds Capa and Item in that order. It declares no relation
        /// between the two tables.
        /// </summary>
        public DanfeDataSource()
        {
            // DataSetName is also the root element name when the set is written as XML.
            DataSetName = "DanfeDataSource";
            // A DataTable can belong to only one DataSet, so these instances stay owned by this
            // set. The properties have no setter, so the tables cannot be swapped afterwards.
            Tables.Add(Capa);
            Tables.Add(Item);
        }

        /// <summary>
        /// Created once per data set; the CapaDataTable constructor fills in its columns by calling
        /// InitClass.
        /// </summary>
        public CapaDataTable Capa { get; } = new CapaDataTable();
        /// <summary>
        /// ItemDataTable builds its columns from the ItemRow type when it is constructed.
        /// </summary>
        public ItemDataTable Item { get; } = new ItemDataTable();

        /// <summary>
        /// The schema set argument is ignored and nothing is added to it. The result is the open
        /// sequence from Esquema, so anything asking for the typed schema sees content of any kind
        /// allowed.
        /// </summary>
        public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs) { return Esquema(); }

        /// <summary>
        /// Builds a complex type whose single sequence holds one xs:any particle. A new object is
        /// made on every call, and this is shared by the data set's and the Capa table's schema
        /// methods.
        /// </summary>
        static XmlSchemaComplexType Esquema() { return new XmlSchemaComplexType { Particle = new XmlSchemaSequence { Items = { new XmlSchemaAny() } } }; }

        public partial class CapaDataTable
        {
            /// <summary>
            /// Column references for Capa, one field per column. They include columns that CapaRow
            /// gives no property to, such as EmitenteTel2 and the TituloValor and TituloData
            /// groups.
            /// </summary>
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
                // Capa is also the element name each row gets when the data set is written as XML.
                TableName = "Capa";
                // BeginInit and EndInit bracket InitClass, so the table defers its constraint and
                // expression checks until every column is in place.
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Returns the same open xs:any type as the data set's schema method.
            /// </summary>
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) { return Esquema(); }
        }

        /// <summary>
        /// Unlike Capa, this table takes its columns from the ItemRow type at construction and not
        /// from InitClass. Deriving from TypedTableBase gives typed enumeration over ItemRow.
        /// </summary>
        public class ItemDataTable : TypedTableBase<ItemRow>
        {
            public ItemDataTable()
            {
                TableName = "Item";
                // The columns come from typeof(ItemRow), the same type that GetRowType reports and
                // NewRowFromBuilder creates.
                LinhaTipada.CriaColunas(this, typeof(ItemRow));
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder always creates an ItemRow. The row stays
            /// detached until AddItemRow is called.
            /// </summary>
            public ItemRow NewItemRow() { return (ItemRow)NewRow(); }
            /// <summary>
            /// Rows.Add throws for a row that already belongs to a table, so each row is added
            /// once.
            /// </summary>
            public void AddItemRow(ItemRow row) { Rows.Add(row); }
            /// <summary>
            /// Clone and Copy create the new table through CreateInstance, which here returns a
            /// fresh ItemDataTable whose constructor has already built its columns.
            /// </summary>
            protected override DataTable CreateInstance() { return new ItemDataTable(); }
            protected override Type GetRowType() { return typeof(ItemRow); }
            /// <summary>
            /// Together with GetRowType, this makes every row the table creates an ItemRow, whether
            /// it comes from NewRow or from loading data.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ItemRow(builder); }
        }

        /// <summary>
        /// Because it is nested inside DanfeDataSource, this is a different type from the CapaRow
        /// of the correction letter tables in NFeDllv2.Crystal.Dados.
        /// </summary>
        public class CapaRow : LinhaTipada
        {
            /// <summary>
            /// Internal, so code outside this assembly can obtain rows only from a table.
            /// </summary>
            internal CapaRow(DataRowBuilder builder) : base(builder) { }

            // Typed access to the columns the DANFE/DAMDFE code sets; the others (Titulo11-12,
            // TituloData*, TituloValor*, EmitenteTel2) are reached by name.

            public byte[] LogoTipo { get => Valor<byte[]>(); set => SetValor(value); }
            public byte[] BarCode { get => Valor<byte[]>(); set => SetValor(value); }
            public string EmitenteRazao { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteFantasia { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteEndereco { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteCidade { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteBairro { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteUF { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteTel1 { get => Valor<string>(); set => SetValor(value); }
            public string ChaveNfe { get => Valor<string>(); set => SetValor(value); }
            public string ProtocoloAut { get => Valor<string>(); set => SetValor(value); }
            public string NaturezaOperacao { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioRazao { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioFantasia { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioCnpj { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteCnpj { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioEndereco { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioBairro { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioCidade { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioCEP { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioUF { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioIE { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteIE { get => Valor<string>(); set => SetValor(value); }
            /// <summary>
            /// Dates and the exit time are strings, so they hold whatever text is set; the table
            /// does not parse them as dates.
            /// </summary>
            public string DataEmissao { get => Valor<string>(); set => SetValor(value); }
            public string DataSaidaEntrada { get => Valor<string>(); set => SetValor(value); }
            public string HoraSaida { get => Valor<string>(); set => SetValor(value); }
            /// <summary>
            /// Monetary columns such as this one are double, not decimal, so they hold binary
            /// approximations; 0.1, for example, is not stored exactly.
            /// </summary>
            public double BcICMS { get => Valor<double>(); set => SetValor(value); }
            public double VrICMS { get => Valor<double>(); set => SetValor(value); }
            public double BcICMS_ST { get => Valor<double>(); set => SetValor(value); }
            public double VrICMS_ST { get => Valor<double>(); set => SetValor(value); }
            public double VrProdutos { get => Valor<double>(); set => SetValor(value); }
            public double VrFrete { get => Valor<double>(); set => SetValor(value); }
            public double VrSeguro { get => Valor<double>(); set => SetValor(value); }
            public double VrDesconto { get => Valor<double>(); set => SetValor(value); }
            public double VrOutrasDespesas { get => Valor<double>(); set => SetValor(value); }
            public double VrIPI { get => Valor<double>(); set => SetValor(value); }
            public double VrTotalNota { get => Valor<double>(); set => SetValor(value); }
            public string TransportadorRazao { get => Valor<string>(); set => SetValor(value); }
            public string FreteConta { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorCodigoANTT { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorPlacaVeiculo { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorUF { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorCNPJ { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorEndereco { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorCidade { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorBairro { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorIE { get => Valor<string>(); set => SetValor(value); }
            /// <summary>
            /// Transport quantity and weights are strings, unlike the monetary columns, so they
            /// keep whatever formatting was set.
            /// </summary>
            public string TransportadorQTD { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorEspecie { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorMarca { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorNumeracao { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorPesoBruto { get => Valor<string>(); set => SetValor(value); }
            public string TransportadorPesoLiq { get => Valor<string>(); set => SetValor(value); }
            public string ISQN_InscMunicipal { get => Valor<string>(); set => SetValor(value); }
            public double VrTotalServicos { get => Valor<double>(); set => SetValor(value); }
            public double VrBC_ISQN { get => Valor<double>(); set => SetValor(value); }
            public double VrISQN { get => Valor<double>(); set => SetValor(value); }
            public string InfoComplementar { get => Valor<string>(); set => SetValor(value); }
            /// <summary>
            /// Codigo is an int, as is ItemRow.CodigoNF. Matching Item lines to their Capa row is
            /// left to whoever reads the data set, since no relation is declared.
            /// </summary>
            public int Codigo { get => Valor<int>(); set => SetValor(value); }
            public string Parcela1 { get => Valor<string>(); set => SetValor(value); }
            public string Parcela2 { get => Valor<string>(); set => SetValor(value); }
            public string Parcela3 { get => Valor<string>(); set => SetValor(value); }
            public string Parcela4 { get => Valor<string>(); set => SetValor(value); }
            public string Parcela5 { get => Valor<string>(); set => SetValor(value); }
            public string LogoEndereco { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioSuframa { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioTelefone { get => Valor<string>(); set => SetValor(value); }
            public string DestinatarioIE_ST { get => Valor<string>(); set => SetValor(value); }
            public string NFEnro { get => Valor<string>(); set => SetValor(value); }
            public string NFESerie { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteIM { get => Valor<string>(); set => SetValor(value); }
            public double vTotTrib { get => Valor<double>(); set => SetValor(value); }
            public string CanhotoValor { get => Valor<string>(); set => SetValor(value); }
            public string CanhotoNroFatura { get => Valor<string>(); set => SetValor(value); }
            /// <summary>
            /// NroNfe and SerieNfe are strings, as are NFEnro and NFESerie above. The two pairs are
            /// separate columns and are set independently.
            /// </summary>
            public string NroNfe { get => Valor<string>(); set => SetValor(value); }
            public string SerieNfe { get => Valor<string>(); set => SetValor(value); }
            public string dhRecbto { get => Valor<string>(); set => SetValor(value); }
            public string tpNF { get => Valor<string>(); set => SetValor(value); }
            public string EmitenteCep { get => Valor<string>(); set => SetValor(value); }
            public string infCpl { get => Valor<string>(); set => SetValor(value); }
            public string infAdFisco { get => Valor<string>(); set => SetValor(value); }
            public string Emitente_IE_ST { get => Valor<string>(); set => SetValor(value); }
            public double VrCofins { get => Valor<double>(); set => SetValor(value); }
            public double VrTotalTributos { get => Valor<double>(); set => SetValor(value); }
            public string lblCST_CSOSN { get => Valor<string>(); set => SetValor(value); }
            public string Titulo1 { get => Valor<string>(); set => SetValor(value); }
            public string Titulo2 { get => Valor<string>(); set => SetValor(value); }
            public string Titulo3 { get => Valor<string>(); set => SetValor(value); }
            public string Titulo4 { get => Valor<string>(); set => SetValor(value); }
            public string Titulo5 { get => Valor<string>(); set => SetValor(value); }
            public string Titulo6 { get => Valor<string>(); set => SetValor(value); }
            public string Titulo7 { get => Valor<string>(); set => SetValor(value); }
            public string Titulo8 { get => Valor<string>(); set => SetValor(value); }
            public string Titulo9 { get => Valor<string>(); set => SetValor(value); }
            public string Titulo10 { get => Valor<string>(); set => SetValor(value); }
            public int FormSeguranca { get => Valor<int>(); set => SetValor(value); }
            public int ExibeParcelas { get => Valor<int>(); set => SetValor(value); }
            public double vrPIS { get => Valor<double>(); set => SetValor(value); }
            public int tpEmis { get => Valor<int>(); set => SetValor(value); }
            /// <summary>
            /// QrCode is byte[], like LogoTipo and BarCode, so it takes binary content rather than
            /// text.
            /// </summary>
            public byte[] QrCode { get => Valor<byte[]>(); set => SetValor(value); }
            /// <summary>
            /// The EndEntrega_ group ends the row, and every column in it is a string, the code
            /// included.
            /// </summary>
            public string EndEntrega_Codigo { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_RazaoSocial { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_CpfCnpj { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_Ie { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_Rua { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_Bairro { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_Cep { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_Municipio { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_UF { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_Telefone { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_Nro { get => Valor<string>(); set => SetValor(value); }
            public string EndEntrega_Complemento { get => Valor<string>(); set => SetValor(value); }
        }

        public class ItemRow : LinhaTipada
        {
            /// <summary>
            /// Internal, as for CapaRow; rows come from NewItemRow or from loading data.
            /// </summary>
            internal ItemRow(DataRowBuilder builder) : base(builder) { }

            public int CodigoNF { get => Valor<int>(); set => SetValor(value); }
            public string CodProduto { get => Valor<string>(); set => SetValor(value); }
            public string Descricao { get => Valor<string>(); set => SetValor(value); }
            public string NCM { get => Valor<string>(); set => SetValor(value); }
            public string CST { get => Valor<string>(); set => SetValor(value); }
            public string CFOP { get => Valor<string>(); set => SetValor(value); }
            public string UNID { get => Valor<string>(); set => SetValor(value); }
            /// <summary>
            /// QUANT is a string while the unit price and the totals are doubles, so these classes
            /// do no arithmetic with the quantity.
            /// </summary>
            public string QUANT { get => Valor<string>(); set => SetValor(value); }
            public double VrUnitario { get => Valor<double>(); set => SetValor(value); }
            public double VrTotal { get => Valor<double>(); set => SetValor(value); }
            public double VrDesconto { get => Valor<double>(); set => SetValor(value); }
            public double VrBcICMS { get => Valor<double>(); set => SetValor(value); }
            public double VrICMS { get => Valor<double>(); set => SetValor(value); }
            public double VrIPI { get => Valor<double>(); set => SetValor(value); }
            /// <summary>
            /// The percentages are plain doubles, and their scale, such as 18 or 0.18, is whatever
            /// the caller stores.
            /// </summary>
            public double percICMS { get => Valor<double>(); set => SetValor(value); }
            public double percIPI { get => Valor<double>(); set => SetValor(value); }
            /// <summary>
            /// EAN is text, so leading zeros in the code are kept.
            /// </summary>
            public string EAN { get => Valor<string>(); set => SetValor(value); }
        }

        /// <summary>
        /// Event arguments that pair a Capa row with the DataRowAction applied to it. Both values
        /// are fixed at construction and are read-only.
        /// </summary>
        public class CapaRowChangeEvent : EventArgs
        {
            public CapaRowChangeEvent(CapaRow row, DataRowAction action) { Row = row; Action = action; }
            public CapaRow Row { get; }
            public DataRowAction Action { get; }
        }

        /// <summary>
        /// The handler signature for events that carry those arguments.
        /// </summary>
        public delegate void CapaRowChangeEventHandler(object sender, CapaRowChangeEvent e);
    }
}
