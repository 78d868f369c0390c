/*
 * Drives the consultation pages end to end through Navegador: login and session rules, the menu
 * frame's lists, the start page's document links, the query list with its image buttons, and the
 * tree page. Each test starts a fresh Navegador and logs in as one of two sample users. The server
 * keeps choices per session, so later steps depend on earlier ones, for example choosing a group
 * in the menu before the query list shows its queries.
 */
using System.Net;
using Xunit;

public class Entrada
{
    const string Menu = "cns/quarimex_cns_men.aspx";

    [Fact]
    public void EntraYAbreElMarcoDelModulo()
    {
        var n = new Navegador();
        n.Entrar("pedro", "pedro123");
        // A good login answers with a redirect to the frame page rather than a page body.
        Assert.Equal("/cns/quarimex_cns_k_inisel.aspx", n.Destino);
        n.Get("cns/quarimex_cns_k_inisel.aspx");
        Assert.Contains("<frame name=\"men\" src=\"quarimex_cns_men.aspx\"", n.Pagina);
        Assert.Contains("<frame name=\"apli\" src=\"quarimex_cns_inifrm.aspx\"", n.Pagina);
    }

    [Fact]
    public void SinSesionValidaElMenuLlevaALaEntrada()
    {
        var n = new Navegador();
        // A wrong password and a name holding a quote and two dashes must both be refused with the
        // same message on a 200 page.
        foreach (var (usuario, clave) in new[] { ("pedro", "mala"), ("pedro' --", "pedro123") })
        {
            n.Entrar(usuario, clave);
            Assert.Equal(HttpStatusCode.OK, n.Estado);
            Assert.Equal("Usuario o contraseña incorrectos", n.Texto("lbltem"));
        }
        // With no session, the menu redirects to the login page.
        n.Get(Menu);
        Assert.Equal("/quarimex_k_segsis.aspx", n.Destino);

        var primera = new Navegador();
        primera.Entrar("ana", "ana456");
        primera.Get(Menu);
        Assert.Equal(HttpStatusCode.OK, primera.Estado);
        // A second login of the same user from another client ends the first client's session, so
        // the menu that answered 200 now redirects.
        new Navegador().Entrar("ana", "ana456");
        primera.Get(Menu);
        Assert.Equal("/quarimex_k_segsis.aspx", primera.Destino);
    }
}

public class Menu
{
    const string Pagina = "cns/quarimex_cns_men.aspx";

    static Navegador EnElMenu(string usuario, string clave)
    {
        var n = new Navegador();
        n.Entrar(usuario, clave);
        n.Get(Pagina);
        return n;
    }

    [Fact]
    public void MuestraUsuarioListasYColores()
    {
        var n = EnElMenu("ana", "ana456");
        Assert.Equal("ana", n.Texto("lbluser"));
        // Checks ana's stored choices: recognizer 1 and module 2 come back selected.
        Assert.Equal(new[] { "Reportes", "Consultas" }, n.Opciones("ddlRecon"));
        Assert.Contains("<option selected=\"selected\" value=\"1\">Reportes", n.Pagina);
        Assert.Contains("<option selected=\"selected\" value=\"2\">Compras", n.Pagina);
        Assert.Equal(new[] { "Proveedores", "Ordenes de compra" }, n.Opciones("lstmodulo"));
        Assert.Contains("<body bgcolor=\"#E8EEF4\">", n.Pagina);
        Assert.Contains("background-color:LightSteelBlue", n.Pagina);
    }

    [Fact]
    public void CambiaDeReconocedor()
    {
        var n = EnElMenu("pedro", "pedro123");
        // Posting the list as event target makes the server redirect to the frame page instead of
        // redrawing the menu, so the test reloads the menu.
        n.Post("ddlRecon", "", ("ddlRecon", "1"));
        Assert.Equal("/cns/quarimex_cns_k_inisel.aspx", n.Destino);
        n.Get(Pagina);
        Assert.Contains("<option selected=\"selected\" value=\"1\">Reportes", n.Pagina);
    }

    [Fact]
    public void CambiaDeModuloYSusDocumentos()
    {
        var n = EnElMenu("pedro", "pedro123");
        n.Post("ddlmodulo", "", ("ddlmodulo", "2"));
        Assert.Equal("/cns/quarimex_cns_k_inisel.aspx", n.Destino);
        n.Get(Pagina);
        Assert.Equal(new[] { "Proveedores", "Ordenes de compra" }, n.Opciones("lstmodulo"));
        n.Get("cns/quarimex_cns_inifrm.aspx");
        // After module 2 the flow link points at a com_ document, where pedro's start page in
        // Paginas gives ven_ ones.
        n.Post("lnkdflu");
        Assert.Equal("/d$$/com_flujo.txt", n.Destino);
    }

