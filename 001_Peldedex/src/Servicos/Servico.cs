using System;

namespace Peldedex.Servicos
{
    /// <summary>
    /// Base of the server services: the address is Url + ServiceName + CriaParametros(), with Url
    /// taken from the UrlServicos setting. Services of the application server override ToString
    /// (or Url) with Fn.Servidor.AppServer + "/API/" + ServiceName.
    /// </summary>
    public abstract class Servico
    {
        public abstract String ServiceName { get; }

        public virtual String Url { get { return Properties.Settings.Default.UrlServicos; } }

        public virtual String CriaParametros() { return String.Empty; }

        public override String ToString() { return Url + ServiceName + CriaParametros(); }
    }
}
