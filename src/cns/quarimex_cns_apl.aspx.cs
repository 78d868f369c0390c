/*
 * Shows two lists of saved queries, each filled by a stored procedure filtered by the session's
 * module, user and group. Choosing an item in one list reloads the other list, builds a client
 * script that opens a detail page for that number, and stores the choice and paging defaults in
 * session. The image-button handlers read those session values back to redirect to parameter pages
 * or to run a delete. Every query shares one connection field, opened and closed per call, and the
 * background code and label colour are reloaded on every request.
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

public partial class _quarimex_cns_apl : System.Web.UI.Page
{
    /// <summary>
    /// One connection shared by A0_AsignaCNS, A0_AsignaTitulo and K0_body; each opens it and closes
    /// it in finally, so these calls must run one after another and never nest, since opening an
    /// already open connection throws.
    /// </summary>
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Titulo, SG_nusr, SG_nrec, SG_nmod, SG_gcns;
    int SG_napl;
    string G_Clave = "'CLAVE_PLACEHOLDER'";
    /// <summary>
    /// Slots 1 to 15 are filled by the selection handlers; slot 0 is never assigned and stays null.
    /// </summary>
    public string[] G_scrip = new string[16];
    string [] G_Col = new string[10];
    public  string LX_body = "";
    int SG_vers = 0;
    string SEG_cusr, SEG_cses, G_Columnas;
    DBNull Null;
    protected void Page_Load(object sender, EventArgs e)
    {
        liscns.Attributes.Add("ondblclick", "fn_consult0()");
        liscns2.Attributes.Add("ondblclick", "fn_consult1()");
        // string.Format turns a missing session key into an empty string instead of null, so
        // fn_Sql always receives text.
        SG_nusr = string.Format("{0}", Session["SG_nusr"]);
        SG_nmod = string.Format("{0}", Session["SG_nmod"]);
        SG_gcns = string.Format("{0}", Session["SG_gcns"]);
        Label1.Text = "En las Consultas se  Modifica y Crea Nuevas Consultas Personalizadas.";
        // The lists are queried only on the first request; postbacks do not reload them here.
        if (!this.IsPostBack)
        {
            // The trailing 0 or 1 is the last procedure argument and tells the two lists apart;
            // the string arguments go through fn_Sql for quoting.
            A0_AsignaCNS("quarimex$2013..dt_c$$_c$sconsult " + fn_Sql(SG_nmod) + "," + fn_Sql(SG_nusr) + "," + fn_Sql(SG_gcns) + "," + 0, liscns);                     //modif         *
            A0_AsignaCNS("quarimex$2013..dt_c$$_c$sconsult_1 " + fn_Sql(SG_nmod) + "," + fn_Sql(SG_nusr) + "," + fn_Sql(SG_gcns) + "," + 1, liscns2);                   //modif         *
            A0_AsignaTitulo("quarimex$2013..dt_a$$_$recon 2");
            // If the title query returned no rows, G_Titulo is still null and the label reads just
            // " de: ".
            lblrecon.Text = G_Titulo + " de: ";
            lblRep.Text = string.Format("{0}", Session["SG_nomt"]);
        }
        // Runs on postbacks too, so LX_body and the label colours are set again on every request.
        K0_body("quarimex$2013..dt_a$_a$f$scr003 'c$$'," + G_Clave);  //codigo y color  del fondo
        this.DataBind();
    }
    //----------------------------------------------------------------------
    protected void K1_ColorBox(string LX_colorBox)   //BackColor
    {
        lblrecon.ForeColor = System.Drawing.Color.FromName(LX_colorBox);
        lblRep.ForeColor = System.Drawing.Color.FromName(LX_colorBox);
    }
      //*********************************************************************
    protected void liscns_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Reloading the other list clears its selection, so only one list holds a selection at a
        // time.
        liscns2.Items.Clear();
        A0_AsignaCNS("quarimex$2013..dt_c$$_c$sconsult_1 " + fn_Sql(SG_nmod) + "," + fn_Sql(SG_nusr) + "," + fn_Sql(SG_gcns) + "," + 1, liscns2);                   //modif         *
        SG_napl = System.Convert.ToInt32(liscns.SelectedValue);
        G_scrip[1] = "<script language='JavaScript'> \n";
        G_scrip[2] = "<!-- \n";
        G_scrip[3] = "  function fn_consult0() { \n";
        G_scrip[4] = "  if(window.repwindow) \n";
        G_scrip[5] = "    repwindow.close(); \n";
        // For a selected value of 42 this writes
        // window.open('quarimex_cns_cns.aspx?e_napl=42',...); fn_consult0 is the double-click
        // handler attached in Page_Load.
        G_scrip[6] = "    repwindow=window.open('quarimex_cns_cns.aspx?e_napl=" + SG_napl + "','',''); \n";
        G_scrip[7] = "} \n";
        G_scrip[8] = "  function fn_cerrar() { \n";
        G_scrip[9] = "   repwindow.close(); } \n";
        G_scrip[10] = "// \n";
        G_scrip[11] = "// \n";
        G_scrip[12] = "// \n";
        G_scrip[13] = "// \n";
        G_scrip[14] = "// --> \n";
        G_scrip[15] = "</script> \n";
        this.DataBind();
        // Version 0 marks the first list: imbPara and imbVers act only on 0, imbPara2 and imbElim
        // only on 1. Paging starts at page 1 with 20 rows, stored as doubles.
        Session["SG_vers"] =0;
        Session["SG_napl"] = liscns.SelectedValue;
        Session["SG_pag"] = 1d;
        Session["SG_rxp"] = 20d;
        Session["SG_nren"] = 0d;
        Session["SG_nmod2"] = SG_nmod;
    }
    protected void liscns2_SelectedIndexChanged(object sender, EventArgs e)
    {
        liscns.Items.Clear();
        A0_AsignaCNS("quarimex$2013..dt_c$$_c$sconsult " + fn_Sql(SG_nmod) + "," + fn_Sql(SG_nusr) + "," + fn_Sql(SG_gcns) + "," + 0, liscns);                     //modif         *
        SG_napl = System.Convert.ToInt32(liscns2.SelectedValue);
        G_scrip[1] = "<script language='JavaScript'> \n";
        G_scrip[2] = "<!-- \n";
        G_scrip[3] = "  function fn_consult1() { \n";
        G_scrip[4] = "  if(window.repwindow) \n";
        G_scrip[5] = "    repwindow.close(); \n";
        // Same script as the first handler, but named fn_consult1 and opening
        // quarimex_cns_cns1.aspx.
        G_scrip[6] = "    repwindow=window.open('quarimex_cns_cns1.aspx?e_napl=" + SG_napl + "','',''); \n";
        G_scrip[7] = "} \n";
        G_scrip[8] = "  function fn_cerrar() { \n";
        G_scrip[9] = "   repwindow.close(); } \n";
        G_scrip[10] = "// \n";
        G_scrip[11] = "// \n";
        G_scrip[12] = "// \n";
        G_scrip[13] = "// \n";
        G_scrip[14] = "// --> \n";
        G_scrip[15] = "</script> \n";
        this.DataBind();       
        Session["SG_vers"] =1;
        Session["SG_napl"] = liscns2.SelectedValue;
        Session["SG_pag"] = 1d;
        Session["SG_rxp"] = 20d;
        Session["SG_nren"] = 0d;
    }
  //*************************     A0_AsignaCNS  Consulta Alfabetica VAR   ***********************************
    protected void A0_AsignaCNS(string instruccionSQL, ListBox ddllist)
    { SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            while (miReader.Read())
            {
                ListItem item = new ListItem();
                // Both columns are joined with 'ç' and split again; a row (7, "Ventas") gives
                // value "7" and text "7 Ventas". If a column itself contains 'ç', the text shows
                // only the first two pieces.
                G_Columnas = string.Format("{0}ç{1}", miReader[0], miReader[1]); 
                G_Col = G_Columnas.Split('ç');
                item.Value = G_Col[0];
                item.Text = G_Col[0]+" "+G_Col[1];             
                ddllist.Items.Add(item);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
      //*************************     A0_AsignaTitulo  Consulta Alfabetica VAR   ***********************************
    protected void A0_AsignaTitulo(string instruccionSQL)
    {
        SqlCommand vordenSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader miReader = vordenSQL.ExecuteReader();
        try
        {
            // Only the last row's first column survives; with no rows G_Titulo keeps its earlier
            // value.
            while (miReader.Read())
            {
                G_Titulo = string.Format("{0}", miReader[0]);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    //*********************************************************************  
    protected void imbPara_Click(object sender, ImageClickEventArgs e)
    {
        // Convert.ToInt32 of a missing session value gives 0, so before any selection neither
        // branch redirects.
        SG_vers = System.Convert.ToInt32(Session["SG_vers"]);
        if (SG_vers == 0)
        {
            SG_napl = System.Convert.ToInt32(Session["SG_napl"]);
            if (SG_napl > 0)
                Response.Redirect("quarimex_rep_param.aspx?e_napl=" + SG_napl);
        }
    }
         //*********************************************************************
    protected void imbVers_Click(object sender, ImageClickEventArgs e)
    {
        SG_vers = System.Convert.ToInt32(Session["SG_vers"]);
        if (SG_vers == 0)
        {
            SG_napl = System.Convert.ToInt32(Session["SG_napl"]);
            if (SG_napl > 0)
                Response.Redirect("quarimex_rep_parver.aspx?e_napl=" + SG_napl);
        }
    }
    //*********************************************************************
    protected void imbInicio_Click(object sender, ImageClickEventArgs e)
    {
        // Resetting the number to 0 keeps the redirect and delete handlers from acting on a stale
        // selection.
        Session["SG_napl"] = 0;
        Response.Redirect("quarimex_cns_inifrm.aspx");
    }
    //*********************************************************************
    protected void imbPara2_Click(object sender, ImageClickEventArgs e)
    {
        SG_vers = System.Convert.ToInt32(Session["SG_vers"]);
        if (SG_vers == 1)
        {
            SG_napl = System.Convert.ToInt32(Session["SG_napl"]);
            if (SG_napl > 0)
                Response.Redirect("quarimex_rep_parper.aspx?e_napl=" + SG_napl);
        }
    }
    //*********************************************************************
    protected void imbElim_Click(object sender, ImageClickEventArgs e)
    {
        SG_vers = System.Convert.ToInt32(Session["SG_vers"]);
        if (SG_vers == 1)
        {
            SG_napl = System.Convert.ToInt32(Session["SG_napl"]);
            if (SG_napl > 0)
            {
                // The delete procedure is run through A0_AsignaTitulo, so any row it returns
                // overwrites G_Titulo; the success message is set whenever the call returns
                // without an exception.
                A0_AsignaTitulo("quarimex$2013..dt_r$$_$$delver " + fn_Sql(SG_nmod) + "," + fn_Sql(SG_nusr) + "," + fn_Sql(SG_gcns) + "," + SG_napl);
                Label1.Text = "El Numero de Reporte personalizado :(" + SG_napl + "). Fue Borrado Satisfactoriamente.";
            }
        }
    }
    //*********************************************************************
    protected string fn_Sql(string X)
    {
        // Doubles each single quote and wraps the value in quotes: O'Neil becomes 'O''Neil', and
        // null becomes ''.
        return "'" + string.Format("{0}", X).Replace("'", "''") + "'";
    }
    //*********************************************************************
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
                // Same join and split as A0_AsignaCNS; the last row decides both LX_body and the
                // colour passed to K1_ColorBox.
                G_Columnas = string.Format("{0}ç{1}", miReader[0], miReader[1]);
                G_Col = G_Columnas.Split('ç');
                LX_body = G_Col[0];
                K1_ColorBox(G_Col[1]);
            }
        }
        catch (SqlException)
        {
            // Only SqlException is caught here, and its message replaces the text set earlier in
            // Page_Load.
            Label1.Text = "Error: en la lectura";
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