    [Fact]
    public void EligeUnGrupoYCopiaSusConsultasUnaVez()
    {
        var n = EnElMenu("ana", "ana456");
        // Client handlers are checked in their HTML-encoded form: a click opens the start page for
        // the chosen group, a double click opens the query list.
        Assert.Contains("onclick=\"parent.apli.location.href = &#39;quarimex_cns_inifrm.aspx?e_gcns=&#39;+document.getElementById(&#39;lstmodulo&#39;).value\"", n.Pagina);
        Assert.Contains("ondblclick=\"parent.apli.location.href = &#39;quarimex_cns_apl.aspx&#39;\"", n.Pagina);
        n.Post("lstmodulo", "", ("lstmodulo", "4"));
        // The first choice of group 4 copies its queries for this user and reports how many;
        // choosing it again reports 0.
        Assert.Matches(@"^Consultas copiadas: \d$", n.Texto("lbltem"));
        n.Get("cns/quarimex_cns_apl.aspx");
        Assert.Equal("Consultas de: Ordenes de compra", n.Texto("lblrecon") + n.Texto("lblRep"));
        // Options read as a number, a space and a name; the slice keeps what follows the first
        // space.
        Assert.Equal(new[] { "Ordenes abiertas", "Ordenes recibidas", "Ordenes canceladas" }, n.Opciones("liscns2").Select(o => o[(o.IndexOf(' ') + 1)..]));
        n.Get(Pagina);
        n.Post("lstmodulo", "", ("lstmodulo", "4"));
        Assert.Equal("Consultas copiadas: 0", n.Texto("lbltem"));
    }

    [Fact]
    public void SaleYTerminaLaSesion()
    {
        var n = EnElMenu("pedro", "pedro123");
        // Leaving redirects to the exit page, and afterwards the menu sends the client back to the
        // login page.
        n.Post("lnksalida");
        Assert.Equal("/quarimex_k_inisal.aspx", n.Destino);
        Assert.Contains("La sesi&oacute;n ha terminado", n.Get("quarimex_k_inisal.aspx"));
        n.Get(Pagina);
        Assert.Equal("/quarimex_k_segsis.aspx", n.Destino);
    }
}

public class Paginas
{
    [Fact]
    public void InicioMuestraTitulosYAbreCadaDocumento()
    {
        var n = new Navegador();
        n.Entrar("pedro", "pedro123");
        n.Get("cns/quarimex_cns_men.aspx");
        n.Get("cns/quarimex_cns_inifrm.aspx");
        Assert.Equal("Quarimex - Sistema de Informacion", n.Texto("lblsistem"));
        Assert.Equal("Consultas", n.Texto("lblrecon"));
        // Each link button redirects to its document under the ven_ prefix that pedro's stored
        // module gives.
        foreach (var (boton, documento) in new[] { ("lnkdflu", "flujo"), ("lnknorm", "norma"), ("lnkman1", "manual1"), ("lnkman2", "manual2"), ("lnkman3", "manual3") })
        {
            n.Post(boton);
            Assert.Equal("/d$$/ven_" + documento + ".txt", n.Destino);
        }
        Assert.Equal("Manual de usuario 3 - Ventas (documento de muestra)\n", n.Get("d$$/ven_manual3.txt"));
    }

    [Fact]
    public void AcercaDeVuelveAlInicio()
    {
        var n = new Navegador();
        n.Get("cns/quarimex_cns_acer.aspx");
        Assert.Contains("<body bgcolor=\"#F4F8FC\">", n.Pagina);
        n.Click("imbinicio");
        Assert.Equal("/cns/quarimex_cns_inifrm.aspx", n.Destino);
    }
}

public class Consultas
{
    static Navegador EnLaLista(string grupo)
    {
        var n = new Navegador();
        n.Entrar("pedro", "pedro123");
        n.Get("cns/quarimex_cns_men.aspx");
        // The group posted here decides which queries the list page shows.
        n.Post("lstmodulo", "", ("lstmodulo", grupo));
        n.Get("cns/quarimex_cns_apl.aspx");
        return n;
    }

