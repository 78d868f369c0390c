using System.Web.UI.WebControls;

public partial class _quarimex_cns_men
{
    protected Label lbluser;
    protected DropDownList ddlRecon;
    protected DropDownList ddlmodulo;
    protected ListBox lstmodulo;
    protected LinkButton lnksalida;
    protected Label lbltem;
    protected Label lblInfo;
}
