/*
 * Gives the Crystal Reports caching layer (ICachedReport) the Pimaco6080CodigoBarras label report.
 * CreateReport builds a new report instance on each call, and the properties report fixed cache
 * settings that ignore assignments.
 */
namespace Peldedex.Business.Etiquetas.ZebraPrinter
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System.ComponentModel.Design.Serialization;

    [ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
    public class CachedPimaco6080CodigoBarras : Component, ICachedReport
    {
        public CachedPimaco6080CodigoBarras()
        {
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public virtual bool IsCacheable
        {
            get
            {
                // Always true; the empty setter throws away any assigned value, including one from
                // the designer.
                return true;
            }
            set
            {
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
              // Fixed at false, so cached instances do not share database logon info; assignments
              // are ignored.
              return false;
            }
            set
            {
             }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public virtual System.TimeSpan CacheTimeOut
        {
            get
            {
                // Comes from CachedReportConstants.DEFAULT_TIMEOUT, and the empty setter means it
                // cannot be changed per instance.
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }

        public virtual ReportDocument CreateReport()
        {
            Pimaco6080CodigoBarras rpt = new Pimaco6080CodigoBarras();
            // Passing this component's Site gives the report the same container context as its
            // cache wrapper.
            rpt.Site = Site;           
            return rpt;
        }
        

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            string key = null;
            
            // The default key is based off the ReportSource.
            // If you need more granularity (e.g. caching off of user roles) you can do that here.
            
            return key;
        }
    }
}
