-- Stand-in for the program's web server (PeldedexWEB): the seed of the import and label screens, loaded by stubs/start
-- after seed.sql. Template products per kind (the lists of ObterLista) with their groups, two price tables, and the label
-- queue the web ERP fills: admin's two slab labels and operador's three product labels. Re-running keeps existing rows.
INSERT IGNORE INTO ParametrosSistema_Detalhe (Codigo, Descricao) VALUES (101, 'GRANITOS'), (102, 'CUBAS'), (103, 'FERRAMENTAS'), (104, 'SERVICOS');
INSERT IGNORE INTO Produto (Codigo, Descricao, Tipo, Grupo, MetricaTxt, stNcm, CodigoRef, Filial, Custo, Margem, Preco) VALUES
  (101, 'GRANITO PRETO SAO GABRIEL 2CM', 1, 101, 'M2', '68022300', '', 1, 180, 50, 270),
  (102, 'CUBA INOX 40X34', 4, 102, 'UN', '73241000', '7891234567895', 1, 95, 60, 152),
  (103, 'DISCO DIAMANTADO 110MM', 3, 103, 'UN', '68042211', '', 1, 40, 0, 0),
  (104, 'POLIMENTO DE BORDA RETA', 8, 104, 'ML', '', '', 1, 12, 100, 24),
  (105, 'INSTALACAO EM OBRA', 7, 104, 'UN', '', '', 1, 150, 40, 210);
INSERT IGNORE INTO TabelaPrecos (Codigo, Descricao) VALUES (1, 'TABELA VAREJO'), (2, 'TABELA ATACADO');
INSERT IGNORE INTO TabelaPrecos_Produto (CodTabela, CodProduto, Preco, Margem) VALUES (1, 101, 290, 61), (2, 101, 250, 39);
INSERT IGNORE INTO Etiquetas (Id, Data, Tipo, CodUsuario, Usuario, IsTermica, Codigo, BarCode, Descricao1, Descricao2, Descricao3, Descricao4) VALUES
  (1, '2024-05-10 09:30:00', 1, 1, 'ADMINISTRADOR', 1, 'CH000101', 'CH000101', 'GRANITO PRETO SAO GABRIEL', '3,10 X 1,85', 'LOTE 2024-18', 'CHAPA 1/2'),
  (2, '2024-05-10 09:30:00', 1, 1, 'ADMINISTRADOR', 1, 'CH000102', 'CH000102', 'GRANITO PRETO SAO GABRIEL', '3,05 X 1,80', 'LOTE 2024-18', 'CHAPA 2/2'),
  (3, '2024-05-11 14:00:00', 0, 2, 'OPERADOR', 0, '102', '', 'CUBA INOX 40X34', 'R$ 152,00', 'CUBAS', ''),
  (4, '2024-05-11 14:00:00', 0, 2, 'OPERADOR', 0, '103', '', 'DISCO DIAMANTADO 110MM', 'R$ 40,00', 'FERRAMENTAS', ''),
  (5, '2024-05-11 14:00:00', 0, 2, 'OPERADOR', 0, '101', '', 'GRANITO PRETO SAO GABRIEL 2CM', 'R$ 270,00 / M2', 'GRANITOS', '');
