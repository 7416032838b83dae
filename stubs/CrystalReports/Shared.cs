// Stand-in for Crystal Reports (CrystalDecisions.Shared and CrystalDecisions.ReportSource):
// the enums and types the project names.
using System;

namespace CrystalDecisions.Shared
{
    /// <summary>
    /// Only PDF here; Crystal's ExportFormatType also lists Word, Excel and other formats.
    /// </summary>
    public enum ExportFormatType { PortableDocFormat = 5 }

    public enum PaperOrientation { Portrait = 1 }

    public class ExportOptions { }

    public class RequestContext { }
}

namespace CrystalDecisions.ReportSource
{
    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport();
        string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request);
    }

    public static class CachedReportConstants
    {
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(6);
    }
}
