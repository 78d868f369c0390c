/*
 * Page code-behind whose load handler does nothing, so the page's output comes only from its
 * markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class _quarimex_cns_k_inisel : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
