-- The company database (MariaDB, lower_case_table_names=1): only the tables and columns that the program's
-- SQL names (DalHelper/Fn.* queries and the ObjSave tables), typed as the code reads them.
-- Loaded by stubs/start; CREATE TABLE IF NOT EXISTS keeps the data of an earlier run.

CREATE TABLE IF NOT EXISTS Empresa (
  Codigo INT NOT NULL PRIMARY KEY,
  tipoEmpresa INT NOT NULL DEFAULT 0, descTipoEmpresa VARCHAR(50), tipoPessoa INT DEFAULT 2, tipoMatrizFilial INT DEFAULT 0,
  tipoCatProfissional INT DEFAULT 0, DescCatProfissional VARCHAR(100), Sigla VARCHAR(20), Nome VARCHAR(150), NomeFantasia VARCHAR(150),
  RazaoSocial VARCHAR(150), cpfCnpj VARCHAR(20), inscRG VARCHAR(20), codPais INT DEFAULT 1058, Pais VARCHAR(60), codUF INT DEFAULT 0,
  UF VARCHAR(2), codCidade INT DEFAULT 0, Cidade VARCHAR(100), CEP VARCHAR(10), Bairro VARCHAR(100), Rua VARCHAR(150), Numero VARCHAR(20),
  Compl VARCHAR(100), Responsavel VARCHAR(100), Optante_Simples INT DEFAULT 0, Taxa_Juros DECIMAL(18,4) DEFAULT 0, Tipo_Juros VARCHAR(20),
  Optante_SF INT DEFAULT 0, Optante_SE INT DEFAULT 0, MSG_Substituicao_Tributaria VARCHAR(500), MSG_Base_Reduzida VARCHAR(500),
  MSG_Isento VARCHAR(500), MSG_Suspensao VARCHAR(500), MSG_Diferimento VARCHAR(500), MSG_Outros VARCHAR(500), Serie VARCHAR(5),
  Sub_Serie VARCHAR(5), Email VARCHAR(150), Mensagem_Simples_Estadual VARCHAR(500), Mensagem_Simples_Federal VARCHAR(500),
  IRRF DECIMAL(18,4) DEFAULT 0, ISS DECIMAL(18,4) DEFAULT 0, ICMS DECIMAL(18,4) DEFAULT 0, CPP DECIMAL(18,4) DEFAULT 0, IPI DECIMAL(18,4) DEFAULT 0,
  Icms_Frete_Per DECIMAL(18,4) DEFAULT 0, Percentual_Multa_Atraso DECIMAL(18,4) DEFAULT 0, Prefixo_Codigo_Barras VARCHAR(20),
  Retem_Impostos INT DEFAULT 0, CSLL DECIMAL(18,4) DEFAULT 0, COFINS DECIMAL(18,4) DEFAULT 0, PIS DECIMAL(18,4) DEFAULT 0,
  InscricaoMunicipal VARCHAR(20), Optante_SN INT DEFAULT 0, ContatoNome VARCHAR(100), telefone1 VARCHAR(20), telefone2 VARCHAR(20),
  Observacao TEXT, TipoCnae INT DEFAULT 2, CSOSN INT DEFAULT 101, nroSeqNfe INT DEFAULT 1, ModeloNfe INT DEFAULT 55, SerieNfe INT DEFAULT 1,
  CnaeFiscal VARCHAR(10), NroUltLoteNFe INT DEFAULT 0, TipoCrt INT DEFAULT 1, FaturamentoMedio DECIMAL(18,2) DEFAULT 0, Website VARCHAR(150),
  DataCadastro DATETIME, NroPedido INT DEFAULT 0, NroOrcamento INT DEFAULT 0, NroTitulos INT DEFAULT 0, NroRomaneios INT DEFAULT 0,
  NroPedidoFornecedor INT DEFAULT 0, NroOrdemServicos INT DEFAULT 0, flSimplesNacExc INT DEFAULT 0, ObservacaoNFe TEXT,
  ModeloRelatorio INT DEFAULT 0, indIEDest INT DEFAULT 9, nroSeqNFCe INT DEFAULT 1, Atividade VARCHAR(100), TipoModTributacao INT DEFAULT 0,
  codModeloCobranca INT DEFAULT 0, ID_TOKEN_NFCE VARCHAR(10), CSC VARCHAR(40), URL_CONSULTA_NFCE VARCHAR(250),
  Telefone VARCHAR(20), FAX VARCHAR(20), ContatoTel VARCHAR(20), ContatoNome2 VARCHAR(100), ContatoTel2 VARCHAR(20), Celular VARCHAR(20),
  bloqCompra INT DEFAULT 0, Inativo INT DEFAULT 0, imgLogo LONGBLOB
);

