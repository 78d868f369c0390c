/*
 * On the first request, the page runs a fixed SQL command with the key in G_Clave and reduces the
 * result to one string. It takes the first piece of each row's first column, split on 'ç', and
 * keeps it in the public LX_body so markup can bind to it. An image button sends the user to the
 * start page.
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


public partial class Quarimex_cns_acer : System.Web.UI.Page
{
    protected ImageButton imbinicio;
    protected Table Table1;
    protected Table Table2;
    protected Label lblsistem;
    protected HtmlForm Form2;

    private string G_Clave = "'CLAVE_PLACEHOLDER'";
    //CONEXION
    private SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);

    //Variables
    private string G_Columnas;
    private string[] G_Col = new string[10];
    public string LX_body = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Runs only on the first load, so on postbacks LX_body keeps its initial empty string.
            K0_body("quarimex$2013..dt_a$_a$f$scr002 'c$$'," + G_Clave);
            this.DataBind();
        }

    }
    protected void imbinicio_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect("quarimex_cns_inifrm.aspx");
    }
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
                // For "abcçdef", Split gives {"abc","def"}; text without 'ç' gives one element.
                G_Col = G_Columnas.Split('ç');

                // Each row overwrites it, so the last row wins, and no rows leaves "".
                LX_body = G_Col[0];
            }
        }
        catch (SqlException)
        {
            lblsistem.Text = "Error: en la lectura";
        }
        finally
        {
            // Closes the shared connection even after a read error.
            G_ConectaBD.Close();
        }
    }
}
