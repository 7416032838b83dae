/*
 * Hands out sequential CODIGO values per table from a counter row in the Indexador table. The
 * constructor reserves a code at once. It reads the table's stored Indice, seeding a new row from
 * MAX(CODIGO) when none exists, then advances the stored value by one. UltIndice is the value read
 * and ProxIndice the reserved one. ConsultaProximo reads or seeds the counter without advancing
 * it. AtualizaIndices resets every row to its table's current maximum code.
 */
using System;
using System.Data;

namespace Peldedex.ClassesApoio
{
    //Consultar/Gerenciar Ultimo Codigo Utilizado
    public class Indexador
    {

        public int UltIndice { get; set; }

        public int ProxIndice
        {
            get
            {
                return UltIndice + 1;
            }
        }

        public string Tabela { get; set; }

        /// <summary>
        /// When empty, each query method falls back to Fn.User.ConexaoDB before connecting.
        /// </summary>
        public string dbConn = string.Empty;

        /// <summary>
        /// Doubles single quotes so the name fits inside a SQL string literal; the FROM clauses use
        /// Tabela unescaped.
        /// </summary>
        private string TabelaTexto
        {
            get
            {
                return (Tabela ?? string.Empty).Replace("'", "''");
            }
        }

        public Indexador( string conexaoDB , string nomeTabela)
        {
            dbConn = conexaoDB;
            Tabela = nomeTabela;
            BuscaIndice();
        }

        private void BuscaIndice()
        {

            if (string.IsNullOrEmpty(dbConn)) dbConn = Fn.User.ConexaoDB;

            DalHelper DAL  = new DalHelper(dbConn);
            object busca = DAL.ExecuteScalar("select Indice from Indexador where Tabela = '" + TabelaTexto + "'");

            if ( busca == null )
            {
                // Seeds a missing counter from existing data. With a largest CODIGO of 42, the row
                // is inserted with 42 and then advanced, so ProxIndice is 43.
                object retorno = DAL.ExecuteScalar("SELECT MAX(CODIGO) AS COD FROM " + Tabela);

                if (Fn.CInt(retorno) == 0)
                {
                    UltIndice = 0;
                }
                else
                {
                    UltIndice = Fn.CInt(retorno);
                }
                
                DAL.ExecuteNonQuery("insert into Indexador ([Indice],[Tabela]) values (" + UltIndice   + ",'" + TabelaTexto + "')");
            }
            else
            {
                UltIndice = Fn.CInt(busca);
            }

            // Runs on both paths and leaves the stored Indice equal to ProxIndice. Stored 10 gives
            // UltIndice 10, ProxIndice 11, stored 11. It matches only the value read here: when
            // another client advanced the counter in between, no row matches and a code is taken again.
            if (DAL.ExecuteNonQuery("update indexador set indice = " + ProxIndice + " where tabela = '" + TabelaTexto + "' and indice = " + UltIndice) == 0)
                BuscaIndice();
            // A retry opens its own DalHelper, and this one is disposed only after that retry
            // returns.
            DAL.Dispose();

        }

        /// <summary>
        /// Returns the stored Indice, the last code handed out, not that value plus one. It still
        /// inserts a seeded row when the table has none.
        /// </summary>
        public int ConsultaProximo()
        {
            if (string.IsNullOrEmpty(dbConn)) dbConn = Fn.User.ConexaoDB;

            DalHelper DAL = new DalHelper(dbConn);
            object busca = DAL.ExecuteScalar("select Indice from Indexador where Tabela = '" + TabelaTexto + "'");

            if (busca == null)
            {
                object retorno = DAL.ExecuteScalar("SELECT MAX(CODIGO) AS COD FROM " + Tabela);

                if (Fn.CInt(retorno) == 0)
                {
                    UltIndice = 0;
                }
                else
                {
                    UltIndice = Fn.CInt(retorno);
                }

                DAL.ExecuteNonQuery("insert into Indexador ([Indice],[Tabela]) values (" + UltIndice + ",'" + TabelaTexto + "')");
            }
            else
            {
                UltIndice = Convert.ToInt32(busca);
            }

            DAL.Dispose();
            return UltIndice;

        }

        /// <summary>
        /// Sets each row's counter to the table's largest CODIGO, so the next Indexador created for
        /// that table reserves max + 1. Each row's Codigo column identifies it in the update.
        /// </summary>
        public void AtualizaIndices()
        {

            if (string.IsNullOrEmpty(dbConn)) dbConn = Fn.User.ConexaoDB;

            DalHelper DAL = new DalHelper(dbConn);
            DataTable data = DAL.ExecuteDataTable("select * from indexador");
            if (data.Rows.Count > 0)
            {
                foreach ( DataRow x in data.Rows )
                {
                    int max = Fn.CInt(DAL.ExecuteScalar("select max(codigo) as cod from " + Fn.SetTexto(x["tabela"])));
                    DAL.ExecuteNonQuery("update indexador set indice = " + max + " where codigo = " +  Fn.CInt(x["Codigo"]));
                }
            }
            data.Dispose();
            DAL.Dispose();

        }


    }
}
