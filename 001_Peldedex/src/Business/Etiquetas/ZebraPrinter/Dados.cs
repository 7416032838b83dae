using System;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Peldedex.Business.Etiquetas.ZebraPrinter
{
    /// <summary>
    /// Typed DataSet of the label reports (written by hand; its .xsd is not in the repo): the
    /// Etiqueta table, one column per property of EtiquetaRow.
    /// </summary>
    public class Dados : DataSet
    {
        public class EtiquetaDataTable : DataTable
        {
            public EtiquetaDataTable() : base("Etiqueta")
            {
                foreach (var p in typeof(EtiquetaRow).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    Columns.Add(p.Name, p.PropertyType);
            }

            public EtiquetaRow NewEtiquetaRow() { return (EtiquetaRow)NewRow(); }
            public void AddEtiquetaRow(EtiquetaRow row) { Rows.Add(row); }
            protected override Type GetRowType() { return typeof(EtiquetaRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EtiquetaRow(builder); }
        }

        public class EtiquetaRow : DataRow
        {
            internal EtiquetaRow(DataRowBuilder builder) : base(builder) { }

            object G([CallerMemberName] string c = null) { return IsNull(c) ? null : this[c]; }
            void S(object v, [CallerMemberName] string c = null) { this[c] = v ?? DBNull.Value; }

            public string Codigo { get { return (string)G(); } set { S(value); } }
            public string Texto1 { get { return (string)G(); } set { S(value); } }
            public string Texto2 { get { return (string)G(); } set { S(value); } }
            public string Texto3 { get { return (string)G(); } set { S(value); } }
            public string Texto4 { get { return (string)G(); } set { S(value); } }
            public string Texto5 { get { return (string)G(); } set { S(value); } }
            public string Texto6 { get { return (string)G(); } set { S(value); } }
            public string Texto7 { get { return (string)G(); } set { S(value); } }
            public string Texto8 { get { return (string)G(); } set { S(value); } }
            public string Texto9 { get { return (string)G(); } set { S(value); } }
            public string Texto10 { get { return (string)G(); } set { S(value); } }
            public string Texto11 { get { return (string)G(); } set { S(value); } }
            public string Texto12 { get { return (string)G(); } set { S(value); } }
            public string Texto13 { get { return (string)G(); } set { S(value); } }
            public string Texto14 { get { return (string)G(); } set { S(value); } }
            public string Texto15 { get { return (string)G(); } set { S(value); } }
            public string Texto16 { get { return (string)G(); } set { S(value); } }
            public string Texto17 { get { return (string)G(); } set { S(value); } }
            public string Texto18 { get { return (string)G(); } set { S(value); } }
            public string Texto19 { get { return (string)G(); } set { S(value); } }
            public string Texto20 { get { return (string)G(); } set { S(value); } }
            public string Texto21 { get { return (string)G(); } set { S(value); } }
            public byte[] Imagem1 { get { return (byte[])G(); } set { S(value); } }
            public string isSimulacao { get { return (string)G(); } set { S(value); } }
        }
    }
}
