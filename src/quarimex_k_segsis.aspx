<%@ Page Language="C#" Inherits="_quarimex_k_segsis" AutoEventWireup="true" %>
<html>
<head><title>Quarimex - Entrada</title></head>
<body>
    <form id="form1" runat="server">
        Usuario: <asp:TextBox ID="txtuser" runat="server" /><br />
        Contrase&ntilde;a: <asp:TextBox ID="txtpass" runat="server" TextMode="Password" /><br />
        <asp:Button ID="btnentrar" runat="server" Text="Entrar" OnClick="btnentrar_Click" /><br />
        <asp:Label ID="lbltem" runat="server" />
    </form>
</body>
</html>
