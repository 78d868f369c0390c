/*
 * Fills the two title labels and the LX_body text from stored-procedure results on the first
 * request, and turns five link buttons into hover-swapping images that redirect to paths kept in
 * session. A1_LeeNombre and K0_body share one SqlConnection field, each opening and closing it
 * around a single reader, so they must run one after another. They hand their results back through
 * the fields G_Titulo and LX_body rather than through return values, and DataBind runs last so
 * binding expressions see the loaded values.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class Quarimex_cns_inifrm : System.Web.UI.Page
{
    protected LinkButton lnkdflu;
    protected LinkButton lnknorm;
    protected LinkButton lnkman1;
    protected LinkButton lnkman2;
    protected LinkButton lnkman3;
    protected Image Image;
    protected Label lblrecon;
    protected Label lblsistem;
    protected Table Table1;
    protected Label lbltem;
    protected HtmlForm Form2;

    private string G_Clave = "'CLAVE_PLACEHOLDER'";
    //CONEXION
    private SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    //Texto
    private string G_Titulo = "";
    //Variables
    private string G_Columnas;
    public string[] G_scrip = new string[16];
    private string[] G_Col = new string[10];
    private string LX_cusr = "";
    private string LX_cses = "";
    private string L_nusr = "";
    private string L_cusr = "";
    private string L_cses = "";
    public string LX_body = "";

    protected void Page_Load(object sender, EventArgs e)
    {

        // A LinkButton renders its Text as inner HTML, so each button shows an image whose src the
        // inline onmouseover and onmouseout handlers swap between the normal file and the -over
        // file.
        lnkdflu.Text = "<img src=\"../$di/$def/$bot/Boton-Diagrama-de-Flujo.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Diagrama-de-Flujo-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Diagrama-de-Flujo.png\"'/>";
        lnknorm.Text = "<img src=\"../$di/$def/$bot/Boton-Normatividad.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Normatividad-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Normatividad.png\"'/>";
        lnkman1.Text = "<img src=\"../$di/$def/$bot/Boton-Manual-1.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Manual-1-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Manual-1.png\"'/>";
        lnkman2.Text = "<img src=\"../$di/$def/$bot/Boton-Manual-2.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Manual-2-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Manual-2.png\"'/>";
        lnkman3.Text = "<img src=\"../$di/$def/$bot/Boton-Manual-3.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Manual-3-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Manual-3.png\"'/>";
    
    
        L_nusr = string.Format("{0}", Session["SG_nusr"]);
        L_cusr = string.Format("{0}", Session["SG_nomu"]);
        L_cses = string.Format("{0}", Session["SG_cses"]);

        if (!IsPostBack)
        {
            // A1_LeeNombre leaves its result in G_Titulo, so each label must be copied right after
            // its own call; if the second query returns no rows, G_Titulo still holds the first
            // title and lblsistem shows that.
            A1_LeeNombre("quarimex$2013..dt_a$$_$recon 2");
            lblrecon.Text = G_Titulo;

            A1_LeeNombre("quarimex$2013..dt_a$$_$sis ");
            lblsistem.Text = G_Titulo;

            // G_Clave is appended as the second argument, and LX_body must be set before DataBind
            // evaluates the page's binding expressions.
            K0_body("quarimex$2013..dt_a$_a$f$scr002 'c$$'," + G_Clave);
            this.DataBind();
        }
    }
    protected void Y0_Seg(string instruccionSQL)
    {
        SqlCommand SC = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader RSR = SC.ExecuteReader();
        try
        {
            while (RSR.Read())
            {
                G_Columnas = string.Format("{0}ç{1}", RSR[0], RSR[1]);
                G_Col = G_Columnas.Split('ç');

                LX_cusr = G_Col[0];
                LX_cses = G_Col[1];

            }
        }
        catch (SqlException)
        {
            lbltem.Text = "Error: en la lectura";
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }

    /// <summary>
    /// Runs the given statement and keeps column 0 of the last row read in G_Titulo. Appending 'ç'
    /// and splitting makes G_Col[0] the text before the first 'ç': a value 'Alta' becomes 'Altaç',
    /// which splits into 'Alta' and an empty string. With no rows G_Titulo keeps its previous
    /// value, and a SqlException while reading sets lbltem to an error message instead of
    /// propagating.
    /// </summary>
    protected void A1_LeeNombre(string instruccionSQL)
    {
        SqlCommand SC = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader RSR = SC.ExecuteReader();

        try
        {
            while (RSR.Read())
            {
                G_Columnas = string.Format("{0}ç", RSR[0]);
                G_Col = G_Columnas.Split('ç');
                G_Titulo = G_Col[0];

            }
        }
        catch (SqlException)
        {
            lbltem.Text = "Error: en la lectura";
        }
        finally
        {
            // Closing here returns the shared connection to the closed state, because Open on an
            // already open SqlConnection throws and the next reader method calls Open again.
            G_ConectaBD.Close();
        }
    }
    protected void lnkdflu_Click(object sender, EventArgs e)
    {
        // string.Format turns a missing session entry into an empty string, so the redirect then
        // goes to '../d$$/' itself; the other four handlers follow the same pattern with their own
        // keys.
        Response.Redirect("../d$$/" + string.Format("{0}", Session["VG_dflu"]));
    }
    protected void lnknorm_Click(object sender, EventArgs e)
    {
        Response.Redirect("../d$$/" + string.Format("{0}", Session["VG_norm"]));
    }
    protected void lnkman1_Click(object sender, EventArgs e)
    {
        Response.Redirect("../d$$/" + string.Format("{0}", Session["VG_man1"]));
    }
    protected void lnkman2_Click(object sender, EventArgs e)
    {
        Response.Redirect("../d$$/" + string.Format("{0}", Session["VG_man2"]));
    }
    protected void lnkman3_Click(object sender, EventArgs e)
    {
        Response.Redirect("../d$$/" + string.Format("{0}", Session["VG_man3"]));
    }
    /// <summary>
    /// Uses the same read pattern as A1_LeeNombre but without appending 'ç'. LX_body gets the part
    /// of column 0 from the last row that comes before its first 'ç', or the whole value if it has
    /// none, and with no rows it stays empty.
    /// </summary>
    protected void K0_body(string instruccionSQL)
    {
        SqlCommand SC = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader RSR = SC.ExecuteReader();
        try
        {
            while (RSR.Read())
            {
                G_Columnas = string.Format("{0}", RSR[0]);
                G_Col = G_Columnas.Split('ç');

                LX_body = G_Col[0];
            }
        }
        catch (SqlException)
        {
            lbltem.Text = "Error: en la lectura";
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
