namespace Peldedex.ClassesApoio
{
    public enum TipoAplicacao
    {
        /// <summary>
        /// Pescados here is 2, unlike 6 in Peldedex.TipoAplicacao. Converting between the two by
        /// number mixes them up.
        /// </summary>
        Pescados = 2,
        Nfe = 1
    }
}
