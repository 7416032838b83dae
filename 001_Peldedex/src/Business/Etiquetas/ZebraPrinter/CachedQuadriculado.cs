/*
 * Gives the Crystal Reports caching layer (ICachedReport) the Quadriculado report. CreateReport
 * creates a new Quadriculado each time, and the cache settings are fixed values whose setters do
 * nothing.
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
    public class CachedQuadriculado : Component, ICachedReport
    {
        public CachedQuadriculado()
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
                // Always true; the empty setter throws away any assigned value.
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
              // Fixed at false, so cached instances do not share database logon info; the setter
              // has no effect.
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
                // Always CachedReportConstants.DEFAULT_TIMEOUT; assignments are ignored.
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }

        public virtual ReportDocument CreateReport()
        {
            Quadriculado rpt = new Quadriculado();
            // The new report gets this component's Site, so it is placed in the same container as
            // the wrapper.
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
