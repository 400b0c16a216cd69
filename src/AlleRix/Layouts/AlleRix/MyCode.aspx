<%@ Page Language="C#" Inherits="AlleRix.Layouts.AlleRix.LorlevoSacn" %>
<%@ Register TagPrefix="Lorlevo" Namespace="Lorlevo.SharePoint2010.Features" Assembly="Lorlevo.SharePoint2010" %>
<html>
<body>
    <form id="form1" runat="server">
        <Lorlevo:ScanConfig ID="LorlevoScanControl111" runat="server" />
    </form>
</body>
</html>
