<%@ Page Language="C#" %>
<html>
<head><title>Quarimex - Salida</title></head>
<body>
    <p>La sesi&oacute;n ha terminado.</p>
    <a href="quarimex_k_segsis.aspx" target="_top">Entrar de nuevo</a>
</body>
</html>
