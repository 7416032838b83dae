// Stand-in for Crystal Reports' viewer (CrystalDecisions.Windows.Forms.CrystalReportViewer):
// shows the report's plain text (as the stand-in's PDF lists it) in a read-only TextBox.
using System;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : TextBox
    {
        object reportSource;

        public CrystalReportViewer()
        {
            Multiline = true;
            ReadOnly = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            Font = new Font(FontFamily.GenericMonospace, 9f);
        }

        public object ReportSource
        {
            get { return reportSource; }
            set { reportSource = value; Refresh(); }
        }

        public void Zoom(int zoomLevel)
        {
            // This stub zooms by rescaling its font (200 gives 18 points); Crystal's viewer zooms
            // the rendered page.
            Font = new Font(Font.FontFamily, 9f * zoomLevel / 100);
        }

        public override void Refresh()
        {
            var report = reportSource as ReportDocument;
            Text = report == null ? string.Empty : string.Join(Environment.NewLine, report.Linhas());
            base.Refresh();
        }
    }
}
