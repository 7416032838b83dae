using System;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace NFeDllv2.Crystal
{
    /// <summary>
    /// Row of a typed table written by hand (the reports' .xsd files are not in the repo): each
    /// property of the row reads and writes the column of its name.
    /// </summary>
    public abstract class LinhaTipada : DataRow
    {
        protected LinhaTipada(DataRowBuilder builder) : base(builder) { }

        protected T Valor<T>([CallerMemberName] string coluna = null) { return IsNull(coluna) ? default(T) : (T)this[coluna]; }
        protected void SetValor(object valor, [CallerMemberName] string coluna = null) { this[coluna] = valor ?? DBNull.Value; }

        /// <summary>One column per property the row class declares.</summary>
        public static void CriaColunas(DataTable tabela, Type linha)
        {
            foreach (var p in linha.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                tabela.Columns.Add(p.Name, p.PropertyType);
        }
    }
}
