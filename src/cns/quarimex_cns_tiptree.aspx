<%@ Page Language="C#" Inherits="Quarimex_cns_tiptree" AutoEventWireup="true" %>
<html>
<head runat="server"><title>Quarimex</title></head>
<body <%# LX_body %>>
    <form id="form1" runat="server">
        <asp:Table ID="tabide" runat="server">
            <asp:TableRow ID="tabideRow0" runat="server">
                <asp:TableCell ID="tabideCell01" runat="server"><asp:Image ID="imglogo" runat="server" AlternateText="Quarimex" /><asp:Label ID="lbluser" runat="server" /></asp:TableCell>
                <asp:TableCell ID="tabideCell02" runat="server"><asp:Menu ID="men_rec" runat="server" Orientation="Horizontal" OnMenuItemClick="men_rec_MenuItemClick" /><asp:LinkButton ID="lnk_salida" runat="server" OnClick="lnk_salida_Click" /></asp:TableCell>
            </asp:TableRow>
        </asp:Table>
        <asp:Table ID="tabcaj" runat="server">
            <asp:TableRow ID="TableRow1" runat="server">
                <asp:TableCell ID="TableCell1" runat="server" VerticalAlign="Top"><asp:TreeView ID="tre_menu" runat="server" OnSelectedNodeChanged="tre_menu_SelectedNodeChanged" /></asp:TableCell>
                <asp:TableCell ID="TableCell2" runat="server"><iframe name="apli" width="800" height="600" src="../<%# LX_frame %>"></iframe></asp:TableCell>
            </asp:TableRow>
        </asp:Table>
        <asp:Label ID="lbltem" runat="server" />
    </form>
</body>
</html>
