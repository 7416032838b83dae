-- Stand-in for the program's web server (PeldedexWEB): its own tables (web_*) and the seed data, loaded by
-- stubs/start after 001_Peldedex/db/schema.sql into the same database. Re-running keeps existing rows.
-- Users (password senha123, stored as SHA-256 hex):
--   admin@empresa.example     every permission
--   operador@empresa.example  every permission but NOTAS_FISCAIS (109)
--   bloqueado@empresa.example blocked: the login is refused

CREATE TABLE IF NOT EXISTS web_empresa (
  Codigo INT NOT NULL PRIMARY KEY, Fantasia VARCHAR(150), RazaoSocial VARCHAR(150), Cnpj VARCHAR(20), Telefone VARCHAR(20), Telefone1 VARCHAR(20),
  Fax VARCHAR(20), Cep VARCHAR(10), Rua VARCHAR(150), Numero VARCHAR(20), Compl VARCHAR(100), Bairro VARCHAR(100), Cidade VARCHAR(100), UF VARCHAR(2),
  Contato VARCHAR(100), Email VARCHAR(150), DataCadastro DATETIME NOT NULL, Bloqueado TINYINT(1) NOT NULL DEFAULT 0, TipoAplicacao INT NOT NULL DEFAULT 4,
  DataValidadeChave DATETIME NULL, ChaveAcesso VARCHAR(64), codUserProprietario INT NOT NULL DEFAULT 0, VersaoSistema INT NOT NULL DEFAULT 0,
  DbServer VARCHAR(100) NOT NULL, DbName VARCHAR(64) NOT NULL, DbLogin VARCHAR(64) NOT NULL, DbPass VARCHAR(64) NOT NULL
);
CREATE TABLE IF NOT EXISTS web_usuario (
  Codigo INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Login VARCHAR(100) NOT NULL UNIQUE, Email VARCHAR(150) NOT NULL, Nome VARCHAR(100),
  SenhaSha256 CHAR(64) NOT NULL, CodigoUsuarioLocal INT NOT NULL DEFAULT 0, Telefone VARCHAR(20), Departamento VARCHAR(100),
  Bloqueado TINYINT(1) NOT NULL DEFAULT 0, Inativo TINYINT(1) NOT NULL DEFAULT 0, IsSystemAdm TINYINT(1) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS web_usuario_empresa (
  CodUsuario INT NOT NULL, CodEmpresa INT NOT NULL, IsProprietario TINYINT(1) NOT NULL DEFAULT 0, PRIMARY KEY (CodUsuario, CodEmpresa)
);
-- Permitido per code of 001_Peldedex/src/Permissao.cs; codes without a row are allowed by the program
CREATE TABLE IF NOT EXISTS web_permissao (CodUsuario INT NOT NULL, CodPermissao INT NOT NULL, Permitido TINYINT(1) NOT NULL, PRIMARY KEY (CodUsuario, CodPermissao));
-- Tipo L: login session (Credencial.Hash); B: database key of GerarChaveAcessoBD, until Expira
-- error reports of the program (Services.asmx EnviarEmailErro), for support to read
CREATE TABLE IF NOT EXISTS web_erro (Codigo INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Mensagem LONGTEXT NOT NULL, Recebido DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS web_sessao (
  Hash CHAR(64) NOT NULL PRIMARY KEY, Tipo CHAR(1) NOT NULL, CodUsuario INT NOT NULL, CodEmpresa INT NOT NULL, Criada DATETIME NOT NULL, Expira DATETIME NULL
);

INSERT IGNORE INTO web_empresa (Codigo, Fantasia, RazaoSocial, Cnpj, Telefone, Cep, Rua, Numero, Bairro, Cidade, UF, Contato, Email, DataCadastro,
  TipoAplicacao, codUserProprietario, DbServer, DbName, DbLogin, DbPass)
VALUES (1, 'EMPRESA EXEMPLO', 'EMPRESA EXEMPLO LTDA', '11.222.333/0001-81', '1133334444', '01001000', 'PRACA DA SE', '100', 'SE', 'SAO PAULO', 'SP',
  'ADMINISTRADOR', 'contato@empresa.example', '2024-01-02', 4, 1, 'localhost', 'peldedex', 'peldedex', 'peldedex');

INSERT IGNORE INTO web_usuario (Codigo, Login, Email, Nome, SenhaSha256, CodigoUsuarioLocal, Departamento, Bloqueado) VALUES
  (1, 'admin', 'admin@empresa.example', 'ADMINISTRADOR', '55a5e9e78207b4df8699d60886fa070079463547b095d1a05bc719bb4e6cd251', 1, 'DIRETORIA', 0),
  (2, 'operador', 'operador@empresa.example', 'OPERADOR', '55a5e9e78207b4df8699d60886fa070079463547b095d1a05bc719bb4e6cd251', 2, 'VENDAS', 0),
  (3, 'bloqueado', 'bloqueado@empresa.example', 'USUARIO BLOQUEADO', '55a5e9e78207b4df8699d60886fa070079463547b095d1a05bc719bb4e6cd251', 3, 'VENDAS', 1);
INSERT IGNORE INTO web_usuario_empresa (CodUsuario, CodEmpresa, IsProprietario) VALUES (1, 1, 1), (2, 1, 0), (3, 1, 0);

SET @codigos = '[2,3,5,6,8,9,10,12,13,14,15,16,17,18,19,20,21,23,24,31,32,34,35,38,39,40,42,43,44,45,46,47,48,49,50,51,52,53,54,55,56,57,58,59,62,63,66,67,68,69,72,73,74,78,79,80,81,82,83,84,85,86,87,88,89,90,91,92,93,94,95,96,104,105,106,107,109,110,111,112,113,114,115,116,117,118,119,120,500,501,502,503,504,505,507,508,509,510,511,512,513,514,515,516,517,518,519,520,521,522,523,524,525,526,527,528,529,530,531,532,533,535,536,537,538,539,540,541,542,543,544,545,546,547,548,549,550,551,552,553,554,555,556,557,558,559,560,561,562,564,565,566,567,568,569,570,571,572,573,574,575,576,577,578,579,580,581,582,583,586,587,588,589,590,591,594,595,596,597,598,599,600,601,602,603,604,605,607,608,609,610,611,613,614,615,616,617,618,619,620,621,622,623,624,625,626,627,628,630,631,632,633,634,635,636,637,638,639,640,641,643,644,645,646,647,648,649,653,654,655,656,658,659,660,661,662,664,666,667,668,669,670,671,672,673,674,675,676,677,678,679,680,681,682,683,684,685,686,687,688,689,690,691,692,693,694,695,696,697,698,699,700,701,702,703,704,705,706,707,708,709,710,711,712,713,714,715,716,717,718,719,720,721,722]';
INSERT IGNORE INTO web_permissao (CodUsuario, CodPermissao, Permitido)
  SELECT u.Codigo, j.c, IF(u.Codigo = 2 AND j.c = 109, 0, 1) FROM web_usuario u, JSON_TABLE(@codigos, '$[*]' COLUMNS (c INT PATH '$')) j WHERE u.Codigo IN (1, 2);

-- the company database's side: the company (tipoEmpresa 0 = own company), local users, parameters
INSERT IGNORE INTO Empresa (Codigo, tipoEmpresa, descTipoEmpresa, tipoPessoa, Nome, NomeFantasia, RazaoSocial, cpfCnpj, inscRG, codPais, Pais, codUF, UF,
  codCidade, Cidade, CEP, Bairro, Rua, Numero, Responsavel, Email, telefone1, Optante_SN, Optante_Simples, TipoCrt, CSOSN, CnaeFiscal, DataCadastro)
VALUES (1, 0, 'Jurídica', 2, 'EMPRESA EXEMPLO LTDA', 'EMPRESA EXEMPLO', 'EMPRESA EXEMPLO LTDA', '11222333000181', '111111111111', 1058, 'BRASIL', 35, 'SP',
  3550308, 'SAO PAULO', '01001000', 'SE', 'PRACA DA SE', '100', 'ADMINISTRADOR', 'contato@empresa.example', '1133334444', 1, 1, 1, 101, '4751201', '2024-01-02');
INSERT IGNORE INTO Usuarios (Codigo, EmailTextoPadrao) VALUES (1, '<p>Administrador<br>EMPRESA EXEMPLO LTDA</p>'), (2, '<p>Operador<br>EMPRESA EXEMPLO LTDA</p>'), (3, '');
INSERT IGNORE INTO cad_UFs (nrUF, stUF) VALUES (35, 'SP');
INSERT IGNORE INTO cad_Municipios (nrMunicipio, nrUF, stMunicipio) VALUES (3550308, 35, 'SAO PAULO');
INSERT IGNORE INTO Configuracao (Parametro, Valor) VALUES
  ('AMBIENTE', '2'), ('UNID_FEDERATIVA', '0'), ('NFE_VERSAO', '4.00'), ('GMT', '-03:00'), ('PROTOCOLO_SEGURANCA_NFE', '0'),
  ('NRO_ULT_LOTE_NFE', '0'), ('TIPO_SISTEMA', '4'), ('MODELO_DANFEC', '0'), ('MODELO_ETIQUETA_TERMICA', 'Pimaco6080'),
  ('NFE_SINCRONO', 'false'), ('NFCE_SINCRONO', 'true'), ('CSOSN', '101');
