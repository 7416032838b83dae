/*
 * Holds the rows fed to the label reports in a DataSet, through an Etiqueta table whose rows carry
 * typed properties. The table's GetRowType and NewRowFromBuilder overrides make every row it
 * builds an EtiquetaRow, so a caller can take a row from NewEtiquetaRow, fill its properties and
 * hand it back with AddEtiquetaRow. Each property reads and writes its column through the
 * LinhaTipada base class, so the columns that CriaColunas builds and the row properties come from
 * the same type.
 */
using System;
using System.Data;
using NFeDllv2.Crystal;

namespace Peldedex.Business.Etiquetas.ZebraPrinter
{
    /// <summary>
    /// Typed DataSet of the label reports (written by hand; its .xsd is not in the repo): the
    /// Etiqueta table, one column per property of EtiquetaRow.
    /// </summary>
    public class Dados : DataSet
    {
        /// <summary>
        /// Rows are created only through this table, so every row it holds is an EtiquetaRow.
        /// </summary>
        public class EtiquetaDataTable : DataTable
        {
            /// <summary>
            /// The columns are built in the constructor, so they exist before NewEtiquetaRow can
            /// hand out a row.
            /// </summary>
            public EtiquetaDataTable() : base("Etiqueta") { LinhaTipada.CriaColunas(this, typeof(EtiquetaRow)); }

            /// <summary>
            /// The cast holds because DataTable.NewRow builds the row through NewRowFromBuilder
            /// below.
            /// </summary>
            public EtiquetaRow NewEtiquetaRow() { return (EtiquetaRow)NewRow(); }
            /// <summary>
            /// DataRowCollection.Add throws if the row already belongs to this table or to another
            /// one.
            /// </summary>
            public void AddEtiquetaRow(EtiquetaRow row) { Rows.Add(row); }
            /// <summary>
            /// Tells DataTable which row class it holds, to match the rows that NewRowFromBuilder
            /// returns.
            /// </summary>
            protected override Type GetRowType() { return typeof(EtiquetaRow); }
            /// <summary>
            /// DataTable calls this for each new row, which is how NewRow returns an EtiquetaRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EtiquetaRow(builder); }
        }

        public class EtiquetaRow : LinhaTipada
        {
            /// <summary>
            /// Internal, so rows come only from NewRowFromBuilder with the builder the table
            /// supplies.
            /// </summary>
            internal EtiquetaRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// No column name is passed, so LinhaTipada resolves the column for each property
            /// itself.
            /// </summary>
            public string Codigo { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto1 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto2 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto3 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto4 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto5 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto6 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto7 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto8 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto9 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto10 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto11 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto12 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto13 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto14 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto15 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto16 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto17 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto18 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto19 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto20 { get { return Valor<string>(); } set { SetValor(value); } }
            public string Texto21 { get { return Valor<string>(); } set { SetValor(value); } }
            /// <summary>
            /// The only binary column; every other property here is a string.
            /// </summary>
            public byte[] Imagem1 { get { return Valor<byte[]>(); } set { SetValor(value); } }
            /// <summary>
            /// Kept as text like the other columns, not as a bool.
            /// </summary>
            public string isSimulacao { get { return Valor<string>(); } set { SetValor(value); } }
        }
    }
}
