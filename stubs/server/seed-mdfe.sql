-- Stand-in for the program's web server (PeldedexWEB): the company-database tables its MDF-e and DFe endpoints keep
-- (stubs/server/Mdfe.cs, Dfe.cs) and their seed, loaded by stubs/start after seed.sql. Re-running keeps existing rows.
-- web_mdfe: a manifest's content as made on the web (its status and signed XML are the program's NFE_MDFe row of the
-- same Codigo); web_dfe: the NF-e received through the SEFAZ distribution (Fiscal › DFe › Consultar Sefaz).

CREATE TABLE IF NOT EXISTS web_mdfe (
  Codigo INT NOT NULL PRIMARY KEY, Empresa INT NOT NULL, Serie INT NOT NULL DEFAULT 1, nMDF INT NOT NULL, dhEmi DATETIME NOT NULL, Chave CHAR(44),
  UFIni CHAR(2) NOT NULL, UFFim CHAR(2) NOT NULL, UFPer VARCHAR(60) NOT NULL DEFAULT '', cMunCarrega INT NOT NULL, cMunDescarga INT NOT NULL,
  chNFe VARCHAR(1000) NOT NULL, Placa VARCHAR(7) NOT NULL, UFVeic CHAR(2) NOT NULL, Tara INT NOT NULL, CapKG INT NOT NULL, Condutor VARCHAR(60) NOT NULL,
  CPFCondutor CHAR(11) NOT NULL, xProd VARCHAR(120) NOT NULL, vCarga DECIMAL(15,2) NOT NULL, qCarga DECIMAL(15,4) NOT NULL, XmlDistribuicao LONGTEXT
);
CREATE TABLE IF NOT EXISTS web_dfe (
  Codigo INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Empresa INT NOT NULL, NSU BIGINT NOT NULL, chNFe CHAR(44) NOT NULL, CNPJ VARCHAR(14), xNome VARCHAR(60),
  IE VARCHAR(14), dhEmi DATETIME NOT NULL, tpNF INT, vNF DECIMAL(15,2), nProt VARCHAR(15), cSitNFe INT, cSitConf INT NOT NULL DEFAULT 0, NrProt VARCHAR(15),
  xJust VARCHAR(255), Xml LONGTEXT, XmlEvento LONGTEXT, UNIQUE KEY (Empresa, chNFe)
);

-- three manifests of the company's own cargo, not yet transmitted (NFE_MDFe: Salvo)
INSERT IGNORE INTO web_mdfe (Codigo, Empresa, Serie, nMDF, dhEmi, UFIni, UFFim, UFPer, cMunCarrega, cMunDescarga, chNFe, Placa, UFVeic, Tara, CapKG,
  Condutor, CPFCondutor, xProd, vCarga, qCarga) VALUES
  (1, 1, 1, 1, NOW(), 'SP', 'RJ', '', 3550308, 3304557, '35240511222333000181550010000001011102030412', 'ABC1D23', 'SP', 8000, 12000,
   'JOAO DA SILVA', '12345678909', 'MERCADORIAS EM GERAL', 1500.00, 850.0000),
  (2, 1, 1, 2, NOW(), 'SP', 'RS', 'PR,SC', 3550308, 4314902, '35240511222333000181550010000001021102030428,35240511222333000181550010000001031102030433',
   'DEF4G56', 'SP', 9500, 15000, 'JOSE PEREIRA', '52998224725', 'MERCADORIAS EM GERAL', 4200.50, 2300.5000),
  (3, 1, 1, 3, NOW(), 'SP', 'MG', '', 3509502, 3106200, '35240511222333000181550010000001041102030449', 'ABC1D23', 'SP', 8000, 12000,
   'JOAO DA SILVA', '12345678909', 'MERCADORIAS EM GERAL', 980.00, 410.0000);
INSERT IGNORE INTO NFE_MDFe (Codigo, txtStatus, codStatus, cSitMDFe, txtSitMDFe) VALUES
  (1, 'Salvo', 0, 0, 'Salvo'), (2, 'Salvo', 0, 0, 'Salvo'), (3, 'Salvo', 0, 0, 'Salvo');

-- IBGE codes of some municipalities (ListaMunicipios: closing a manifest)
INSERT IGNORE INTO cad_UFs (nrUF, stUF) VALUES (31, 'MG'), (33, 'RJ'), (35, 'SP'), (41, 'PR'), (42, 'SC'), (43, 'RS');
INSERT IGNORE INTO cad_Municipios (nrMunicipio, nrUF, stMunicipio) VALUES
  (3550308, 35, 'SAO PAULO'), (3509502, 35, 'CAMPINAS'), (3548500, 35, 'SANTOS'), (3518800, 35, 'GUARULHOS'), (3543402, 35, 'RIBEIRAO PRETO'),
  (3552205, 35, 'SOROCABA'), (3549904, 35, 'SAO JOSE DOS CAMPOS'), (3534401, 35, 'OSASCO'), (3547809, 35, 'SANTO ANDRE'), (3548807, 35, 'SAO CAETANO DO SUL'),
  (3534708, 35, 'OURINHOS'), (3304557, 33, 'RIO DE JANEIRO'), (3303302, 33, 'NITEROI'), (3301702, 33, 'DUQUE DE CAXIAS'),
  (3106200, 31, 'BELO HORIZONTE'), (3170206, 31, 'UBERLANDIA'), (3136702, 31, 'JUIZ DE FORA'), (4106902, 41, 'CURITIBA'), (4113700, 41, 'LONDRINA'),
  (4115200, 41, 'MARINGA'), (4205407, 42, 'FLORIANOPOLIS'), (4209102, 42, 'JOINVILLE'), (4202404, 42, 'BLUMENAU'), (4314902, 43, 'PORTO ALEGRE'),
  (4305108, 43, 'CAXIAS DO SUL'), (4318705, 43, 'SAO LEOPOLDO');