    [Fact]
    public void ElegirUnaEntradaEscribeElGuionQueLaAbre()
    {
        var n = EnLaLista("1");
        Assert.Equal("Consultas de: Ventas diarias", n.Texto("lblrecon") + n.Texto("lblRep"));
        Assert.Equal(new[] { "1 Ventas por dia", "2 Ventas por tienda", "3 Ventas por producto" }, n.Opciones("liscns"));
        n.Post("liscns", "", ("liscns", "2"));
        // Choosing an entry redraws the page with a script that opens the query window: liscns
        // entries open quarimex_cns_cns.aspx, liscns2 entries quarimex_cns_cns1.aspx.
        Assert.Contains("repwindow=window.open('quarimex_cns_cns.aspx?e_napl=2','','');", n.Pagina);
        // The leading number of the first option's text is posted as that version's value.
        var version = n.Opciones("liscns2")[0].Split(' ')[0];
        n.Post("liscns2", "", ("liscns2", version));
        Assert.Contains("repwindow=window.open('quarimex_cns_cns1.aspx?e_napl=" + version + "','','');", n.Pagina);
    }

    [Fact]
    public void BotonesDeUnaConsulta()
    {
        var n = EnLaLista("2");
        n.Post("liscns", "", ("liscns", "4"));
        // Redirects leave Pagina on the list, so each Click resubmits it with the query still
        // selected; imbPara and imbVers redirect, while imbPara2 and imbElim stay on the page and
        // imbElim reports no deletion.
        n.Click("imbPara");
        Assert.Equal("/cns/quarimex_rep_param.aspx?e_napl=4", n.Destino);
        n.Click("imbVers");
        Assert.Equal("/cns/quarimex_rep_parver.aspx?e_napl=4", n.Destino);
        n.Click("imbPara2");
        Assert.Equal(HttpStatusCode.OK, n.Estado);
        n.Click("imbElim");
        Assert.Equal(HttpStatusCode.OK, n.Estado);
        Assert.DoesNotContain("Borrado", n.Texto("Label1"));
        n.Click("imbInicio");
        Assert.Equal("/cns/quarimex_cns_inifrm.aspx", n.Destino);
    }

    [Fact]
    public void BotonesDeUnaVersionYSuBorrado()
    {
        var n = EnLaLista("2");
        var version = n.Opciones("liscns2")[0].Split(' ')[0];
        n.Post("liscns2", "", ("liscns2", version));
        // With a version selected the roles flip: imbPara2 redirects to its page and imbElim
        // deletes the version.
        n.Click("imbPara");
        Assert.Equal(HttpStatusCode.OK, n.Estado);
        n.Click("imbVers");
        Assert.Equal(HttpStatusCode.OK, n.Estado);
        n.Click("imbPara2");
        Assert.Equal("/cns/quarimex_rep_parper.aspx?e_napl=" + version, n.Destino);
        n.Click("imbElim");
        Assert.Equal("El Numero de Reporte personalizado :(" + version + "). Fue Borrado Satisfactoriamente.", n.Texto("Label1"));
        n.Get("cns/quarimex_cns_apl.aspx");
        // After the delete, no option of the reloaded list starts with that number.
        Assert.DoesNotContain(n.Opciones("liscns2"), o => o.StartsWith(version + " "));
    }
}

public class Arbol
{
    const string Pagina = "cns/quarimex_cns_tiptree.aspx";

    [Fact]
    public void AbreSusPaginasEnElMarcoYMuestraElReconocedor()
    {
        var n = new Navegador();
        n.Get(Pagina);
        // Without a session the tree page redirects to the login page.
        Assert.Equal("/quarimex_k_segsis.aspx", n.Destino);
        n.Entrar("ana", "ana456");
        n.Get(Pagina);
        Assert.Contains("&nbsp; &nbsp; Reconocedores", n.Pagina);
        Assert.Contains("src=\"../$am/quarimex_$am_apl.aspx\"", n.Pagina);
        // A tree postback names the node path in the argument; the page then points its frame at
        // that node's page.
        n.Post("tre_menu", "sel|0_0");
        Assert.Contains("src=\"../cns/quarimex_cns_apl.aspx\"", n.Pagina);
        Assert.Equal("Frame:cns/quarimex_cns_apl.aspx", n.Texto("lbltem"));
        n.Post("tre_menu", "sel|1_0_0");
        Assert.Contains("src=\"../cns/quarimex_cns_wmope.aspx\"", n.Pagina);
        n.Post("men_rec", "0_1");
        Assert.Equal("cns:cns", n.Texto("lbltem"));
    }

    [Fact]
    public void SaleYTerminaLaSesionDelUsuario()
    {
        // Logging out ana ends only her session; pedro, logged in from another client, still gets
        // the menu.
        var pedro = new Navegador();
        pedro.Entrar("pedro", "pedro123");
        var n = new Navegador();
        n.Entrar("ana", "ana456");
        n.Get(Pagina);
        n.Post("lnk_salida");
        Assert.Equal("/quarimex_k_inisal.aspx", n.Destino);
        pedro.Get("cns/quarimex_cns_men.aspx");
        Assert.Equal(HttpStatusCode.OK, pedro.Estado);
    }
}
