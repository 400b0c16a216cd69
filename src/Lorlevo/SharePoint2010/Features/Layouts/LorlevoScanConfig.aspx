<%@ Page Language="C#" Inherits="Lorlevo.SharePoint2010.Features.Layouts.LorlevoScanConfig" %>
<%@ Register TagPrefix="Lorlevo" Namespace="Lorlevo.SharePoint2010.Features" Assembly="Lorlevo.SharePoint2010" %>
<html>
<body>
    <form id="form1" runat="server">
        <Lorlevo:ScanConfig ID="ScanConfig1" runat="server" />
    </form>
</body>
</html>
