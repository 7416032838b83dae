namespace Peldedex
{
    public enum TipoAplicacao
    {
        /// <summary>
        /// Peldedex.ClassesApoio also declares a TipoAplicacao, where Pescados is 2. The two enums
        /// are not interchangeable by number.
        /// </summary>
        Pescados = 6,
        Nenhum = 0,
        Aluminio = 5,
        B2B=3,
        Veiculos=1,
        Marmoraria = 4,
        Geper = 7

    }
}
