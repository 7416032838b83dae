using System;

namespace Peldedex.ClassesApoio
{
    #region DELEGATE

    /// <summary>
    /// Delegate para informar inicio de thread do SplashEvent.
    /// </summary>
    /// <param name="min">Valor minimo do progressBar</param>
    /// <param name="max">Valor maximo do progressBar</param>
    public delegate void EventStartSplash(int min, int max);

    /// <summary>
    /// Delegate para informar progresso do thread do SplashEvent.
    /// </summary>
    /// <param name="pos">Valor da posição do Progresso</param>
    public delegate void EventProgressSplash(int pos, object args);

    /// <summary>
    /// Delegate para informar fim do thread do SplashEvent.
    /// </summary>
    public delegate void EventEndSplash();

    /// <summary>
    /// Delegate para informar erro do thread do SplashEvent.
    /// </summary>
    /// <param name="Erro">Mensagem do erro.</param>
    public delegate void EventErrorSplash(string Error, string Title, bool isFatalError);
    #endregion

    #region INTERFACE

    /// <summary>
    /// With no access modifier this interface is internal to the assembly. Each method's parameters
    /// match the matching DataGridView event, so an implementation can be subscribed to the grid
    /// directly.
    /// </summary>
    interface IDataGridView
    {
        void EventoCellContentClick(Object sender, System.Windows.Forms.DataGridViewCellEventArgs e);
        void EventoCellBeginEdit(Object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e);
        void EventoEditingControlShowing(Object sender, System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e);
        void EventoCellEndEdit(Object sender, System.Windows.Forms.DataGridViewCellEventArgs e);
    }

    #endregion

    /// <summary>
    /// No member sets a number, so LoadList is 0 and is the default value. Reordering the members
    /// changes every number after the moved one.
    /// </summary>
    public enum ThreadName { LoadList, Splash, Connection, Update, Import}
}
