/*
 * Code-behind for the levels grid user control; Page_Load is empty.
 */
using System;

namespace Welririx.Resources
{
    public partial class CreditRatinglevelPage : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
