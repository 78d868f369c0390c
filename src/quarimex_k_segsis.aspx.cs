/*
 * Checks a user name and password through a database procedure call. The button handler quotes
 * both inputs into one batch, and Y0_Ises runs it, copies the first six columns of each returned
 * row into session keys and sets L_entra. The handler then redirects on success or shows an error
 * text.
 */
using System;
using System.Configuration;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

public partial class _quarimex_k_segsis : System.Web.UI.Page
{
    protected TextBox txtuser;
    protected TextBox txtpass;
    protected Label lbltem;

    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string[] G_Col = new string[10];
    string G_Columnas;
    bool L_entra = false;

    protected void btnentrar_Click(object sender, EventArgs e)
    {
        Y0_Ises("quarimex$2013..dt_a$$_$ises " + fn_Sql(txtuser.Text) + "," + fn_Sql(txtpass.Text));
        if (L_entra) { Response.Redirect("cns/quarimex_cns_k_inisel.aspx"); }
        lbltem.Text = "Usuario o contraseña incorrectos";
    }
    protected void Y0_Ises(string instruccionSQL)
    {
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            while (miReader.Read())
            {
                G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}ç{4}ç{5}", miReader[0], miReader[1], miReader[2], miReader[3], miReader[4], miReader[5]);
                G_Col = G_Columnas.Split('ç');
                // Each row overwrites these keys, so with several rows the last row's values stay.
                Session["SG_nusr"] = G_Col[0];
                Session["SG_nomu"] = G_Col[1];
                Session["SG_cses"] = G_Col[2];
                Session["SG_user"] = G_Col[3];
                Session["SG_nrec"] = G_Col[4];
                Session["SG_nmod"] = G_Col[5];
                L_entra = true;
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    protected string fn_Sql(string X)
    {
        // Wraps the text in single quotes and doubles any quote inside, so O'Brien becomes
        // 'O''Brien'; null formats as empty and gives ''.
        return "'" + string.Format("{0}", X).Replace("'", "''") + "'";
    }
}
