using System.Web.UI.WebControls;

public partial class _quarimex_cns_apl
{
    protected Label lblrecon;
    protected Label lblRep;
    protected Label Label1;
    protected ListBox liscns;
    protected ListBox liscns2;
}
