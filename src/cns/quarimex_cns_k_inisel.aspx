<%@ Page Language="C#" Inherits="_quarimex_cns_k_inisel" AutoEventWireup="true" %>
<html>
<head><title>Quarimex - Consultas</title></head>
<frameset cols="260,*">
    <frame name="men" src="quarimex_cns_men.aspx" />
    <frame name="apli" src="quarimex_cns_inifrm.aspx" />
</frameset>
</html>
