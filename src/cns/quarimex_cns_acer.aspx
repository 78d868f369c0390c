<%@ Page Language="C#" Inherits="Quarimex_cns_acer" AutoEventWireup="true" %>
<html>
<head><title>Acerca de</title></head>
<body <%# LX_body %>>
    <form id="Form2" runat="server">
        <asp:Table ID="Table1" runat="server">
            <asp:TableRow><asp:TableCell>Quarimex - Modulo de Consultas</asp:TableCell></asp:TableRow>
        </asp:Table>
        <asp:Table ID="Table2" runat="server">
            <asp:TableRow><asp:TableCell><asp:Label ID="lblsistem" runat="server" /></asp:TableCell></asp:TableRow>
        </asp:Table>
        <asp:ImageButton ID="imbinicio" runat="server" AlternateText="Inicio" OnClick="imbinicio_Click" />
    </form>
</body>
</html>
