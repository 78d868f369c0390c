<%@ Page Language="C#" Inherits="_quarimex_cns_apl" AutoEventWireup="true" %>
<html>
<head><title>Consultas</title>
<%# string.Concat(G_scrip) %>
</head>
<body <%# LX_body %>>
    <form id="form1" runat="server">
        <asp:Label ID="lblrecon" runat="server" /><asp:Label ID="lblRep" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" /><br />
        <asp:ListBox ID="liscns" runat="server" Rows="10" AutoPostBack="true" OnSelectedIndexChanged="liscns_SelectedIndexChanged" />
        <asp:ListBox ID="liscns2" runat="server" Rows="10" AutoPostBack="true" OnSelectedIndexChanged="liscns2_SelectedIndexChanged" /><br />
        <asp:ImageButton ID="imbInicio" runat="server" AlternateText="Inicio" OnClick="imbInicio_Click" />
        <asp:ImageButton ID="imbPara" runat="server" AlternateText="Parametros" OnClick="imbPara_Click" />
        <asp:ImageButton ID="imbVers" runat="server" AlternateText="Nueva version" OnClick="imbVers_Click" />
        <asp:ImageButton ID="imbPara2" runat="server" AlternateText="Parametros de la version" OnClick="imbPara2_Click" />
        <asp:ImageButton ID="imbElim" runat="server" AlternateText="Borrar version" OnClick="imbElim_Click" />
    </form>
</body>
</html>
