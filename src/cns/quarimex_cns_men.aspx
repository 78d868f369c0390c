<%@ Page Language="C#" Inherits="_quarimex_cns_men" AutoEventWireup="true" %>
<html>
<head><title>Menu</title></head>
<body <%# LX_body %>>
    <form id="form1" runat="server">
        <asp:Label ID="lbluser" runat="server" /><br />
        <asp:DropDownList ID="ddlRecon" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlRecon_SelectedIndexChanged" /><br />
        <asp:DropDownList ID="ddlmodulo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlmodulo_SelectedIndexChanged" /><br />
        <asp:ListBox ID="lstmodulo" runat="server" Rows="10" AutoPostBack="true" OnSelectedIndexChanged="lstmodulo_SelectedIndexChanged" /><br />
        <asp:LinkButton ID="lnksalida" runat="server" OnClick="lnksalida_Click" /><br />
        <asp:Label ID="lbltem" runat="server" /><br />
        <asp:Label ID="lblInfo" runat="server" />
    </form>
</body>
</html>
