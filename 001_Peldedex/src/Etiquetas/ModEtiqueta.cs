/*
 * Label models numbered implicitly by declaration order, Pimaco6080 0 through CM 19, so inserting
 * or reordering members shifts later numbers.
 */
namespace Peldedex.Etiquetas
{
    public enum ModEtiqueta
    {        Pimaco6080
        , Jalletix
        , Norrilix
        , Norrilix2
        , Rondo
        , Rendalix
        , Welralin
        , EvteDex
        , CyveRex
        , Renbezo
        , CAPITAL
        , Artesanal
        , QuaviRix
        , Valnezo
        , Albenor
        , Brirora
        , Futura
        , Pelvilio
        , BelviVan
        , CM
    }
}