CREATE TABLE IF NOT EXISTS Empresa_Enderecos (
  Codigo INT NOT NULL PRIMARY KEY, CodigoEmpresa INT, CodigoLocal INT, cpfCnpj VARCHAR(20), NomeFantasia VARCHAR(150), RazaoSocial VARCHAR(150),
  Rua VARCHAR(150), Numero VARCHAR(20), Compl VARCHAR(100), Bairro VARCHAR(100), CEP VARCHAR(10), Cidade VARCHAR(100), codCidade INT,
  UF VARCHAR(2), codUF INT, codPais INT, pais VARCHAR(60), inscRG VARCHAR(20), telefone1 VARCHAR(20), telefone2 VARCHAR(20),
  Celular VARCHAR(20), Email VARCHAR(150), ContatoNome VARCHAR(100), Observacao TEXT
);

CREATE TABLE IF NOT EXISTS Empresa_Contatos (
  Codigo INT NOT NULL PRIMARY KEY, Indice INT, CodigoEmpresa INT, Empresa INT, Nome VARCHAR(100), Data_Nascimento DATETIME,
  Email VARCHAR(150), Usuario INT, Fone VARCHAR(20), Departamento VARCHAR(100), Observacao TEXT
);

CREATE TABLE IF NOT EXISTS Funcionario (
  Codigo INT NOT NULL PRIMARY KEY, CodigoFuncionario INT, Foto_Funcionario LONGBLOB, Imagem_Assinatura LONGBLOB,
  Abono_Ferias_Fim DATETIME, Abono_Ferias_Ini DATETIME, Atestado_Medico_Fim DATETIME, Atestado_Medico_Ini DATETIME, Aviso_Previo DATETIME,
  Data_Admissao DATETIME, Data_Demissao DATETIME, Data_Nascimento DATETIME, Ferias_Goz_Fim DATETIME, Ferias_Goz_Ini DATETIME,
  Habilitacao_Data DATETIME, Hora_Alm_Fim DATETIME, Hora_Alm_Ini DATETIME, Hora_Fim DATETIME, Hora_Ini DATETIME,
  Venc_Exame_Admissional DATETIME, Venc_Ferias DATETIME
);

CREATE TABLE IF NOT EXISTS ListaBancos (CodigoBanco INT NOT NULL PRIMARY KEY, NomeBanco VARCHAR(100));
CREATE TABLE IF NOT EXISTS cad_UFs (nrUF INT NOT NULL PRIMARY KEY, stUF VARCHAR(2));
CREATE TABLE IF NOT EXISTS cad_Municipios (nrMunicipio INT NOT NULL PRIMARY KEY, nrUF INT, stMunicipio VARCHAR(100));

-- Indexador: last code handed out per table (ClassesApoio/Indexador.cs)
CREATE TABLE IF NOT EXISTS Indexador (Codigo INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Indice INT, Tabela VARCHAR(100));

-- Configuracao: the application parameters (Parametro -> Valor), e.g. NRO_ULT_LOTE_NFE
CREATE TABLE IF NOT EXISTS Configuracao (Parametro VARCHAR(100) NOT NULL PRIMARY KEY, Valor VARCHAR(1000));

-- permissoes: per-user settings, a BinaryFormatter ConfiguracoesUsuario (UserDefinition.cs)
CREATE TABLE IF NOT EXISTS permissoes (CodUsuario INT NOT NULL PRIMARY KEY, Configuracao LONGBLOB);
CREATE TABLE IF NOT EXISTS Usuarios (Codigo INT NOT NULL PRIMARY KEY, EmailTextoPadrao TEXT);

