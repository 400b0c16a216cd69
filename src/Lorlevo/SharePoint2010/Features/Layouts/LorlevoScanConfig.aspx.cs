/*
 * Code-behind for a layouts page whose only logic is the ScanConfig field ScanConfig1; that
 * control builds and saves the settings form itself, and Page_Load does nothing.
 */
using System;
using System.Web;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;


namespace Lorlevo.SharePoint2010.Features.Layouts
{
    public class LorlevoScanConfig : LayoutsPageBase
    {
        protected ScanConfig ScanConfig1;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }



    }
}
