/*
 * Wraps the CartaCorrecao report so the Crystal Reports framework can cache it. The framework
 * calls CreateReport to get a new report document and reads the other members to decide how to
 * cache it. Caching is always on, database logon information is not shared, and the timeout is the
 * library's default. No custom cache key is supplied. Every setter discards its value, so none of
 * these settings can be changed at run time.
 */
using System;

namespace NFeDllv2.Crystal
{
    [global::System.Drawing.ToolboxBitmap(typeof(global::CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedCartaCorrecao : global::System.ComponentModel.Component, global::CrystalDecisions.ReportSource.ICachedReport
    {
        public CachedCartaCorrecao()
        {
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get
            {
                // Always true; the setter below ignores assignments, so caching cannot be turned
                // off on an instance.
                return true;
            }
            set
            {
                // do nothing
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                // Always false, and assignments are ignored.
                return false;
            }
            set
            {
                // do nothing
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual global::System.TimeSpan CacheTimeOut
        {
            get
            {
                // The library's default timeout is used; assignments are ignored.
                return global::CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
                // do nothing
            }
        }

        public virtual global::CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
        {
            CartaCorrecao rpt = new CartaCorrecao();
            // Hands this component's Site to the new report so the report belongs to the same
            // container as its wrapper.
            rpt.Site = this.Site;
            return rpt;
        }

        public virtual string GetCustomizedCacheKey(global::CrystalDecisions.Shared.RequestContext request)
        {
            // Returns null, so this wrapper supplies no custom key.
            string key = null;
            // The following is the default implementation
            // Please modify if you require a different behavior
            return key;
        }
    }
}
