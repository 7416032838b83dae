-- Stand-in for the program's web server (PeldedexWEB): the NF-e side of its seed, loaded by stubs/start after seed.sql.
-- Six finalized, not yet transmitted NF-e (model 55, series 1, numbers 1-6) of the seeded company, issued now, to two
-- customers; GetXMLNFe (Nfe.cs) builds each note's XML from these rows. Re-running keeps existing rows.

-- files received by UploadArquivosFiscais, by company and folder relative to the program's directory
CREATE TABLE IF NOT EXISTS web_arquivo_fiscal (
  CodEmpresa INT NOT NULL, Folder VARCHAR(255) NOT NULL, Nome VARCHAR(255) NOT NULL, Xml LONGTEXT, Recebido DATETIME NOT NULL,
  PRIMARY KEY (CodEmpresa, Folder, Nome)
);

INSERT IGNORE INTO Empresa (Codigo, tipoEmpresa, descTipoEmpresa, tipoPessoa, Nome, NomeFantasia, RazaoSocial, cpfCnpj, inscRG, codPais, Pais, codUF, UF,
  codCidade, Cidade, CEP, Bairro, Rua, Numero, Email, telefone1, indIEDest, DataCadastro) VALUES
  (2, 1, 'Cliente', 2, 'CLIENTE EXEMPLO COMERCIO LTDA', 'CLIENTE EXEMPLO', 'CLIENTE EXEMPLO COMERCIO LTDA', '22333444000181', '222333444555', 1058, 'BRASIL', 35, 'SP',
   3550308, 'SAO PAULO', '01310100', 'BELA VISTA', 'AVENIDA PAULISTA', '1000', 'compras@cliente.example', '1144445555', 1, '2024-01-02'),
  (3, 1, 'Cliente', 1, 'JOAO DA SILVA', 'JOAO DA SILVA', '', '12345678909', '', 1058, 'BRASIL', 35, 'SP',
   3550308, 'SAO PAULO', '01002000', 'CENTRO', 'RUA DIREITA', '50', 'joao@cliente.example', '11955556666', 9, '2024-01-02');
INSERT IGNORE INTO Produto (Codigo, Descricao, MetricaTxt, stNcm, CodigoRef) VALUES
  (1, 'CADEIRA DE ESCRITORIO GIRATORIA', 'UN', '94013000', 'CAD-001'),
  (2, 'MESA DE ESCRITORIO 120X60', 'UN', '94033000', 'MES-120'),
  (3, 'PAPEL SULFITE A4 500 FOLHAS', 'PCT', '48025610', 'PAP-A4');
INSERT IGNORE INTO cad_TiposOperacoes (idTipoOperacao, codOpEstoque) VALUES (1, 1);
INSERT IGNORE INTO cad_NaturezasOperacoes (idCfop, idTipoOperacao, stNaturezaOperacao) VALUES (5102, 1, 'VENDA DE MERCADORIA ADQUIRIDA DE TERCEIROS');

INSERT IGNORE INTO NFE_Capa (Codigo, NroNfe, dtEmissao, ValorTotal, stStatus, flFinalizado, idEmitente, idCliente, nrModeloNF, TipoNota, NroPedido) VALUES
  (1, 1, NOW(), 1139.70, 0, 1, 1, 2, 55, 'Saída', 1),
  (2, 2, NOW(), 899.90, 0, 1, 1, 2, 55, 'Saída', 2),
  (3, 3, NOW(), 115.60, 0, 1, 1, 3, 55, 'Saída', 3),
  (4, 4, NOW(), 599.80, 0, 1, 1, 3, 55, 'Saída', 4),
  (5, 5, NOW(), 1799.70, 0, 1, 1, 2, 55, 'Saída', 5),
  (6, 6, NOW(), 57.80, 0, 1, 1, 3, 55, 'Saída', 6);
INSERT INTO NFE_Produtos (nrNotaFiscal, nrCodigoProduto, nrCfop, nrQuantidade, vrUnitario)
  SELECT * FROM (SELECT 1 n, 1 p, 5102 c, 2 q, 299.95 v UNION ALL SELECT 1, 3, 5102, 20, 26.99 UNION ALL SELECT 2, 2, 5102, 1, 899.90
    UNION ALL SELECT 3, 3, 5102, 4, 28.90 UNION ALL SELECT 4, 1, 5102, 2, 299.90
    UNION ALL SELECT 5, 2, 5102, 2, 899.85 UNION ALL SELECT 6, 3, 5102, 2, 28.90) i
  WHERE NOT EXISTS (SELECT 1 FROM NFE_Produtos WHERE nrNotaFiscal BETWEEN 1 AND 6);
-- the orders the notes came from (FuncoesNFe.AtualizarUltimaNFe writes the last authorized number back)
INSERT IGNORE INTO Documentos (Codigo, NroNotaFiscal, TitularCodigo, ClienteCodigo) VALUES (1, 0, 1, 2), (2, 0, 1, 2), (3, 0, 1, 3), (4, 0, 1, 3), (5, 0, 1, 2), (6, 0, 1, 3);
