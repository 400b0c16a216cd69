using System;
using System.Web;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using Lorlevo.SharePoint2010.Features;


namespace AlleRix.Layouts.AlleRix
{
    /// <summary>
    /// Layouts page that hosts the ScanConfig control declared below. The page itself does nothing
    /// on load.
    /// </summary>
    public class LorlevoSacn : LayoutsPageBase
    {

        protected ScanConfig LorlevoScanControl111;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

    }
}
