/*
 * Gives the xUnit tests a small HTTP browser: Leer records every answer, and a 200 body becomes
 * the page whose form the next Post resubmits. Redirects are not followed, so tests read Destino
 * and Get the target themselves. Tests run one at a time, as a login ends that user's other
 * session.
 */
using System.Net;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A browser for the tests: keeps the cookies and the last page, and posts its form back
// with every hidden field and every list's selected value, as a browser does.
class Navegador
{
    /// <summary>
    /// Unfollowed redirects leave status and Location for the test; the cookies keep this
    /// instance's session.
    /// </summary>
    readonly HttpClient http = new(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri(Environment.GetEnvironmentVariable("QUARIMEX_URL") ?? "http://127.0.0.1:8090/")
    };
    /// <summary>
    /// Post always goes back to the last Get address, not to a redirect target.
    /// </summary>
    string url = "";
    public string Pagina = "";
    public HttpStatusCode Estado;
    public string Destino => ultima.Headers.Location?.OriginalString ?? "";
    HttpResponseMessage ultima;

    public string Get(string direccion)
    {
        url = direccion;
        return Leer(http.GetAsync(direccion).Result);
    }

    public string Post(string target, string argument = "", params (string, string)[] campos)
    {
        var forma = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Pagina, "<input type=\"hidden\" name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\""))
            forma[input.Groups[1].Value] = WebUtility.HtmlDecode(input.Groups[2].Value);
        foreach (Match lista in Regex.Matches(Pagina, "<select name=\"([^\"]*)\"(.*?)</select>", RegexOptions.Singleline))
        {
            var elegida = Regex.Match(lista.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            if (elegida.Success) forma[lista.Groups[1].Value] = elegida.Groups[1].Value;
        }
        forma["__EVENTTARGET"] = target;
        forma["__EVENTARGUMENT"] = argument;
        // Given fields go last and so replace scraped values.
        foreach (var (nombre, valor) in campos) forma[nombre] = valor;
        return Leer(http.PostAsync(url, new FormUrlEncodedContent(forma)).Result);
    }

    /// <summary>
    /// Image buttons submit their name with .x and .y click coordinates.
    /// </summary>
    public string Click(string imagen) => Post("", "", (imagen + ".x", "5"), (imagen + ".y", "5"));

    public string Entrar(string usuario, string clave)
    {
        Get("quarimex_k_segsis.aspx");
        return Post("", "", ("txtuser", usuario), ("txtpass", clave), ("btnentrar", "Entrar"));
    }

    /// <summary>
    /// Empty when no element has that id.
    /// </summary>
    public string Texto(string id) => WebUtility.HtmlDecode(Regex.Match(Pagina, "id=\"" + id + "\"[^>]*>([^<]*)<").Groups[1].Value);

    public string[] Opciones(string lista) => Regex.Matches(Regex.Match(Pagina, "<select name=\"" + lista + "\".*?</select>", RegexOptions.Singleline).Value, "<option[^>]*>([^<]*)<")
        .Select(m => m.Groups[1].Value).ToArray();

    string Leer(HttpResponseMessage respuesta)
    {
        ultima = respuesta;
        Estado = respuesta.StatusCode;
        var cuerpo = respuesta.Content.ReadAsStringAsync().Result;
        // After a redirect Pagina keeps the last real page for the next Post to resubmit.
        if (Estado == HttpStatusCode.OK) Pagina = cuerpo;
        return cuerpo;
    }
}
