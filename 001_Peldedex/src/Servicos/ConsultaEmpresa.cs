/*
 * Describes the ConsultaEmpresa service call, whose only parameter is the company ID given to the
 * constructor.
 */
using Peldedex.ClassesApoio;
using System;

namespace Peldedex.Servicos
{
    public class ConsultaEmpresa : Servico
    { 
        public ConsultaEmpresa(Int32 empresaID)
        {
            this.EmpresaID = empresaID;
        }

        public Int32 EmpresaID { get; set; }
        public override String CriaParametros()
        {
            // Example: an ID of 42 gives "&EmpresaID=42".
            return "&EmpresaID=" + this.EmpresaID.ToString();
        }
        public override String ServiceName { get { return "ConsultaEmpresa"; } }
    }
}
