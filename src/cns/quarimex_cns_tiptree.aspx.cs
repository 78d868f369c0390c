/*
 * Guards the page with a session check, then builds a drop-down menu and a three-level tree from
 * stored-procedure results. When a tree node is picked, it sets the frame address LX_frame and the
 * session parameters for the chosen screen. Page_Init runs first: it compares the session's user
 * name and session code against what Y0_Seg reads for the user number and redirects on any
 * mismatch before Page_Load runs. Tree rows are first loaded into the TABTREE table of L_dataset
 * by W1_CreaTablas and then walked by W2_LeeMenu, while every query method shares the single
 * G_ConectaBD connection and reports through fields.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Profile;

public partial class Quarimex_cns_tiptree : System.Web.UI.Page
{
    protected Menu men_rec;
    protected Image imglogo;
    protected LinkButton lnk_salida;
    protected TableCell tabideCell01;
    protected Label lbluser;
    protected TableCell tabideCell02;
    protected TableRow tabideRow0;
    protected TreeView tre_menu;
    protected Table tabcaj;
    protected TableCell TableCell1;
    protected TableCell TableCell2;
    protected TableRow TableRow1;
    protected Table tabide;
    protected Label lbltem;
    protected HtmlForm form1;

    private string G_Clave = "'CLAVE_PLACEHOLDER'";
    //CONEXION
    private SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    //Tabla
    private DataSet L_dataset = new DataSet();    
    //Variables
    private string G_String;
    private string G_Columnas;
    private string[] G_Col = new string[20];
    private string[] G_Ren = new string[20];
    private string G_Renglones;
    /// <summary>
    /// These arrays hold the most recent level-1 and level-2 nodes; indexes start at 1, so at most
    /// 49 root nodes and 199 second-level nodes fit before an IndexOutOfRangeException.
    /// </summary>
    private TreeNode[] L_nodoraiz = new TreeNode[50];
    private TreeNode[] L_nodoniv2 = new TreeNode[200];
    private int G_ind;
    private int G_ind2;
    private string G_Redirect = "";
    private string LA_frame = "";
    public string LX_frame = "";
    public string LX_body = "";
    private string G_Cadena;
    private string LX_cusr = "";
    private string LX_cses = "";
    private string L_nusr = "";
    private string L_cusr = "";
    private string L_cses = "";
    private string[] G_Parte = new string[10];

    protected void Page_Init(object sender, EventArgs e)
    {
        L_cusr = string.Format("{0}", Session["SG_nomu"]);
        L_nusr = string.Format("{0}", Session["SG_nusr"]);
        L_cses = string.Format("{0}", Session["SG_cses"]);
        // Response.Redirect(string) ends the request, so no later line runs when either session
        // value is empty.
        if (L_nusr.Length.Equals(0) || L_cses.Length.Equals(0)) { Response.Redirect("../quarimex_k_segsis.aspx"); }
        Y0_Seg("quarimex$2013..dt_a$$_$ss " + L_nusr);
        // If Y0_Seg reads no row, LX_cusr and LX_cses stay empty; since L_cses was checked to be
        // non-empty, that case redirects too.
        if (LX_cusr != L_cusr || LX_cses != L_cses) { Response.Redirect("../quarimex_k_segsis.aspx"); }
        if (!IsPostBack)
        {
            A0_InicioREC();
        }
    }


    protected void A0_InicioREC()
    {
        // X0_exec leaves column 0 of the last row in G_String, which becomes the text of the root
        // menu item.
        X0_exec("quarimex$2013..dt_a$_z$zzsrec_base c$$");

        MenuItem Item = new MenuItem();
        Item.Text = "&nbsp; &nbsp; " + G_String;
        Item.Value = "";
        A1_LeeREC(Item, "quarimex$2013..dt_a$_z$zzsrec_no 'c$$'," + L_nusr);
        men_rec.Items.Add(Item);
    }

    /// <summary>
    /// Adds one child item under e_MenItem1 for each row, using column 1 as the indented text and
    /// columns 2 and 3 joined by ':' as the value. For example, columns 2 and 3 of 5 and 7 give the
    /// value '5:7', which men_rec_MenuItemClick later shows in lbltem.
    /// </summary>
    protected void A1_LeeREC(MenuItem e_MenItem1, string instruccionSQL)
    {
        string val = "";
        SqlCommand SC = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        SqlDataReader RSR = SC.ExecuteReader();
        try
        {
            while (RSR.Read())
            {
                G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}", RSR[0], RSR[1], RSR[2], RSR[3]);
                G_Col = G_Columnas.Split('ç');
                val = G_Col[2] + ":" + G_Col[3];
                X0_MenuItem2(e_MenItem1, "&nbsp; &nbsp; " + G_Col[1], val);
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

    protected void Page_Load(object sender, EventArgs e)
    {

        lnk_salida.Text = "<img src='../$di/$def/$bot/Boton-Salida.png'  border='0' onmouseover=\" src='../$di/$def/$bot/Boton-Salida-over.png' \" onmouseout= \" src='../$di/$def/$bot/Boton-Salida.png' \" />";

        if (!IsPostBack)
        {
            LA_frame = "$am/quarimex_$am_apl.aspx";
            LX_frame = "$am/quarimex_$am_apl.aspx";
            // The table name TABTREE ties this load to W2_LeeMenu, which reads that table by name.
            W1_CreaTablas("TABTREE", "quarimex$2013..dt_a$_z$zzseltree " + L_nusr);
            W2_LeeMenu();
            lbluser.Text = string.Format("{0}", Session["SG_user"]);
            lbluser.ToolTip = string.Format("{0}", Session["SG_nomu"]);

            this.DataBind();

        }
    }
    protected void ddlRecon_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
    protected void men_rec_MenuItemClick(object sender, MenuEventArgs e)
    {
        lbltem.Text = men_rec.SelectedValue;
    }

    protected void X0_MenuItem2(MenuItem e_MenuItem, string e_nomb, string e_val)
    {
        MenuItem Child = new MenuItem();
        Child.Text = e_nomb;
        Child.Value = e_val;
        e_MenuItem.ChildItems.Add(Child);
    }
    /// <summary>
    /// SqlDataAdapter.Fill adds the rows to L_dataset under e_nomtab; the finally closes the
    /// connection again if Fill throws, and Close on an already closed connection does nothing.
    /// </summary>
    protected void W1_CreaTablas(string e_nomtab, string instruccionSQL)
    {
        SqlCommand SC = new SqlCommand(instruccionSQL, G_ConectaBD);
        SqlDataAdapter SDA = new SqlDataAdapter(SC);
        try
        {
            G_ConectaBD.Open();
            SDA.Fill(L_dataset, e_nomtab);
            G_ConectaBD.Close();
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }

    /// <summary>
    /// Rows must arrive in tree order, with column 1 giving the level. A level-2 row is attached to
    /// the latest level-1 node and a level-3 row to the latest level-2 node, so a level-2 or
    /// level-3 row that comes before any parent finds a null slot and throws a
    /// NullReferenceException. Any other level writes 'Error' into lbluser and the row is skipped.
    /// </summary>
    protected void W2_LeeMenu()
    {
        string val="";
        G_ind = 0;
        G_ind2 = 0;
        foreach (DataRow RW in L_dataset.Tables["TABTREE"].Rows)
        {
            // Joining the nine columns with 'ç' and splitting again turns each column into a
            // string; a column that itself contains 'ç' shifts the later indexes.
            G_Renglones = string.Format("{0}ç{1}ç{2}ç{3}ç{4}ç{5}ç{6}ç{7}ç{8}", RW[0], RW[1], RW[2], RW[3], RW[4], RW[5], RW[6], RW[7], RW[8]);
            G_Ren = G_Renglones.Split('ç');

            if (G_Ren[8].Length == 0) { G_Ren[8] = "Dat8"; }
            // The value packs four '|'-separated parts: flag, page path, object and title. With
            // column 2='Texto', 3='cd', 4='ab', 7='0' and an empty column 8 it becomes
            // '0|ab/quarimex_ab_cd|Dat8|Texto'; with column 7='1' the page part ends in '_wmope'
            // instead of '_cd'.
            if (G_Ren[7].Equals("0"))
            {
                val = G_Ren[7] + "|" + G_Ren[4] + "/quarimex_" + G_Ren[4] + "_" + G_Ren[3] + "|" + G_Ren[8] + "|" + G_Ren[2];
            }
            else
            {
                val = G_Ren[7] + "|" + G_Ren[4] + "/quarimex_" + G_Ren[4] + "_wmope|" + G_Ren[8] + "|" + G_Ren[2];
            }

            switch (G_Ren[1])
            {
                case "1":
                    G_ind++;
                    L_nodoraiz[G_ind] = new TreeNode(G_Ren[2], val, "");
                    tre_menu.Nodes.Add(L_nodoraiz[G_ind]);
                    break;
                case "2":
                    G_ind2++;
                    L_nodoniv2[G_ind2] = new TreeNode(G_Ren[2], val, "");
                    L_nodoraiz[G_ind].ChildNodes.Add(L_nodoniv2[G_ind2]);
                    break;
                case "3":
                    W3_ArbolNodoHijo(L_nodoniv2[G_ind2], G_Ren[2], val);
                    break;
                default:
                    lbluser.Text = "Error";
                    break;
            }
        }
    }

    protected void W3_ArbolNodoHijo(TreeNode e_nodo, string e_nomb, string e_val)
    {
        TreeNode child = new TreeNode();
        child.Text = e_nomb;
        child.Value = e_val;
        e_nodo.ChildNodes.Add(child);
    }

    /// <summary>
    /// Splits the node value built in W2_LeeMenu back into its parts; a '|' inside one of those
    /// parts shifts or cuts the parts after it.
    /// </summary>
    protected void tre_menu_SelectedNodeChanged(object sender, EventArgs e)
    {
        G_Cadena = tre_menu.SelectedValue;
        G_Parte = G_Cadena.Split('|');

        if (G_Parte[0].Equals("0"))
        {
            // For '0|ab/quarimex_ab_cd|Dat8|Texto' the target is 'ab/quarimex_ab_cd.aspx', and
            // lbltem shows it after 'Frame:'.
            G_Redirect = G_Parte[1] + ".aspx";
            lbltem.Text = "Frame:" + G_Redirect;
        }
        else
        {
            // Any other flag also resets the session paging values and stores the object and the
            // title for the opened page.
            Session["SG_pag"] = "1";
            Session["SG_rxp"] = "10";
            Session["SG_objeto"] = G_Parte[2];
            Session["SG_titulo"] = "PARAMETROS: " + G_Parte[3];

            G_Redirect = G_Parte[1] + ".aspx";
        }

        if (LA_frame.Equals(G_Redirect)) { return; }
        // LX_frame is public, and DataBind re-evaluates the page's binding expressions so they
        // pick up the new address.
        LX_frame = G_Redirect;
        this.DataBind();
    }

    /// <summary>
    /// Runs a different procedure from lnk_salida_Click and leaves the session in place before
    /// going to the static page.
    /// </summary>
    protected void Imbsalida_Click(object sender, ImageClickEventArgs e)
    {
        X0_exec("quarimex$2013..dt_i$$_$dses " + L_nusr);
        Response.Redirect("quarimex_a0$_k_inisal.htm");
    }

    /// <summary>
    /// Unlike the other readers this has no catch, so a SqlException reaches the caller after the
    /// finally closes the connection; with no rows G_String keeps its previous value.
    /// </summary>
    protected void X0_exec(string instruccionSQL)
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
                G_String = G_Col[0];
            }
        }
        finally
        {
            G_ConectaBD.Close();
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
            lbluser.Text = "Error: en la lectura";
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    /// <summary>
    /// Runs the session-ending procedure for the user number, then clears the session so any later
    /// request fails the empty-value check in Page_Init.
    /// </summary>
    protected void lnk_salida_Click(object sender, EventArgs e)
    {
        X0_exec("quarimex$2013..dt_a$$_$dses " + L_nusr);
        Session.Clear();
        Response.Redirect("../quarimex_k_inisal.aspx");
    }
}
