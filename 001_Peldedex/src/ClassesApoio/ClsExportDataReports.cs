/*
 * Builds HTML report markup from WinForms grids and ADO.NET tables, and a delimited-text dump of a
 * DataTable. GeraReportHTML puts together a full page. Its style block comes from
 * EstiloCabecalhoColuna, EstiloLinhaColuna and EstiloMensagem, which define style1 for headers,
 * style2 for data cells and style3 for messages. Optional messages then surround the tables that
 * DataGridViewTOHtml and DataTableTOHtml produce. CabecalhoHtml wraps any body markup in the same
 * page and styles. TransformaDataTableEmString is static; the other methods read no instance
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;


namespace Peldedex.ClassesApoio
{
    public class ClsExportDataReports
    {
        /// <summary>
        /// Full path of TmpFile.xls in the folder the executable started from, built once per
        /// instance and read by CreateRecordsetFromDataGrid.
        /// </summary>
        public string CaminhoArquivo = Application.StartupPath + "\\TmpFile.xls";

        public ClsExportDataReports()
        {
        }
        public bool CreateRecordsetFromDataGrid(DataGridView DGV)
        {
            bool ret = false;
            try
            {
                string Linha = string.Empty;

                if (System.IO.File.Exists(this.CaminhoArquivo))
                {
                    System.IO.File.Delete(this.CaminhoArquivo);
                }
                foreach (DataGridViewColumn col in DGV.Columns)
                {
                    if (col.Visible)
                    {
                        Linha += "\t" + col.HeaderText;
                    }
                }


            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Wraps caller-supplied body markup in an html page whose style block carries the three
        /// report classes. CorpoTextoHtml is inserted as raw, unencoded markup, so it can use
        /// style1, style2 or style3 itself.
        /// </summary>
        public string CabecalhoHtml(string CorpoTextoHtml)
        {

            System.Text.StringBuilder builderca = new System.Text.StringBuilder();
            builderca.Append(@"<html xmlns='http://www.w3.org/1999/xhtml'>");
            builderca.Append(@"<head>");
            builderca.Append(@"<style type='text/css'>");

            // The three style fragments are concatenated inside one style element, and each
            // defines a different class, so their order does not change the result.
            builderca.Append(EstiloCabecalhoColuna());
            builderca.Append(EstiloLinhaColuna());
            builderca.Append(EstiloMensagem());

            builderca.Append(@"</style>");
            builderca.Append(@"</head>");

            builderca.Append(@"<head>");
            builderca.Append(@"<body>");

            builderca.Append(CorpoTextoHtml);

            builderca.Append(@"</body>");
            builderca.Append(@"</html>");

            return builderca.ToString();
        }


        /// <summary>
        /// CSS rule for class style1, used on every header cell: centered white 12px Arial on black
        /// with white borders.
        /// </summary>
        private string EstiloCabecalhoColuna()
        {
            System.Text.StringBuilder builderca = new System.Text.StringBuilder();
            builderca.Append(@".style1 {");
            builderca.Append(@"text-align: center;");
            builderca.Append(@"font-family: Arial, Helvetica, sans-serif;");
            builderca.Append(@"font-size: 12px;");
            builderca.Append(@"background-color: #000000;");
            builderca.Append(@"color: #FFFFFF;");
            builderca.Append(@"border: 1px solid #FFFFFF;");
            builderca.Append(@"}");

            return builderca.ToString();
        }
        /// <summary>
        /// CSS rule for class style2, used on every data cell: 11px Arial with a thin black border.
        /// </summary>
        private string EstiloLinhaColuna()
        {
            System.Text.StringBuilder builderline = new System.Text.StringBuilder();
            builderline.Append(@".style2 {");
            builderline.Append(@"font-family: Arial, Helvetica, sans-serif;");
            builderline.Append(@"font-size: 11px;");
            builderline.Append(@"border: 1px solid #000000;");
            builderline.Append(@"}");
            return builderline.ToString();
        }

        /// <summary>
        /// CSS rule for class style3, used on the message divs: bold dark-blue 11px Arial under a
        /// black top rule, with a 5px bottom margin.
        /// </summary>
        private string EstiloMensagem()
        {
            System.Text.StringBuilder builderline = new System.Text.StringBuilder();
            builderline.Append(@".style3 {");
            builderline.Append(@"font-family: Arial, Helvetica, sans-serif;");
            builderline.Append(@"font-size: 11px;");
            builderline.Append(@"border-top-style: solid;");
            builderline.Append(@"border-top-width: 1px;");
            builderline.Append(@"border-top-color: #000000;");
            builderline.Append(@"color: #000066;");
            builderline.Append(@"font-weight: bold;");
            builderline.Append(@"margin-bottom: 5px;");
            builderline.Append(@"}");
            return builderline.ToString();
        }
        /// <summary>
        /// Cria o conteudo html, pode ser passado datagrid e/ou datatable
        /// </summary>
        /// <param name="Mensagem1"></param>
        /// <param name="Mensagem2"></param>
        /// <param name="DataGrid"></param>
        /// <param name="Table"></param>
        /// <returns></returns>
        public string GeraReportHTML(string Mensagem1, string Mensagem2, DataGridView DataGrid, DataTable Table)
        {
            // Null messages become empty strings so the IsNullOrEmpty checks below simply leave
            // their divs out.
            if (Mensagem1 == null)
            {
                Mensagem1 = string.Empty;
            }
            if (Mensagem2 == null)
            {
                Mensagem2 = string.Empty;
            }
            System.Text.StringBuilder builderca = new System.Text.StringBuilder();
            builderca.Append(@"<html xmlns='http://www.w3.org/1999/xhtml'>");
            builderca.Append(@"<head>");
            builderca.Append(@"<style type='text/css'>");

            builderca.Append(EstiloCabecalhoColuna());
            builderca.Append(EstiloLinhaColuna());
            builderca.Append(EstiloMensagem());

            builderca.Append(@"</style>");
            builderca.Append(@"</head>");

            builderca.Append(@"<head>");
            builderca.Append(@"<body>");
            // Mensagem1 goes above the tables and Mensagem2 below them, each in a style3 div and
            // inserted unencoded.
            if (!string.IsNullOrEmpty(Mensagem1))
            {
                builderca.Append(@"<div class='style3' >");
                builderca.Append(Mensagem1);
                builderca.Append(@"</div>");
            }
            // When both a grid and a table are passed, the grid's table comes first and the
            // DataTable's follows; numLinhas 0 asks each converter for all rows.
            if (DataGrid != null)
            {
                builderca.Append(this.DataGridViewTOHtml(DataGrid, 0, null));
            }
            if (Table != null)
            {

                builderca.Append(this.DataTableTOHtml(Table, 0, null));
            }
            if (!string.IsNullOrEmpty(Mensagem2))
            {
                builderca.Append(@"<div class='style3' >");
                builderca.Append(Mensagem2);
                builderca.Append(@"</div>");
            }

            builderca.Append(@"</body>");
            builderca.Append(@"</html>");

            return builderca.ToString();

        }


        /// <summary>
        /// Transforma Datagridview em codigo Html
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="numLinhas"></param>
        /// <param name="nullExpr"></param>
        /// <returns></returns>
        public string DataGridViewTOHtml(DataGridView dt, int numLinhas, string nullExpr)
        {
            // Row count resolution: 0 or a negative value means all rows. A positive value goes
            // through Math.Max and then the clamp below. For example, with 5 rows, numLinhas 3
            // becomes Max(3,5)=5 and stays 5, and numLinhas 10 stays 10 and is then cut to 5.
            // Every call therefore writes Rows.Count rows.
            if (numLinhas < 1)
            {
                numLinhas = dt.Rows.Count;
            }
            else
            {
                numLinhas = Math.Max(numLinhas, dt.Rows.Count);
            }
            if (numLinhas < 0)
            {
                return string.Empty;
            }
            if (numLinhas > dt.Rows.Count - 1)
            {
                numLinhas = dt.Rows.Count;
            }
            System.Text.StringBuilder builderca = new System.Text.StringBuilder();
            int ii = 0;

            builderca.Append("<table>");
            builderca.Append("<tr>");
            // Header row: only visible columns whose cell type is one of the four listed names get
            // a header cell, with its width taken from the column's pixel Width. Columns of other
            // cell types, such as button, image or link cells, are left out.
            foreach (DataGridViewColumn col in dt.Columns)
            {
                string ColumnType = col.CellType.Name.ToString();
                if (ColumnType == "CalendarCell" |
                    ColumnType == "DataGridViewTextBoxCell" |
                    ColumnType == "DataGridViewCheckBoxCell" |
                    ColumnType == "DataGridViewComboBoxCell")
                {
                    if (col.Visible)
                    {
                        string CellHeader = "<td class='style1' width='" + col.Width + "px'>" + col.HeaderText + "</td>";
                        builderca.Append(CellHeader);
                    }
                }
            }
            builderca.Append("</tr>");
            try
            {
                for (ii = 0; ii <= numLinhas - 1; ii++)
                {
                    builderca.Append("<tr>");

                    // Each data row applies the same type and visibility filter as the header, so
                    // cells line up under their headers.
                    foreach (DataGridViewCell cell in dt.Rows[ii].Cells)
                    {

                        string ColumnType = dt.Columns[cell.ColumnIndex].CellType.Name.ToString();
                        if (ColumnType == "CalendarCell" |
                            ColumnType == "DataGridViewTextBoxCell" |
                            ColumnType == "DataGridViewCheckBoxCell" |
                            ColumnType == "DataGridViewComboBoxCell")
                        {
                            if (dt.Columns[cell.ColumnIndex].Visible)
                            {

                                string CellValue = Fn.SetTexto(cell.Value);

                                // The cell's Value is concatenated directly, so null prints as an
                                // empty string and any other value uses its ToString. Alignment
                                // comes from the column's DefaultCellStyle, not from the cell's
                                // own style.
                                CellValue = "<td class='style2' align='" + this.RetornaValorAlinhamento(dt.Columns[cell.ColumnIndex].DefaultCellStyle) + "'>" + cell.Value + "</td>";
                                builderca.Append(CellValue);
                            }
                        }
                    }
                    builderca.Append("</tr>");
                }
            }
            catch (Exception ex)
            {
                // Any failure while writing rows is rethrown wrapped in Erro, so the caller never
                // receives a partial table.
                throw new Erro(ex, true, false);
            }
            builderca.Append("</table>");
            return builderca.ToString();


        }

        /// <summary>
        /// Transforma Datatable em cogigo Html
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="numLinhas"></param>
        /// <param name="nullExpr"></param>
        /// <returns></returns>
        public string DataTableTOHtml(DataTable dt, int numLinhas, string nullExpr)
        {
            if (numLinhas < 1)
            {
                numLinhas = dt.Rows.Count;
            }
            else
            {
                numLinhas = Math.Max(numLinhas, dt.Rows.Count);
            }
            if (numLinhas < 0)
            {
                return string.Empty;
            }
            if (numLinhas > dt.Rows.Count - 1)
            {
                numLinhas = dt.Rows.Count;
            }
            System.Text.StringBuilder builderca = new System.Text.StringBuilder();
            int nrcols = 0;

            builderca.Append("<table>");
            builderca.Append("<tr>");
            // Header cells carry the ColumnName with no width. nrcols counts the columns so each
            // row below writes exactly that many cells.
            foreach (DataColumn col in dt.Columns)
            {
                nrcols++;
                string CellHeader = "<td class='style1' >" + col.ColumnName + "</td>";
                builderca.Append(CellHeader);

            }
            builderca.Append("</tr>");

            // Every row in dt.Rows is written and every cell is left-aligned. DBNull values print
            // as an empty string through DBNull.ToString.
            foreach (DataRow cell in dt.Rows)
            {
                builderca.Append("<tr>");
                for (int ix = 0; ix <= nrcols - 1; ix++)
                {
                    string CellValue = "<td class='style2' align='Left'>" + cell[ix].ToString() + "</td>";
                    builderca.Append(CellValue);
                }
                builderca.Append("</tr>");
            }
            builderca.Append("</table>");
            return builderca.ToString();


        }

        /// <summary>
        /// Reduces the nine DataGridViewContentAlignment positions to a horizontal HTML align value
        /// by dropping the vertical part; for example, BottomRight and TopRight both give Right.
        /// NotSet and any unmatched value give Left.
        /// </summary>
        private string RetornaValorAlinhamento(DataGridViewCellStyle CellAlign)
        {
            switch (CellAlign.Alignment)
            {
                case DataGridViewContentAlignment.BottomCenter:
                    return "Center";

                case DataGridViewContentAlignment.BottomLeft:
                    return "Left";

                case DataGridViewContentAlignment.BottomRight:
                    return "Right";

                case DataGridViewContentAlignment.MiddleCenter:
                    return "Center";

                case DataGridViewContentAlignment.MiddleLeft:
                    return "Left";

                case DataGridViewContentAlignment.MiddleRight:
                    return "Right";

                case DataGridViewContentAlignment.NotSet:
                    return "Left";

                case DataGridViewContentAlignment.TopCenter:
                    return "Center";

                case DataGridViewContentAlignment.TopLeft:
                    return "Left";

                case DataGridViewContentAlignment.TopRight:
                    return "Right";

            }
            return "Left";
        }
        /// <summary>
        /// Transforma um datatable em string
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="numLinhas"></param>
        /// <param name="delimitadorColunas"></param>
        /// <param name="delimitadorLinhas"></param>
        /// <param name="nullExpr"></param>
        /// <returns></returns>
        public static string TransformaDataTableEmString(DataTable dt, int numLinhas, string delimitadorColunas, string delimitadorLinhas, string nullExpr, bool ExibeCabecalhos)
        {

            // numLinhas below 1 means all rows; otherwise it is capped at the row count. For
            // example, with 4 rows, 10 gives 4 and 2 gives 2.
            if (numLinhas < 1)
            {
                numLinhas = dt.Rows.Count;
            }
            else
            {
                numLinhas = Math.Min(numLinhas, dt.Rows.Count);
            }

            // Null arguments fall back to defaults: a tab between columns, Fn.VbCrLf between rows,
            // and an empty string in place of DBNull.
            if (delimitadorColunas == null)
            {
                delimitadorColunas = "\t";
            }

            if (delimitadorLinhas == null)
            {
                delimitadorLinhas = Fn.VbCrLf;
            }

            if (nullExpr == null)
            {
                nullExpr = string.Empty;
            }

            System.Text.StringBuilder builderca = new System.Text.StringBuilder();
            int ii = 0;

            // Each column name is written followed by the delimiter, and then the last delimiter
            // is trimmed. For example, columns A and B with ';' give 'A;B;', then 'A;B' plus the
            // row delimiter. The trim assumes at least one column has been written.
            if (ExibeCabecalhos)
            {
                foreach (DataColumn column in dt.Columns)
                {
                    string ColCaption = column.ColumnName;
                    builderca.Append(ColCaption + delimitadorColunas);

                }
                builderca.Remove(builderca.Length - delimitadorColunas.Length, delimitadorColunas.Length);
                builderca.Append(delimitadorLinhas);
            }

            for (ii = 0; ii <= numLinhas - 1; ii++)
            {
                object itemArray = null;
                foreach (object itemArray_loopVariable in dt.Rows[ii].ItemArray)
                {
                    itemArray = itemArray_loopVariable;
                    string itemStr = null;
                    // Only DBNull.Value is replaced by nullExpr. With nullExpr '-' and delimiter
                    // ';', a row [1, DBNull] renders as '1;-'.
                    if (object.ReferenceEquals(itemArray, DBNull.Value))
                    {
                        itemStr = nullExpr;
                    }
                    else
                    {
                        itemStr = itemArray.ToString();
                    }

                    builderca.Append(itemStr + delimitadorColunas);
                }

                // Same trailing-delimiter trim as for the headers, so every line, the last one
                // included, ends with delimitadorLinhas.
                builderca.Remove(builderca.Length - delimitadorColunas.Length, delimitadorColunas.Length);
                builderca.Append(delimitadorLinhas);
            }
            return builderca.ToString();

        }

    }

}
