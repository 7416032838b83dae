namespace Peldedex.UI
{
    /// <summary>
    /// Ações disponiveis no tellavia.exe
    /// </summary>
    public enum tellaviaOpcoes
    {
        /// <summary>
        /// Values count from 0 in declaration order. Reordering changes the number each option maps
        /// to.
        /// </summary>
        opCadastro,
        opConfiguracoes,
        opDanfe,
        opLogs,
        opMunicipios,
        opServicos,
        opSobre,
        opValidarXML,
        opLogin
    }

    /// <summary>
    /// Ações disponiveis no tellaviaServico.exe
    /// </summary>
    public enum tellaviaOpcoes2
    {
        /// <summary>
        /// opRestartServico is 0 and the default value.
        /// </summary>
        opRestartServico,
        opStopServico,
        opRestartTasks
    }
}
