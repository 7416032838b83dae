namespace NFe.ConvertTxt
{
    /// <summary>Tipos de evento: o valor é o código tpEvento da SEFAZ.</summary>
    public enum tpEventos
    {
        CartaCorrecao = 110110,
        Cancelamento = 110111,
        EncerramentoMDFe = 110112,
        IncluirCondutor = 110114,
        EventoEpec = 110140,
        ManifestaDest_Confirmacao = 210200,
        ManifestaDest_Ciencia = 210210,
        ManifestaDest_Desconhecimento = 210220,
        ManifestaDest_NaoRealizada = 210240,
        RegistroPassagem = 310620,
        RegistroPassagem_BRid = 510620
    }

    /// <summary>ide/tpNF.</summary>
    public enum TpcnTipoNFe { tnEntrada = 0, tnSaida = 1 }

    /// <summary>tpAutor do evento EPEC.</summary>
    public enum TpcnTipoAutor { taEmpresaEmitente = 1 }
}
