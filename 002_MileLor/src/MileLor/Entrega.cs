/*
 * Models the scheduled-delivery group as an Entrega that holds one DataEntrega and one
 * HoraEntrega, and each part writes and reads its own XML alternative. Entrega.GeraXml wraps the
 * output of both parts. Entrega.ReadXmlNode builds fresh parts and lets each one scan the Entrega
 * node's children for its own group. Within each part, the period or hour type chooses which of
 * three child elements is written: an undefined group, an interval group, or a single-value group
 * shared by the remaining types. Hours read back from XML are stored as today's date plus the
 * parsed time, and only the time part is written out again.
 */
using NFeDllv2.Apoio;
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace MileLor
{
    /// <summary>
    /// Entrega programada - tag Entrega
    /// </summary>
    public class Entrega : DocumentoXml
    {
        /// <summary>
        /// Data programada da entrega
        /// </summary>
        public DataEntrega Data { get; set; }
        /// <summary>
        /// Hora programada da entrega
        /// </summary>
        public HoraEntrega Hora { get; set; }
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public Entrega()
        {
            // The DataEntrega constructor defaults tpPer to AteData, so it is overridden here; a
            // new Entrega therefore writes semData with tpPer 0 and semHora with tpHor 0.
            Data = new DataEntrega();
            Data.tpPer = DataEntrega.TPer.SemDataDefinida;
            Hora = new HoraEntrega();
            Hora.tpHor = HoraEntrega.TPerHor.SemHoraDefinida;
        }
        /// <summary>
        /// Gera a tag Entrega
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder texto = new StringBuilder();
            texto.Append("<Entrega>");
            // The wrapper is appended even when both parts are null, so this method never returns
            // an empty string; the smallest output is <Entrega></Entrega>.
            if (Data != null)
                texto.Append(Data.GeraXml());
            if (Hora != null)
                texto.Append(Hora.GeraXml());
            texto.Append("</Entrega>");
            return texto.ToString();
        }
        /// <summary>
        /// Ler dados do node XML
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // When the node has no matching child, these fresh parts keep their constructor
            // defaults: DataEntrega then has tpPer AteData, not SemDataDefinida, and HoraEntrega
            // has tpHor SemHoraDefinida.
            Data = new DataEntrega();
            Hora = new HoraEntrega();
            foreach (XmlNode filho in node.ChildNodes)
            {
                if (filho.LocalName.Equals("semData") || filho.LocalName.Equals("comData") || filho.LocalName.Equals("noPeriodo"))
                {
                    Data = new DataEntrega();
                    // The Entrega node itself is passed, not the matched child, because
                    // DataEntrega.ReadXmlNode searches the children of its argument for semData,
                    // comData or noPeriodo.
                    Data.ReadXmlNode(node);
                }
                if (filho.LocalName.Equals("semHora") || filho.LocalName.Equals("comHora") || filho.LocalName.Equals("noInter"))
                {
                    Hora = new HoraEntrega();
                    // As with Data, the parent node is passed so HoraEntrega.ReadXmlNode can find
                    // semHora, comHora or noInter among its children.
                    Hora.ReadXmlNode(node);
                }
            }
        }
    }

    /// <summary>
    /// Informações da data programada da entrega
    /// </summary>
    public class DataEntrega : DocumentoXml
    {
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public DataEntrega()
        {
            tpPer = TPer.AteData;
        }
        /// <summary>
        /// Tipo de data/período programado para entrega
        /// </summary>
        public TPer tpPer { get; set; }
        public enum TPer
        {
            SemDataDefinida = 0,
            NaData = 1,
            AteData = 2,
            APartirData = 3,
            Periodo = 4
        }
        /// <summary>
        /// Data programada
        /// </summary>
        public DateTime? dProg { get; set; }
        /// <summary>
        /// Data inicial do período
        /// </summary>
        public DateTime? dIni { get; set; }
        /// <summary>
        /// Data final do período
        /// </summary>
        public DateTime? dFim { get; set; }
        /// <summary>
        /// Gera a tag da data de entrega
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder texto = new StringBuilder();
            // SemDataDefinida writes semData, Periodo writes noPeriodo, and NaData, AteData and
            // APartirData all fall through to comData; for example, tpPer AteData with no dProg
            // writes <comData><tpPer>2</tpPer></comData>.
            if (tpPer == TPer.SemDataDefinida)
            {
                texto.Append("<semData>");
                texto.Append("<tpPer>" + ((int)tpPer).ToString() + "</tpPer>");
                texto.Append("</semData>");
            }
            else if (tpPer == TPer.Periodo)
            {
                texto.Append("<noPeriodo>");
                texto.Append("<tpPer>" + ((int)tpPer).ToString() + "</tpPer>");
                // Each date is written only when it is set, formatted as year-month-day with no
                // time part.
                if (dIni.HasValue)
                    texto.Append("<dIni>" + dIni.Value.ToString("yyyy-MM-dd") + "</dIni>");
                if (dFim.HasValue)
                    texto.Append("<dFim>" + dFim.Value.ToString("yyyy-MM-dd") + "</dFim>");
                texto.Append("</noPeriodo>");
            }
            else
            {
                texto.Append("<comData>");
                texto.Append("<tpPer>" + ((int)tpPer).ToString() + "</tpPer>");
                if (dProg.HasValue)
                    texto.Append("<dProg>" + dProg.Value.ToString("yyyy-MM-dd") + "</dProg>");
                texto.Append("</comData>");
            }
            return texto.ToString();
        }
        /// <summary>
        /// Ler dados do node XML
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // All fields are cleared first so values from an earlier read do not survive; a node
            // with none of the three groups leaves tpPer at SemDataDefinida.
            tpPer = TPer.SemDataDefinida;
            dProg = null;
            dIni = null;
            dFim = null;
            foreach (XmlNode filho in node.ChildNodes)
            {
                if (filho.Name == "semData")
                {
                    tpPer = (TPer)LerElementoXml(filho, "tpPer").CInt();
                    // Returning at semData stops the scan, so any later group is ignored; when
                    // several comData or noPeriodo groups occur, the last one processed sets
                    // tpPer.
                    return;
                }
                if (filho.Name == "comData")
                {
                    tpPer = (TPer)LerElementoXml(filho, "tpPer").CInt();
                    string data = LerElementoXml(filho, "dProg");
                    dProg = ConvertStringToDate(data);
                }
                if (filho.Name == "noPeriodo")
                {
                    tpPer = (TPer)LerElementoXml(filho, "tpPer").CInt();
                    string data = LerElementoXml(filho, "dIni");
                    dIni = ConvertStringToDate(data);
                    data = LerElementoXml(filho, "dFim");
                    dFim = ConvertStringToDate(data);
                }
            }
        }
    }

    /// <summary>
    /// Informações da hora programada da entrega
    /// </summary>
    public class HoraEntrega : DocumentoXml
    {
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public HoraEntrega()
        {
            tpHor = TPerHor.SemHoraDefinida;
        }
        /// <summary>
        /// Tipo de hora programada para entrega
        /// </summary>
        public TPerHor tpHor { get; set; }
        public enum TPerHor
        {
            SemHoraDefinida = 0,
            NoHorario = 1,
            AteHorário = 2,
            APartirHorário = 3,
            NoIntervaloTempo = 4
        }
        /// <summary>
        /// Hora programada
        /// </summary>
        public DateTime? hProg { get; set; }
        /// <summary>
        /// Hora inicial do intervalo
        /// </summary>
        public DateTime? hIni { get; set; }
        /// <summary>
        /// Hora final do intervalo
        /// </summary>
        public DateTime? hFim { get; set; }
        /// <summary>
        /// Converte um texto HH:mm:ss em uma data de hoje com essa hora
        /// </summary>
        /// <param name="hora"></param>
        /// <returns></returns>
        public DateTime SetarHora(string hora)
        {
            int horas = 0;
            int minutos = 0;
            int segundos = 0;
            DateTime data;
            TimeSpan tempo;
            if (hora.Length > 0)
            {
                if (hora.Contains(":"))
                {
                    // Only a string with exactly three colon-separated parts is parsed; "14:30:00"
                    // gives 14, 30 and 0, while "14:30" or an empty string leaves all three at
                    // zero.
                    string[] partes = hora.Split(new char[] { ':' });
                    if (partes.Length == 3)
                    {
                        horas = partes[0].CInt();
                        minutos = partes[1].CInt();
                        segundos = partes[2].CInt();
                    }
                }
            }
            // The result is today's date with the parsed time added as ticks, so "14:30:00"
            // becomes today at 14:30:00 and unparsed input becomes today at midnight; GeraXml
            // writes back only the HH:mm:ss part.
            data = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            data = data.Date;
            tempo = new TimeSpan(horas, minutos, segundos);
            data = data.AddTicks(tempo.Ticks);
            return data;
        }
        /// <summary>
        /// Gera a tag da hora de entrega
        /// </summary>
        /// <returns></returns>
        public override string GeraXml()
        {
            StringBuilder texto = new StringBuilder();
            // SemHoraDefinida writes semHora, NoIntervaloTempo writes noInter with hIni and hFim,
            // and the other three types share comHora with hProg; NoHorario with hProg at 08:15:00
            // writes <comHora><tpHor>1</tpHor><hProg>08:15:00</hProg></comHora>.
            if (tpHor == TPerHor.SemHoraDefinida)
            {
                texto.Append("<semHora>");
                texto.Append("<tpHor>" + ((int)tpHor).ToString() + "</tpHor>");
                texto.Append("</semHora>");
            }
            else if (tpHor == TPerHor.NoIntervaloTempo)
            {
                texto.Append("<noInter>");
                texto.Append("<tpHor>" + ((int)tpHor).ToString() + "</tpHor>");
                if (hIni.HasValue)
                    texto.Append("<hIni>" + hIni.Value.ToString("HH:mm:ss") + "</hIni>");
                if (hFim.HasValue)
                    texto.Append("<hFim>" + hFim.Value.ToString("HH:mm:ss") + "</hFim>");
                texto.Append("</noInter>");
            }
            else
            {
                texto.Append("<comHora>");
                texto.Append("<tpHor>" + ((int)tpHor).ToString() + "</tpHor>");
                if (hProg.HasValue)
                    texto.Append("<hProg>" + hProg.Value.ToString("HH:mm:ss") + "</hProg>");
                texto.Append("</comHora>");
            }
            return texto.ToString();
        }
        /// <summary>
        /// Ler dados do node XML
        /// </summary>
        /// <param name="node"></param>
        public override void ReadXmlNode(XmlNode node)
        {
            // This mirrors DataEntrega.ReadXmlNode: fields are reset first, semHora ends the scan,
            // and a later comHora or noInter overwrites tpHor and its hours.
            tpHor = TPerHor.SemHoraDefinida;
            hProg = null;
            hFim = null;
            hIni = null;
            foreach (XmlNode filho in node.ChildNodes)
            {
                if (filho.Name == "semHora")
                {
                    tpHor = (TPerHor)LerElementoXml(filho, "tpHor").CInt();
                    return;
                }
                if (filho.Name == "comHora")
                {
                    tpHor = (TPerHor)LerElementoXml(filho, "tpHor").CInt();
                    string hora = LerElementoXml(filho, "hProg");
                    // An empty or malformed hProg still gives a value, today at midnight, rather
                    // than null, so hProg.HasValue is true after any comHora group is read.
                    hProg = SetarHora(hora);
                }
                if (filho.Name == "noInter")
                {
                    tpHor = (TPerHor)LerElementoXml(filho, "tpHor").CInt();
                    string hora = LerElementoXml(filho, "hIni");
                    hIni = SetarHora(hora);
                    hora = LerElementoXml(filho, "hFim");
                    hFim = SetarHora(hora);
                }
            }
        }
    }
}
