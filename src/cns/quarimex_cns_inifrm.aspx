<%@ Page Language="C#" Inherits="Quarimex_cns_inifrm" AutoEventWireup="true" %>
<html>
<head><title>Inicio</title></head>
<body <%# LX_body %>>
    <form id="Form2" runat="server">
        <asp:Image ID="Image" runat="server" AlternateText="Quarimex" /><br />
        <asp:Label ID="lblsistem" runat="server" /><br />
        <asp:Label ID="lblrecon" runat="server" />
        <asp:Table ID="Table1" runat="server">
            <asp:TableRow>
                <asp:TableCell><asp:LinkButton ID="lnkdflu" runat="server" OnClick="lnkdflu_Click" /></asp:TableCell>
                <asp:TableCell><asp:LinkButton ID="lnknorm" runat="server" OnClick="lnknorm_Click" /></asp:TableCell>
                <asp:TableCell><asp:LinkButton ID="lnkman1" runat="server" OnClick="lnkman1_Click" /></asp:TableCell>
                <asp:TableCell><asp:LinkButton ID="lnkman2" runat="server" OnClick="lnkman2_Click" /></asp:TableCell>
                <asp:TableCell><asp:LinkButton ID="lnkman3" runat="server" OnClick="lnkman3_Click" /></asp:TableCell>
            </asp:TableRow>
        </asp:Table>
        <asp:Label ID="lbltem" runat="server" />
    </form>
</body>
</html>
