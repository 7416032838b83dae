namespace NFeDllv2.Crystal.Danfe.DataSource {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("DanfeDataSource")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class DanfeDataSource : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class CapaDataTable : global::System.Data.TypedTableBase<CapaRow> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            private void InitClass() {
                this.columnLogoTipo = new global::System.Data.DataColumn("LogoTipo", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogoTipo);
                this.columnBarCode = new global::System.Data.DataColumn("BarCode", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarCode);
                this.columnEmitenteRazao = new global::System.Data.DataColumn("EmitenteRazao", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteRazao);
                this.columnEmitenteFantasia = new global::System.Data.DataColumn("EmitenteFantasia", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteFantasia);
                this.columnEmitenteEndereco = new global::System.Data.DataColumn("EmitenteEndereco", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteEndereco);
                this.columnEmitenteCidade = new global::System.Data.DataColumn("EmitenteCidade", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteCidade);
                this.columnEmitenteBairro = new global::System.Data.DataColumn("EmitenteBairro", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteBairro);
                this.columnEmitenteUF = new global::System.Data.DataColumn("EmitenteUF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteUF);
                this.columnEmitenteTel1 = new global::System.Data.DataColumn("EmitenteTel1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteTel1);
                this.columnEmitenteTel2 = new global::System.Data.DataColumn("EmitenteTel2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteTel2);
                this.columnChaveNfe = new global::System.Data.DataColumn("ChaveNfe", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChaveNfe);
                this.columnProtocoloAut = new global::System.Data.DataColumn("ProtocoloAut", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProtocoloAut);
                this.columnNaturezaOperacao = new global::System.Data.DataColumn("NaturezaOperacao", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNaturezaOperacao);
                this.columnDestinatarioRazao = new global::System.Data.DataColumn("DestinatarioRazao", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioRazao);
                this.columnDestinatarioFantasia = new global::System.Data.DataColumn("DestinatarioFantasia", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioFantasia);
                this.columnDestinatarioCnpj = new global::System.Data.DataColumn("DestinatarioCnpj", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioCnpj);
                this.columnEmitenteCnpj = new global::System.Data.DataColumn("EmitenteCnpj", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteCnpj);
                this.columnDestinatarioEndereco = new global::System.Data.DataColumn("DestinatarioEndereco", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioEndereco);
                this.columnDestinatarioBairro = new global::System.Data.DataColumn("DestinatarioBairro", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioBairro);
                this.columnDestinatarioCidade = new global::System.Data.DataColumn("DestinatarioCidade", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioCidade);
                this.columnDestinatarioCEP = new global::System.Data.DataColumn("DestinatarioCEP", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioCEP);
                this.columnDestinatarioUF = new global::System.Data.DataColumn("DestinatarioUF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioUF);
                this.columnDestinatarioIE = new global::System.Data.DataColumn("DestinatarioIE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioIE);
                this.columnEmitenteIE = new global::System.Data.DataColumn("EmitenteIE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteIE);
                this.columnDataEmissao = new global::System.Data.DataColumn("DataEmissao", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataEmissao);
                this.columnDataSaidaEntrada = new global::System.Data.DataColumn("DataSaidaEntrada", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSaidaEntrada);
                this.columnHoraSaida = new global::System.Data.DataColumn("HoraSaida", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoraSaida);
                this.columnBcICMS = new global::System.Data.DataColumn("BcICMS", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBcICMS);
                this.columnVrICMS = new global::System.Data.DataColumn("VrICMS", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrICMS);
                this.columnBcICMS_ST = new global::System.Data.DataColumn("BcICMS_ST", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBcICMS_ST);
                this.columnVrICMS_ST = new global::System.Data.DataColumn("VrICMS_ST", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrICMS_ST);
                this.columnVrProdutos = new global::System.Data.DataColumn("VrProdutos", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrProdutos);
                this.columnVrFrete = new global::System.Data.DataColumn("VrFrete", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrFrete);
                this.columnVrSeguro = new global::System.Data.DataColumn("VrSeguro", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrSeguro);
                this.columnVrDesconto = new global::System.Data.DataColumn("VrDesconto", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrDesconto);
                this.columnVrOutrasDespesas = new global::System.Data.DataColumn("VrOutrasDespesas", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrOutrasDespesas);
                this.columnVrIPI = new global::System.Data.DataColumn("VrIPI", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrIPI);
                this.columnVrTotalNota = new global::System.Data.DataColumn("VrTotalNota", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrTotalNota);
                this.columnTransportadorRazao = new global::System.Data.DataColumn("TransportadorRazao", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorRazao);
                this.columnFreteConta = new global::System.Data.DataColumn("FreteConta", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFreteConta);
                this.columnTransportadorCodigoANTT = new global::System.Data.DataColumn("TransportadorCodigoANTT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorCodigoANTT);
                this.columnTransportadorPlacaVeiculo = new global::System.Data.DataColumn("TransportadorPlacaVeiculo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorPlacaVeiculo);
                this.columnTransportadorUF = new global::System.Data.DataColumn("TransportadorUF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorUF);
                this.columnTransportadorCNPJ = new global::System.Data.DataColumn("TransportadorCNPJ", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorCNPJ);
                this.columnTransportadorEndereco = new global::System.Data.DataColumn("TransportadorEndereco", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorEndereco);
                this.columnTransportadorCidade = new global::System.Data.DataColumn("TransportadorCidade", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorCidade);
                this.columnTransportadorBairro = new global::System.Data.DataColumn("TransportadorBairro", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorBairro);
                this.columnTransportadorIE = new global::System.Data.DataColumn("TransportadorIE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorIE);
                this.columnTransportadorQTD = new global::System.Data.DataColumn("TransportadorQTD", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorQTD);
                this.columnTransportadorEspecie = new global::System.Data.DataColumn("TransportadorEspecie", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorEspecie);
                this.columnTransportadorMarca = new global::System.Data.DataColumn("TransportadorMarca", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorMarca);
                this.columnTransportadorNumeracao = new global::System.Data.DataColumn("TransportadorNumeracao", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorNumeracao);
                this.columnTransportadorPesoBruto = new global::System.Data.DataColumn("TransportadorPesoBruto", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorPesoBruto);
                this.columnTransportadorPesoLiq = new global::System.Data.DataColumn("TransportadorPesoLiq", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTransportadorPesoLiq);
                this.columnISQN_InscMunicipal = new global::System.Data.DataColumn("ISQN_InscMunicipal", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnISQN_InscMunicipal);
                this.columnVrTotalServicos = new global::System.Data.DataColumn("VrTotalServicos", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrTotalServicos);
                this.columnVrBC_ISQN = new global::System.Data.DataColumn("VrBC_ISQN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrBC_ISQN);
                this.columnVrISQN = new global::System.Data.DataColumn("VrISQN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrISQN);
                this.columnInfoComplementar = new global::System.Data.DataColumn("InfoComplementar", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInfoComplementar);
                this.columnCodigo = new global::System.Data.DataColumn("Codigo", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCodigo);
                this.columnParcela1 = new global::System.Data.DataColumn("Parcela1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParcela1);
                this.columnParcela2 = new global::System.Data.DataColumn("Parcela2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParcela2);
                this.columnParcela3 = new global::System.Data.DataColumn("Parcela3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParcela3);
                this.columnParcela4 = new global::System.Data.DataColumn("Parcela4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParcela4);
                this.columnParcela5 = new global::System.Data.DataColumn("Parcela5", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParcela5);
                this.columnLogoEndereco = new global::System.Data.DataColumn("LogoEndereco", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogoEndereco);
                this.columnDestinatarioSuframa = new global::System.Data.DataColumn("DestinatarioSuframa", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioSuframa);
                this.columnDestinatarioTelefone = new global::System.Data.DataColumn("DestinatarioTelefone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioTelefone);
                this.columnDestinatarioIE_ST = new global::System.Data.DataColumn("DestinatarioIE_ST", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinatarioIE_ST);
                this.columnNFEnro = new global::System.Data.DataColumn("NFEnro", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNFEnro);
                this.columnNFESerie = new global::System.Data.DataColumn("NFESerie", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNFESerie);
                this.columnEmitenteIM = new global::System.Data.DataColumn("EmitenteIM", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteIM);
                this.columnvTotTrib = new global::System.Data.DataColumn("vTotTrib", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnvTotTrib);
                this.columnCanhotoValor = new global::System.Data.DataColumn("CanhotoValor", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCanhotoValor);
                this.columnCanhotoNroFatura = new global::System.Data.DataColumn("CanhotoNroFatura", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCanhotoNroFatura);
                this.columnNroNfe = new global::System.Data.DataColumn("NroNfe", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNroNfe);
                this.columnSerieNfe = new global::System.Data.DataColumn("SerieNfe", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSerieNfe);
                this.columndhRecbto = new global::System.Data.DataColumn("dhRecbto", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndhRecbto);
                this.columntpNF = new global::System.Data.DataColumn("tpNF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntpNF);
                this.columnEmitenteCep = new global::System.Data.DataColumn("EmitenteCep", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitenteCep);
                this.columninfCpl = new global::System.Data.DataColumn("infCpl", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columninfCpl);
                this.columninfAdFisco = new global::System.Data.DataColumn("infAdFisco", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columninfAdFisco);
                this.columnEmitente_IE_ST = new global::System.Data.DataColumn("Emitente_IE_ST", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmitente_IE_ST);
                this.columnVrCofins = new global::System.Data.DataColumn("VrCofins", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrCofins);
                this.columnVrTotalTributos = new global::System.Data.DataColumn("VrTotalTributos", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVrTotalTributos);
                this.columnlblCST_CSOSN = new global::System.Data.DataColumn("lblCST_CSOSN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlblCST_CSOSN);
                this.columnTitulo1 = new global::System.Data.DataColumn("Titulo1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo1);
                this.columnTitulo2 = new global::System.Data.DataColumn("Titulo2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo2);
                this.columnTitulo3 = new global::System.Data.DataColumn("Titulo3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo3);
                this.columnTitulo4 = new global::System.Data.DataColumn("Titulo4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo4);
                this.columnTitulo5 = new global::System.Data.DataColumn("Titulo5", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo5);
                this.columnTitulo6 = new global::System.Data.DataColumn("Titulo6", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo6);
                this.columnTitulo7 = new global::System.Data.DataColumn("Titulo7", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo7);
                this.columnTitulo8 = new global::System.Data.DataColumn("Titulo8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo8);
                this.columnTitulo9 = new global::System.Data.DataColumn("Titulo9", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo9);
                this.columnTitulo10 = new global::System.Data.DataColumn("Titulo10", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo10);
                this.columnTitulo11 = new global::System.Data.DataColumn("Titulo11", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo11);
                this.columnTitulo12 = new global::System.Data.DataColumn("Titulo12", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitulo12);
                this.columnTituloValor1 = new global::System.Data.DataColumn("TituloValor1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor1);
                this.columnTituloValor2 = new global::System.Data.DataColumn("TituloValor2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor2);
                this.columnTituloValor3 = new global::System.Data.DataColumn("TituloValor3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor3);
                this.columnTituloValor4 = new global::System.Data.DataColumn("TituloValor4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor4);
                this.columnTituloValor5 = new global::System.Data.DataColumn("TituloValor5", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor5);
                this.columnTituloValor6 = new global::System.Data.DataColumn("TituloValor6", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor6);
                this.columnTituloValor7 = new global::System.Data.DataColumn("TituloValor7", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor7);
                this.columnTituloValor8 = new global::System.Data.DataColumn("TituloValor8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor8);
                this.columnTituloValor9 = new global::System.Data.DataColumn("TituloValor9", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor9);
                this.columnTituloValor10 = new global::System.Data.DataColumn("TituloValor10", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor10);
                this.columnTituloValor11 = new global::System.Data.DataColumn("TituloValor11", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor11);
                this.columnTituloValor12 = new global::System.Data.DataColumn("TituloValor12", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloValor12);
                this.columnTituloData1 = new global::System.Data.DataColumn("TituloData1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData1);
                this.columnTituloData2 = new global::System.Data.DataColumn("TituloData2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData2);
                this.columnTituloData3 = new global::System.Data.DataColumn("TituloData3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData3);
                this.columnTituloData4 = new global::System.Data.DataColumn("TituloData4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData4);
                this.columnTituloData5 = new global::System.Data.DataColumn("TituloData5", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData5);
                this.columnTituloData6 = new global::System.Data.DataColumn("TituloData6", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData6);
                this.columnTituloData7 = new global::System.Data.DataColumn("TituloData7", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData7);
                this.columnTituloData8 = new global::System.Data.DataColumn("TituloData8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData8);
                this.columnTituloData9 = new global::System.Data.DataColumn("TituloData9", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData9);
                this.columnTituloData10 = new global::System.Data.DataColumn("TituloData10", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData10);
                this.columnTituloData11 = new global::System.Data.DataColumn("TituloData11", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData11);
                this.columnTituloData12 = new global::System.Data.DataColumn("TituloData12", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTituloData12);
                this.columnFormSeguranca = new global::System.Data.DataColumn("FormSeguranca", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormSeguranca);
                this.columnExibeParcelas = new global::System.Data.DataColumn("ExibeParcelas", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExibeParcelas);
                this.columnvrPIS = new global::System.Data.DataColumn("vrPIS", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnvrPIS);
                this.columntpEmis = new global::System.Data.DataColumn("tpEmis", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntpEmis);
                this.columnQrCode = new global::System.Data.DataColumn("QrCode", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnQrCode);
                this.columnEndEntrega_Codigo = new global::System.Data.DataColumn("EndEntrega_Codigo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_Codigo);
                this.columnEndEntrega_RazaoSocial = new global::System.Data.DataColumn("EndEntrega_RazaoSocial", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_RazaoSocial);
                this.columnEndEntrega_CpfCnpj = new global::System.Data.DataColumn("EndEntrega_CpfCnpj", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_CpfCnpj);
                this.columnEndEntrega_Ie = new global::System.Data.DataColumn("EndEntrega_Ie", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_Ie);
                this.columnEndEntrega_Rua = new global::System.Data.DataColumn("EndEntrega_Rua", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_Rua);
                this.columnEndEntrega_Bairro = new global::System.Data.DataColumn("EndEntrega_Bairro", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_Bairro);
                this.columnEndEntrega_Cep = new global::System.Data.DataColumn("EndEntrega_Cep", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_Cep);
                this.columnEndEntrega_Municipio = new global::System.Data.DataColumn("EndEntrega_Municipio", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_Municipio);
                this.columnEndEntrega_UF = new global::System.Data.DataColumn("EndEntrega_UF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_UF);
                this.columnEndEntrega_Telefone = new global::System.Data.DataColumn("EndEntrega_Telefone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_Telefone);
                this.columnEndEntrega_Nro = new global::System.Data.DataColumn("EndEntrega_Nro", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_Nro);
                this.columnEndEntrega_Complemento = new global::System.Data.DataColumn("EndEntrega_Complemento", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndEntrega_Complemento);
                this.columnBcICMS.DefaultValue = ((double)(0));
                this.columnVrICMS.DefaultValue = ((double)(0));
                this.columnBcICMS_ST.DefaultValue = ((double)(0));
                this.columnVrICMS_ST.DefaultValue = ((double)(0));
                this.columnVrProdutos.DefaultValue = ((double)(0));
                this.columnVrFrete.DefaultValue = ((double)(0));
                this.columnVrSeguro.DefaultValue = ((double)(0));
                this.columnVrDesconto.DefaultValue = ((double)(0));
                this.columnVrOutrasDespesas.DefaultValue = ((double)(0));
                this.columnVrIPI.DefaultValue = ((double)(0));
                this.columnVrTotalNota.DefaultValue = ((double)(0));
                this.columnvTotTrib.DefaultValue = ((double)(0));
                this.columnVrCofins.DefaultValue = ((double)(0));
                this.columnVrTotalTributos.DefaultValue = ((double)(0));
                this.columnFormSeguranca.DefaultValue = 0;
                this.columnExibeParcelas.DefaultValue = 0;
                this.columntpEmis.DefaultValue = 0;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public CapaRow NewCapaRow() {
                return ((CapaRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CapaRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(CapaRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CapaRowChanged != null)) {
                    this.CapaRowChanged(this, new CapaRowChangeEvent(((CapaRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CapaRowChanging != null)) {
                    this.CapaRowChanging(this, new CapaRowChangeEvent(((CapaRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CapaRowDeleted != null)) {
                    this.CapaRowDeleted(this, new CapaRowChangeEvent(((CapaRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CapaRowDeleting != null)) {
                    this.CapaRowDeleting(this, new CapaRowChangeEvent(((CapaRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void RemoveCapaRow(CapaRow row) {
                this.Rows.Remove(row);
            }
        }
    }
}

#pragma warning restore 1591