CREATE TABLE IF NOT EXISTS Documentos (Codigo INT NOT NULL PRIMARY KEY, NroNotaFiscal INT DEFAULT 0, TitularCodigo INT, ClienteCodigo INT);
CREATE TABLE IF NOT EXISTS Documentos_Pedidos_Nfe (IdNfe INT NOT NULL);

CREATE TABLE IF NOT EXISTS Produto (
  Codigo INT NOT NULL PRIMARY KEY, Descricao VARCHAR(250), Tipo INT DEFAULT 0, Grupo INT DEFAULT 0, MetricaTxt VARCHAR(10),
  stNcm VARCHAR(10), CodigoRef VARCHAR(60), CodigoTributacao INT DEFAULT 0
);
CREATE TABLE IF NOT EXISTS ParametrosSistema_Detalhe (Codigo INT NOT NULL PRIMARY KEY, Descricao VARCHAR(250));
CREATE TABLE IF NOT EXISTS Produto_Tributacao (Codigo INT NOT NULL PRIMARY KEY, CodigoProduto INT, Operacao INT, OptanteSimpesNacional INT);
CREATE TABLE IF NOT EXISTS cad_TiposOperacoes (idTipoOperacao INT NOT NULL PRIMARY KEY, codOpEstoque INT);
CREATE TABLE IF NOT EXISTS cad_NaturezasOperacoes (idCfop INT NOT NULL PRIMARY KEY, idTipoOperacao INT, stNaturezaOperacao VARCHAR(100));

-- NFe: invoice header, items, instalments, submission attempts, events; MDFe documents
CREATE TABLE IF NOT EXISTS NFE_Capa (
  Codigo INT NOT NULL PRIMARY KEY, NroNfe INT DEFAULT 0, dtEmissao DATETIME, ValorTotal DECIMAL(18,2) DEFAULT 0, cIdToken VARCHAR(10),
  CSC VARCHAR(40), stCodigoNf VARCHAR(10), stStatus INT DEFAULT 0, descStatus VARCHAR(100), flFinalizado INT DEFAULT 0,
  idEmitente INT DEFAULT 0, idCliente INT DEFAULT 0, idFornecedor INT DEFAULT 0, idTransportadora INT DEFAULT 0, CodEnderecoDest INT DEFAULT 0,
  Chave VARCHAR(44), stChave VARCHAR(47), stXml LONGTEXT, XmlDanfe LONGTEXT, NroProtocolo VARCHAR(50), ProtocoloNFE VARCHAR(50),
  nrModeloNF INT DEFAULT 55, TipoNota VARCHAR(5), ConsumidorCpfCnpj VARCHAR(20), nrTipoOperacao INT DEFAULT 0, CancData DATETIME,
  CancProtocolo VARCHAR(50), MotivoExclusao VARCHAR(255), NroPedido INT DEFAULT 0, NroCartaCorrecao INT DEFAULT 0, infAdFisco TEXT
);
CREATE TABLE IF NOT EXISTS NFE_Produtos (
  nrNotaFiscal INT, nrCodigoProduto INT, CodigoTributacao INT, nrCfop INT,
  nrCodigoReferencia INT, NrCodServico INT DEFAULT 0, nrQuantidade DECIMAL(18,4) DEFAULT 0, vrUnitario DECIMAL(18,4) DEFAULT 0
);
CREATE TABLE IF NOT EXISTS NFE_Duplicatas (idVenda INT, dtVencimento DATETIME);
CREATE TABLE IF NOT EXISTS NFE_Lotes (
  Codigo INT NOT NULL PRIMARY KEY, NroLote VARCHAR(250), NroNotaFiscal INT DEFAULT 0, nNF VARCHAR(20), NumeroProtocolo VARCHAR(250),
  NumeroRecibo VARCHAR(250), NroChaveNF VARCHAR(250), DataGeracao DATETIME, Mensagem VARCHAR(250), CaminhoArquivo VARCHAR(250), codStatus INT DEFAULT 0
);
CREATE TABLE IF NOT EXISTS NFE_Eventos (
  Codigo INT NOT NULL PRIMARY KEY, Data DATETIME, CodNotaFiscal INT, NroNfe INT, stChave VARCHAR(44), DescTipoEvento VARCHAR(44),
  CodTipoEvento INT, Numero INT, Sequ INT, stXml LONGTEXT, NroProtocolo VARCHAR(255), ArquivoXml VARCHAR(255), Usuario INT,
  UsuarioNome VARCHAR(100), Computador VARCHAR(100)
);
CREATE TABLE IF NOT EXISTS NFE_MDFe (
  Codigo INT NOT NULL PRIMARY KEY, XmlDanfe LONGTEXT, XmlDocumento LONGTEXT, txtStatus VARCHAR(100), codStatus INT DEFAULT 0,
  cSitMDFe INT DEFAULT 0, txtSitMDFe VARCHAR(100), dhRecbto DATETIME, tpEvento INT, nSeqEvento INT, NumeroProtocolo VARCHAR(50),
  xJust VARCHAR(255), NroProtocoloLote VARCHAR(50), NroLote INT, UrlConsulta VARCHAR(250)
);

