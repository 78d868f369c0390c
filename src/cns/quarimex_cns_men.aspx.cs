/*
 * Builds a consultation menu page: it checks the caller's session against values from the
 * database, fills three selection lists, and reads documentation links and a background color.
 * Page_Load runs the security check on every request; the lists, body code and color are loaded
 * only on the first request, and on postbacks the documentation is re-read and the color is taken
 * back from ViewState. Each reader method opens the shared connection, runs one stored-procedure
 * call, reads every row and closes the connection in a finally block. Each reader joins a row's
 * columns with 'ç' and splits them into G_Col, so column values must not contain 'ç' or the
 * indexes shift.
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

public partial class _quarimex_cns_men : System.Web.UI.Page
{
    /// <summary>
    /// One connection shared by all reader methods; each opens and closes it, so the calls must run
    /// one after another, since opening an already open SqlConnection throws.
    /// </summary>
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave = "'CLAVE_PLACEHOLDER'";
    public string[] G_scrip = new string[16];
    /// <summary>
    /// Overwritten by every Split, so it holds only the most recent row's columns.
    /// </summary>
    string[] G_Col = new string[10];
    string SG_nusr, SG_nrec, SG_nmod, SG_gcns;
    string LX_cusr = "", LX_cses = "";
    string L_nusr = "", L_cusr = "", L_cses = "", L_prefijo,L_subfijo;
    /// <summary>
    /// Filled by K0_body from the first column of its last row.
    /// </summary>
    public  string LX_body = "";
    string LX_colorBox = "";
    string SEG_cusr, SEG_cses;
    string G_Columnas;       //columnas con valores separados por ç --- G_Col es el arreglo de columnas

    protected void Page_Load(object sender, EventArgs e)
    {
        lnksalida.Text = @"<img src=""../$di/$def/$bot/Boton-Salida.png""  border=""0"" onmouseover='src=""../$di/$def/$bot/Boton-Salida-over.png""' onmouseout='src=""../$di/$def/$bot/Boton-Salida.png""'/>";
        // Client-side script: a click loads the selected group's form into the frame named apli,
        // passing the list value as e_gcns, and a double click loads the application page there.
        lstmodulo.Attributes.Add("ondblclick", "parent.apli.location.href = 'quarimex_cns_apl.aspx'");
        lstmodulo.Attributes.Add("onclick", "parent.apli.location.href = 'quarimex_cns_inifrm.aspx?e_gcns='+document.getElementById('lstmodulo').value");
        //-----------------------------------------------------------------------
        L_nusr = string.Format("{0}", Session["SG_nusr"]);
        L_cusr = string.Format("{0}", Session["SG_nomu"]);
        L_cses = string.Format("{0}", Session["SG_cses"]);
        // An empty user number becomes "0" so the security procedure always receives a value.
        if (L_nusr.Length.Equals(0)) { L_nusr = "0"; }
        Y0_Seg("quarimex$2013..dt_a$$_$ss " + fn_Sql(L_nusr));
        // Empty session values are replaced with fixed markers; otherwise an empty session would
        // equal the empty LX_ fields left when Y0_Seg reads no row, and the check would pass.
        if (L_cusr.Length.Equals(0) || (L_cses.Length.Equals(0))) { L_cusr = "$PEPD$"; L_cses = "_/$%PEPD_/$%_"; }
        // Any mismatch between the session pair and the pair returned by Y0_Seg sends the caller
        // to the security page.
        if (LX_cusr != L_cusr || LX_cses != L_cses) { Response.Redirect("../quarimex_k_segsis.aspx"); }
        //-----------------------------------------------------------------------
        SG_nrec = string.Format("{0}", Session["SG_nrec"]);
        SG_nmod = string.Format("{0}", Session["SG_nmod"]);
        SG_nusr = string.Format("{0}", Session["SG_nusr"]);
        SG_gcns = string.Format("{0}", Session["SG_gcns"]);
        // The lists are filled only on the first request, and the return skips the postback path
        // below.
        if (!this.IsPostBack)
        {
            lbluser.Text = string.Format("{0}", Session["SG_user"]);
            lbluser.ToolTip = string.Format("{0}", Session["SG_nomu"]);
            //combo de reconocedores
            A1_LeeRecon("quarimex$2013..dt_a$$_$srec " + fn_Sql(SG_nrec) + "," + fn_Sql(SG_nusr));
            A2_LeeModul("quarimex$2013..dt_a$$_$smod " + fn_Sql(SG_nmod) + "," + fn_Sql(SG_nusr));
            A3_LeeGrep("quarimex$2013..dt_c$$_c$sgcns " + fn_Sql(SG_nmod) + "," + fn_Sql(SG_nusr));   //listBox
           X1_Doc("quarimex$2013..dt_t$_t$sdoc " + fn_Sql(ddlmodulo.SelectedValue) + "," + G_Clave);//Documentacion
           K0_body("quarimex$2013..dt_a$_a$m$scr001 'c$$'," + G_Clave);  //codigo y color  del fondo
            K1_ColorBox();
            // Binds page expressions after LX_body has been set by K0_body.
            this.DataBind();
            return;
        }
        // On postback the documentation is re-read for the current module, and the color comes
        // from ViewState because K0_body is not run again.
        X1_Doc("quarimex$2013..dt_t$_t$sdoc " + fn_Sql(ddlmodulo.SelectedValue) + "," + G_Clave);
        K1_ColorBox();
}//----------------------------------------------------------------------
    protected void K1_ColorBox()
    {
        // Reads the color name that K0_body saved, so it survives postbacks.
        LX_colorBox = string.Format("{0}", this.ViewState["LX_colorBox"]);
        ddlRecon.BackColor = System.Drawing.Color.FromName(LX_colorBox);
        ddlmodulo.BackColor = System.Drawing.Color.FromName(LX_colorBox);
        lstmodulo.BackColor = System.Drawing.Color.FromName(LX_colorBox);
    }
    /// <summary>
    /// Adds one item per row: column 0 is the value, column 1 the text and column 2 the selected
    /// flag, read by fn_Bool.
    /// </summary>
    protected void A1_LeeRecon(string instruccionSQL)
    {
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        { 
            while (miReader.Read())
            {
                ListItem item = new ListItem();
                G_Columnas = string.Format("{0}ç{1}ç{2}", miReader[0], miReader[1], miReader[2]);
                G_Col = G_Columnas.Split('ç');
                item.Value = G_Col[0];
                item.Text = G_Col[1];
                item.Selected = fn_Bool(G_Col[2]);
                ddlRecon.Items.Add(item);
            }
        }
        catch (SqlException)
        {
            lbltem.Text = "Error: en el reconocedor";
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    /// <summary>
    /// Keeps only the last row; with no rows, both fields stay null and the redirect path is built
    /// with empty parts.
    /// </summary>
    protected void A1_LeeRecon2(string instruccionSQL)
    {
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            while (miReader.Read())
            {
                G_Columnas = string.Format("{0}ç{1}", miReader[0], miReader[1]);
                G_Col = G_Columnas.Split('ç');
                L_prefijo = G_Col[0];
                L_subfijo = G_Col[1];
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    protected void A2_LeeModul(string instruccionSQL)
    {
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            while (miReader.Read())
            {
                ListItem item = new ListItem();
                G_Columnas = string.Format("{0}ç{1}ç{2}", miReader[0], miReader[1], miReader[2]);
                G_Col = G_Columnas.Split('ç');
                item.Value = G_Col[0];
                item.Text = G_Col[1];
                item.Selected = fn_Bool(G_Col[2]);
                ddlmodulo.Items.Add(item);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    /// <summary>
    /// Fills the group list with value and text only, so no item is preselected.
    /// </summary>
    protected void A3_LeeGrep(string instruccionSQL)
    {//recupera datos de la bd
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            while (miReader.Read())
            {
                ListItem item = new ListItem();
                G_Columnas = string.Format("{0}ç{1}", miReader[0], miReader[1]);
                G_Col = G_Columnas.Split('ç');
                item.Value = G_Col[0];
                item.Text = G_Col[1];
                lstmodulo.Items.Add(item);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    //---------------------------- A0_Asigna Salida-------------------------------------------
    protected void A0_AsigSalid(string instruccionSQL)
    {
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            while (miReader.Read())
            {
                lbltem.Text = string.Format("{0}", miReader[0]);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    protected void Imbsalida_Click(object sender, ImageClickEventArgs e)
    {
        SG_nusr = string.Format("{0}", Session["SG_nusr"]);
        // Ends the user's session in the database before leaving the page.
        A0_AsigSalid("quarimex$2013..dt_a$$_$dses " + fn_Sql(SG_nusr));
        Response.Redirect("../quarimex_k_inisal.aspx");
    }
  
    protected void ddlRecon_SelectedIndexChanged(object sender, EventArgs e)
    {
        Session["SG_gcns"] = 0;
        SG_nrec = string.Format("{0}", Session["SG_nrec"]);
        A1_LeeRecon2("quarimex$2013..dt_a$$_$selrec " + fn_Sql(ddlRecon.SelectedValue));
        // The new recognizer is stored before the redirect, e.g. prefix "abc" and suffix "xyz"
        // lead to ../abc/quarimex_xyz_k_inisel.aspx.
        Session["SG_nrec"] = ddlRecon.SelectedValue;
         Response.Redirect("../" + L_prefijo + "/quarimex_" + L_subfijo + "_k_inisel.aspx");
    }
    protected void ddlmodulo_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Switching module clears the selected consultation group.
        Session["SG_gcns"] = 0;
        Session["SG_nmod"] = ddlmodulo.SelectedValue;
        Response.Redirect("quarimex_cns_k_inisel.aspx");
    }
    protected void lstmodulo_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Stores the ListItem object itself, not just its text.
        Session["SG_nomt"] = lstmodulo.SelectedItem; //---titulo reporte---
        Session["SG_gcns"] = lstmodulo.SelectedValue;
        SG_gcns = string.Format("{0}", Session["SG_gcns"]);
        // SG_nmod and SG_nusr were set from the session by Page_Load, which runs before this
        // handler.
        A0_AsigSalid("quarimex$2013..dt_c$$_c$cpycns " + fn_Sql(SG_nmod) + "," + fn_Sql(SG_nusr) + "," + fn_Sql(SG_gcns));
    }
    /// <summary>
    /// Keeps the last row's two columns as the expected user and session values compared in
    /// Page_Load; with no rows they stay empty.
    /// </summary>
    protected void Y0_Seg(string instruccionSQL)
    {
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            while (miReader.Read())
            {
                G_Columnas = string.Format("{0}ç{1}", miReader[0], miReader[1]);
                G_Col = G_Columnas.Split('ç');
                LX_cusr = G_Col[0]; LX_cses = G_Col[1];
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
    protected void lnksalida_Click(object sender, EventArgs e)
    {
        SG_nusr = string.Format("{0}", Session["SG_nusr"]);
        // Set just before the redirect below.
        lblInfo.Text = "hola:" + SG_nusr;
        A0_AsigSalid("quarimex$2013..dt_a$$_$dses " + fn_Sql(SG_nusr));
        Response.Redirect("../quarimex_k_inisal.aspx");
    }
    /// <summary>
    /// An empty string and "0" give false, and any other text, such as "1", gives true.
    /// </summary>
    protected bool fn_Bool(string X)
    {
        if (X.Length.Equals(0)) { X = "0"; }
        if (X.Equals("0")) { return false; }
        return true;
    }//--------------------------------------
    /// <summary>
    /// Wraps the value in single quotes and doubles embedded quotes, e.g. O'Neil becomes 'O''Neil';
    /// null becomes ''.
    /// </summary>
    protected string fn_Sql(string X)
    {
        return "'" + string.Format("{0}", X).Replace("'", "''") + "'";
    }
    //* body codigo y colores-------- 
    protected void K0_body(string instruccionSQL)
    {
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            while (miReader.Read())
            {
                G_Columnas = string.Format("{0}ç{1}", miReader[0], miReader[1]);
                G_Col = G_Columnas.Split('ç');
                LX_body = G_Col[0];
                // Saved in ViewState so K1_ColorBox can apply it on postbacks without another
                // query.
                this.ViewState["LX_colorBox"] = G_Col[1];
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
    /// Copies five columns of the last row into session keys; with no rows the keys keep their
    /// earlier values.
    /// </summary>
    protected void X1_Doc(string instruccionSQL)
    {
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            while (miReader.Read())
                   {
                    G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}ç{4}", miReader[0], miReader[1], miReader[2], miReader[3], miReader[4]);
                    G_Col = G_Columnas.Split('ç');
                    Session["VG_dflu"] = G_Col[0];    //documentacion para lector_usuario
                    Session["VG_norm"] = G_Col[1];    //documentacion normateca
                    Session["VG_man1"] = G_Col[2];    //manual usuario 1
                    Session["VG_man2"] = G_Col[3];    //manual usuario 2
                    Session["VG_man3"] = G_Col[4];    //manual usuario 3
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
