/*
 * Code-behind for the setup page that the applet sets as its view; Page_Load does nothing, so the
 * applet does the page's work.
 */
using System;
using System.Web;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.ServerExtensions;

namespace Welririx.Resources {
    public partial class CreditRatingSetupPage : Welririx.UI.Web.Controls.Page {
        protected void Page_Load(object sender, EventArgs e) {

        }
    }
}