-- values the server's imports write (stubs/server/Importacao.cs), price tables, and the label queue the web ERP fills (Etiquetas.cs)
ALTER TABLE Produto ADD COLUMN IF NOT EXISTS Filial INT DEFAULT 0, ADD COLUMN IF NOT EXISTS Custo DECIMAL(18,4) DEFAULT 0, ADD COLUMN IF NOT EXISTS Margem DECIMAL(18,4) DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Preco DECIMAL(18,4) DEFAULT 0, ADD COLUMN IF NOT EXISTS Estoque DECIMAL(18,4) DEFAULT 0, ADD COLUMN IF NOT EXISTS EstoquePadrao DECIMAL(18,4) DEFAULT 0,
  ADD COLUMN IF NOT EXISTS PercReposicao DECIMAL(18,4) DEFAULT 0, ADD COLUMN IF NOT EXISTS Moeda VARCHAR(10), ADD COLUMN IF NOT EXISTS Peso DECIMAL(18,4) DEFAULT 0, ADD COLUMN IF NOT EXISTS Marca VARCHAR(100);
CREATE TABLE IF NOT EXISTS TabelaPrecos (Codigo INT NOT NULL PRIMARY KEY, Descricao VARCHAR(100));
CREATE TABLE IF NOT EXISTS TabelaPrecos_Produto (CodTabela INT NOT NULL, CodProduto INT NOT NULL, Preco DECIMAL(18,4) DEFAULT 0, Margem DECIMAL(18,4) DEFAULT 0, PRIMARY KEY (CodTabela, CodProduto));
CREATE TABLE IF NOT EXISTS Etiquetas (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Data DATETIME NOT NULL, Tipo INT DEFAULT 0, CodUsuario INT DEFAULT 0, Usuario VARCHAR(100), Impresso INT DEFAULT 0,
  NroCopias INT DEFAULT 1, ImprimeUmaPorVez INT DEFAULT 0, IsTermica INT DEFAULT 0, Codigo VARCHAR(60), BarCode VARCHAR(60),
  Descricao1 VARCHAR(250), Descricao2 VARCHAR(250), Descricao3 VARCHAR(250), Descricao4 VARCHAR(250), Descricao5 VARCHAR(250), Descricao6 VARCHAR(250),
  Descricao7 VARCHAR(250), Descricao8 VARCHAR(250), Descricao9 VARCHAR(250), Descricao10 VARCHAR(250), Descricao11 VARCHAR(250), Descricao12 VARCHAR(250),
  Descricao13 VARCHAR(250), Descricao14 VARCHAR(250), Descricao15 VARCHAR(250), Descricao16 VARCHAR(250), Descricao17 VARCHAR(250), Descricao18 VARCHAR(250),
  Descricao19 VARCHAR(250), Descricao20 VARCHAR(250), Descricao21 VARCHAR(250)
);
