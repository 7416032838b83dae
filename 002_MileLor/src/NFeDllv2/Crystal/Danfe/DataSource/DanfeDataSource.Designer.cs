namespace NFeDllv2.Crystal.Danfe.DataSource {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DanfeDataSource : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CapaDataTable : global::System.Data.TypedTableBase<CapaRow> {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public global::System.Data.DataColumn EndEntrega_BairroColumn {
                get {
                    return this.columnEndEntrega_Bairro;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public global::System.Data.DataColumn EndEntrega_CepColumn {
                get {
                    return this.columnEndEntrega_Cep;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public global::System.Data.DataColumn EndEntrega_MunicipioColumn {
                get {
                    return this.columnEndEntrega_Municipio;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public global::System.Data.DataColumn EndEntrega_UFColumn {
                get {
                    return this.columnEndEntrega_UF;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public global::System.Data.DataColumn EndEntrega_TelefoneColumn {
                get {
                    return this.columnEndEntrega_Telefone;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public global::System.Data.DataColumn EndEntrega_NroColumn {
                get {
                    return this.columnEndEntrega_Nro;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public global::System.Data.DataColumn EndEntrega_ComplementoColumn {
                get {
                    return this.columnEndEntrega_Complemento;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public CapaRow this[int index] {
                get {
                    return ((CapaRow)(this.Rows[index]));
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event CapaRowChangeEventHandler CapaRowChanging;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event CapaRowChangeEventHandler CapaRowChanged;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event CapaRowChangeEventHandler CapaRowDeleting;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public event CapaRowChangeEventHandler CapaRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public void AddCapaRow(CapaRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            public CapaRow AddCapaRow(byte[] LogoTipo, byte[] BarCode, string EmitenteRazao, string EmitenteFantasia, string EmitenteEndereco, string EmitenteCidade, string EmitenteBairro, string EmitenteUF, string EmitenteTel1, string EmitenteTel2, string ChaveNfe, string ProtocoloAut, string NaturezaOperacao, string DestinatarioRazao, string DestinatarioFantasia, string DestinatarioCnpj, string EmitenteCnpj, string DestinatarioEndereco, string DestinatarioBairro, string DestinatarioCidade, string DestinatarioCEP, string DestinatarioUF, string DestinatarioIE, string EmitenteIE, string DataEmissao, string DataSaidaEntrada, string HoraSaida, double BcICMS, double VrICMS, double BcICMS_ST, double VrICMS_ST, double VrProdutos, double VrFrete, double VrSeguro, double VrDesconto, double VrOutrasDespesas, double VrIPI, double VrTotalNota, string TransportadorRazao, string FreteConta, string TransportadorCodigoANTT, string TransportadorPlacaVeiculo, string TransportadorUF, string TransportadorCNPJ, string TransportadorEndereco, string TransportadorCidade, string TransportadorBairro, string TransportadorIE, string TransportadorQTD, string TransportadorEspecie, string TransportadorMarca, string TransportadorNumeracao, string TransportadorPesoBruto, string TransportadorPesoLiq, string ISQN_InscMunicipal, double VrTotalServicos, double VrBC_ISQN, double VrISQN, string InfoComplementar, int Codigo, string Parcela1, string Parcela2, string Parcela3, string Parcela4, string Parcela5, string LogoEndereco, string DestinatarioSuframa, string DestinatarioTelefone, string DestinatarioIE_ST, string NFEnro, string NFESerie, string EmitenteIM, double vTotTrib, string CanhotoValor, string CanhotoNroFatura, string NroNfe, string SerieNfe, string dhRecbto, string tpNF, string EmitenteCep, string infCpl, string infAdFisco, string Emitente_IE_ST, double VrCofins, double VrTotalTributos, string lblCST_CSOSN, string Titulo1, string Titulo2, string Titulo3, string Titulo4, string Titulo5, string Titulo6, string Titulo7, string Titulo8, string Titulo9, string Titulo10, string Titulo11, string Titulo12, string TituloValor1, string TituloValor2, string TituloValor3, string TituloValor4, string TituloValor5, string TituloValor6, string TituloValor7, string TituloValor8, string TituloValor9, string TituloValor10, string TituloValor11, string TituloValor12, string TituloData1, string TituloData2, string TituloData3, string TituloData4, string TituloData5, string TituloData6, string TituloData7, string TituloData8, string TituloData9, string TituloData10, string TituloData11, string TituloData12, int FormSeguranca, int ExibeParcelas, double vrPIS, int tpEmis, byte[] QrCode, string EndEntrega_Codigo, string EndEntrega_RazaoSocial, string EndEntrega_CpfCnpj, string EndEntrega_Ie, string EndEntrega_Rua, string EndEntrega_Bairro, string EndEntrega_Cep, string EndEntrega_Municipio, string EndEntrega_UF, string EndEntrega_Telefone, string EndEntrega_Nro, string EndEntrega_Complemento) {
                CapaRow rowCapaRow = ((CapaRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LogoTipo,
                        BarCode,
                        EmitenteRazao,
                        EmitenteFantasia,
                        EmitenteEndereco,
                        EmitenteCidade,
                        EmitenteBairro,
                        EmitenteUF,
                        EmitenteTel1,
                        EmitenteTel2,
                        ChaveNfe,
                        ProtocoloAut,
                        NaturezaOperacao,
                        DestinatarioRazao,
                        DestinatarioFantasia,
                        DestinatarioCnpj,
                        EmitenteCnpj,
                        DestinatarioEndereco,
                        DestinatarioBairro,
                        DestinatarioCidade,
                        DestinatarioCEP,
                        DestinatarioUF,
                        DestinatarioIE,
                        EmitenteIE,
                        DataEmissao,
                        DataSaidaEntrada,
                        HoraSaida,
                        BcICMS,
                        VrICMS,
                        BcICMS_ST,
                        VrICMS_ST,
                        VrProdutos,
                        VrFrete,
                        VrSeguro,
                        VrDesconto,
                        VrOutrasDespesas,
                        VrIPI,
                        VrTotalNota,
                        TransportadorRazao,
                        FreteConta,
                        TransportadorCodigoANTT,
                        TransportadorPlacaVeiculo,
                        TransportadorUF,
                        TransportadorCNPJ,
                        TransportadorEndereco,
                        TransportadorCidade,
                        TransportadorBairro,
                        TransportadorIE,
                        TransportadorQTD,
                        TransportadorEspecie,
                        TransportadorMarca,
                        TransportadorNumeracao,
                        TransportadorPesoBruto,
                        TransportadorPesoLiq,
                        ISQN_InscMunicipal,
                        VrTotalServicos,
                        VrBC_ISQN,
                        VrISQN,
                        InfoComplementar,
                        Codigo,
                        Parcela1,
                        Parcela2,
                        Parcela3,
                        Parcela4,
                        Parcela5,
                        LogoEndereco,
                        DestinatarioSuframa,
                        DestinatarioTelefone,
                        DestinatarioIE_ST,
                        NFEnro,
                        NFESerie,
                        EmitenteIM,
                        vTotTrib,
                        CanhotoValor,
                        CanhotoNroFatura,
                        NroNfe,
                        SerieNfe,
                        dhRecbto,
                        tpNF,
                        EmitenteCep,
                        infCpl,
                        infAdFisco,
                        Emitente_IE_ST,
                        VrCofins,
                        VrTotalTributos,
                        lblCST_CSOSN,
                        Titulo1,
                        Titulo2,
                        Titulo3,
                        Titulo4,
                        Titulo5,
                        Titulo6,
                        Titulo7,
                        Titulo8,
                        Titulo9,
                        Titulo10,
                        Titulo11,
                        Titulo12,
                        TituloValor1,
                        TituloValor2,
                        TituloValor3,
                        TituloValor4,
                        TituloValor5,
                        TituloValor6,
                        TituloValor7,
                        TituloValor8,
                        TituloValor9,
                        TituloValor10,
                        TituloValor11,
                        TituloValor12,
                        TituloData1,
                        TituloData2,
                        TituloData3,
                        TituloData4,
                        TituloData5,
                        TituloData6,
                        TituloData7,
                        TituloData8,
                        TituloData9,
                        TituloData10,
                        TituloData11,
                        TituloData12,
                        FormSeguranca,
                        ExibeParcelas,
                        vrPIS,
                        tpEmis,
                        QrCode,
                        EndEntrega_Codigo,
                        EndEntrega_RazaoSocial,
                        EndEntrega_CpfCnpj,
                        EndEntrega_Ie,
                        EndEntrega_Rua,
                        EndEntrega_Bairro,
                        EndEntrega_Cep,
                        EndEntrega_Municipio,
                        EndEntrega_UF,
                        EndEntrega_Telefone,
                        EndEntrega_Nro,
                        EndEntrega_Complemento};
                rowCapaRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowCapaRow);
                return rowCapaRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            public override global::System.Data.DataTable Clone() {
                CapaDataTable cln = ((CapaDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CapaDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            internal void InitVars() {
                this.columnLogoTipo = base.Columns["LogoTipo"];
                this.columnBarCode = base.Columns["BarCode"];
                this.columnEmitenteRazao = base.Columns["EmitenteRazao"];
                this.columnEmitenteFantasia = base.Columns["EmitenteFantasia"];
                this.columnEmitenteEndereco = base.Columns["EmitenteEndereco"];
                this.columnEmitenteCidade = base.Columns["EmitenteCidade"];
                this.columnEmitenteBairro = base.Columns["EmitenteBairro"];
                this.columnEmitenteUF = base.Columns["EmitenteUF"];
                this.columnEmitenteTel1 = base.Columns["EmitenteTel1"];
                this.columnEmitenteTel2 = base.Columns["EmitenteTel2"];
                this.columnChaveNfe = base.Columns["ChaveNfe"];
                this.columnProtocoloAut = base.Columns["ProtocoloAut"];
                this.columnNaturezaOperacao = base.Columns["NaturezaOperacao"];
                this.columnDestinatarioRazao = base.Columns["DestinatarioRazao"];
                this.columnDestinatarioFantasia = base.Columns["DestinatarioFantasia"];
                this.columnDestinatarioCnpj = base.Columns["DestinatarioCnpj"];
                this.columnEmitenteCnpj = base.Columns["EmitenteCnpj"];
                this.columnDestinatarioEndereco = base.Columns["DestinatarioEndereco"];
                this.columnDestinatarioBairro = base.Columns["DestinatarioBairro"];
                this.columnDestinatarioCidade = base.Columns["DestinatarioCidade"];
                this.columnDestinatarioCEP = base.Columns["DestinatarioCEP"];
                this.columnDestinatarioUF = base.Columns["DestinatarioUF"];
                this.columnDestinatarioIE = base.Columns["DestinatarioIE"];
                this.columnEmitenteIE = base.Columns["EmitenteIE"];
                this.columnDataEmissao = base.Columns["DataEmissao"];
                this.columnDataSaidaEntrada = base.Columns["DataSaidaEntrada"];
                this.columnHoraSaida = base.Columns["HoraSaida"];
                this.columnBcICMS = base.Columns["BcICMS"];
                this.columnVrICMS = base.Columns["VrICMS"];
                this.columnBcICMS_ST = base.Columns["BcICMS_ST"];
                this.columnVrICMS_ST = base.Columns["VrICMS_ST"];
                this.columnVrProdutos = base.Columns["VrProdutos"];
                this.columnVrFrete = base.Columns["VrFrete"];
                this.columnVrSeguro = base.Columns["VrSeguro"];
                this.columnVrDesconto = base.Columns["VrDesconto"];
                this.columnVrOutrasDespesas = base.Columns["VrOutrasDespesas"];
                this.columnVrIPI = base.Columns["VrIPI"];
                this.columnVrTotalNota = base.Columns["VrTotalNota"];
                this.columnTransportadorRazao = base.Columns["TransportadorRazao"];
                this.columnFreteConta = base.Columns["FreteConta"];
                this.columnTransportadorCodigoANTT = base.Columns["TransportadorCodigoANTT"];
                this.columnTransportadorPlacaVeiculo = base.Columns["TransportadorPlacaVeiculo"];
                this.columnTransportadorUF = base.Columns["TransportadorUF"];
                this.columnTransportadorCNPJ = base.Columns["TransportadorCNPJ"];
                this.columnTransportadorEndereco = base.Columns["TransportadorEndereco"];
                this.columnTransportadorCidade = base.Columns["TransportadorCidade"];
                this.columnTransportadorBairro = base.Columns["TransportadorBairro"];
                this.columnTransportadorIE = base.Columns["TransportadorIE"];
                this.columnTransportadorQTD = base.Columns["TransportadorQTD"];
                this.columnTransportadorEspecie = base.Columns["TransportadorEspecie"];
                this.columnTransportadorMarca = base.Columns["TransportadorMarca"];
                this.columnTransportadorNumeracao = base.Columns["TransportadorNumeracao"];
                this.columnTransportadorPesoBruto = base.Columns["TransportadorPesoBruto"];
                this.columnTransportadorPesoLiq = base.Columns["TransportadorPesoLiq"];
                this.columnISQN_InscMunicipal = base.Columns["ISQN_InscMunicipal"];
                this.columnVrTotalServicos = base.Columns["VrTotalServicos"];
                this.columnVrBC_ISQN = base.Columns["VrBC_ISQN"];
                this.columnVrISQN = base.Columns["VrISQN"];
                this.columnInfoComplementar = base.Columns["InfoComplementar"];
                this.columnCodigo = base.Columns["Codigo"];
                this.columnParcela1 = base.Columns["Parcela1"];
                this.columnParcela2 = base.Columns["Parcela2"];
                this.columnParcela3 = base.Columns["Parcela3"];
                this.columnParcela4 = base.Columns["Parcela4"];
                this.columnParcela5 = base.Columns["Parcela5"];
                this.columnLogoEndereco = base.Columns["LogoEndereco"];
                this.columnDestinatarioSuframa = base.Columns["DestinatarioSuframa"];
                this.columnDestinatarioTelefone = base.Columns["DestinatarioTelefone"];
                this.columnDestinatarioIE_ST = base.Columns["DestinatarioIE_ST"];
                this.columnNFEnro = base.Columns["NFEnro"];
                this.columnNFESerie = base.Columns["NFESerie"];
                this.columnEmitenteIM = base.Columns["EmitenteIM"];
                this.columnvTotTrib = base.Columns["vTotTrib"];
                this.columnCanhotoValor = base.Columns["CanhotoValor"];
                this.columnCanhotoNroFatura = base.Columns["CanhotoNroFatura"];
                this.columnNroNfe = base.Columns["NroNfe"];
                this.columnSerieNfe = base.Columns["SerieNfe"];
                this.columndhRecbto = base.Columns["dhRecbto"];
                this.columntpNF = base.Columns["tpNF"];
                this.columnEmitenteCep = base.Columns["EmitenteCep"];
                this.columninfCpl = base.Columns["infCpl"];
                this.columninfAdFisco = base.Columns["infAdFisco"];
                this.columnEmitente_IE_ST = base.Columns["Emitente_IE_ST"];
                this.columnVrCofins = base.Columns["VrCofins"];
                this.columnVrTotalTributos = base.Columns["VrTotalTributos"];
                this.columnlblCST_CSOSN = base.Columns["lblCST_CSOSN"];
                this.columnTitulo1 = base.Columns["Titulo1"];
                this.columnTitulo2 = base.Columns["Titulo2"];
                this.columnTitulo3 = base.Columns["Titulo3"];
                this.columnTitulo4 = base.Columns["Titulo4"];
                this.columnTitulo5 = base.Columns["Titulo5"];
                this.columnTitulo6 = base.Columns["Titulo6"];
                this.columnTitulo7 = base.Columns["Titulo7"];
                this.columnTitulo8 = base.Columns["Titulo8"];
                this.columnTitulo9 = base.Columns["Titulo9"];
                this.columnTitulo10 = base.Columns["Titulo10"];
                this.columnTitulo11 = base.Columns["Titulo11"];
                this.columnTitulo12 = base.Columns["Titulo12"];
                this.columnTituloValor1 = base.Columns["TituloValor1"];
                this.columnTituloValor2 = base.Columns["TituloValor2"];
                this.columnTituloValor3 = base.Columns["TituloValor3"];
                this.columnTituloValor4 = base.Columns["TituloValor4"];
                this.columnTituloValor5 = base.Columns["TituloValor5"];
                this.columnTituloValor6 = base.Columns["TituloValor6"];
                this.columnTituloValor7 = base.Columns["TituloValor7"];
                this.columnTituloValor8 = base.Columns["TituloValor8"];
                this.columnTituloValor9 = base.Columns["TituloValor9"];
                this.columnTituloValor10 = base.Columns["TituloValor10"];
                this.columnTituloValor11 = base.Columns["TituloValor11"];
                this.columnTituloValor12 = base.Columns["TituloValor12"];
                this.columnTituloData1 = base.Columns["TituloData1"];
                this.columnTituloData2 = base.Columns["TituloData2"];
                this.columnTituloData3 = base.Columns["TituloData3"];
                this.columnTituloData4 = base.Columns["TituloData4"];
                this.columnTituloData5 = base.Columns["TituloData5"];
                this.columnTituloData6 = base.Columns["TituloData6"];
                this.columnTituloData7 = base.Columns["TituloData7"];
                this.columnTituloData8 = base.Columns["TituloData8"];
                this.columnTituloData9 = base.Columns["TituloData9"];
                this.columnTituloData10 = base.Columns["TituloData10"];
                this.columnTituloData11 = base.Columns["TituloData11"];
                this.columnTituloData12 = base.Columns["TituloData12"];
                this.columnFormSeguranca = base.Columns["FormSeguranca"];
                this.columnExibeParcelas = base.Columns["ExibeParcelas"];
                this.columnvrPIS = base.Columns["vrPIS"];
                this.columntpEmis = base.Columns["tpEmis"];
                this.columnQrCode = base.Columns["QrCode"];
                this.columnEndEntrega_Codigo = base.Columns["EndEntrega_Codigo"];
                this.columnEndEntrega_RazaoSocial = base.Columns["EndEntrega_RazaoSocial"];
                this.columnEndEntrega_CpfCnpj = base.Columns["EndEntrega_CpfCnpj"];
                this.columnEndEntrega_Ie = base.Columns["EndEntrega_Ie"];
                this.columnEndEntrega_Rua = base.Columns["EndEntrega_Rua"];
                this.columnEndEntrega_Bairro = base.Columns["EndEntrega_Bairro"];
                this.columnEndEntrega_Cep = base.Columns["EndEntrega_Cep"];
                this.columnEndEntrega_Municipio = base.Columns["EndEntrega_Municipio"];
                this.columnEndEntrega_UF = base.Columns["EndEntrega_UF"];
                this.columnEndEntrega_Telefone = base.Columns["EndEntrega_Telefone"];
                this.columnEndEntrega_Nro = base.Columns["EndEntrega_Nro"];
                this.columnEndEntrega_Complemento = base.Columns["EndEntrega_Complemento"];
            }
        }
    }
}

#pragma warning restore 1591
