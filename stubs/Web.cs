// Stand-in for the Welririx framework: the applet base, the applets' local strings and the page commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web {
    public enum PageValidationMode { Automatic, Manual }

    /// <summary>
    /// The controller of one page. The page creates it, keeps it in Session and calls the methods that its buttons name.
    /// </summary>
    public abstract class VisualApplet {
        private readonly ComponentList compList = new ComponentList();
        private readonly User currentUser = new User();
        private readonly Dictionary<string, string> views = new Dictionary<string, string>();
        internal string TabTitle;

        public Controls.Page Page { get; internal set; }
        public string PagePath { get; internal set; }
        public bool IsClean { get; set; }
        /// <summary>
        /// Automatic validates the page's boxes before each method that a button raises; Manual leaves it to the applet.
        /// </summary>
        public PageValidationMode PageValidationMode { get; set; }

        protected internal ComponentList CompList {
            get { return compList; }
        }

        protected User CurrentUser {
            get { return currentUser; }
        }

        protected abstract string PageUrl { get; }

        protected virtual Result SetDefaultValues() {
            return Result.Success;
        }

        protected virtual void CleanUpStateSettings() {
        }

        public virtual Result InitView() {
            return Result.Success;
        }

        protected virtual Result InitialLoad() {
            return Result.Success;
        }

        /// <summary>
        /// Runs on the first request of the page.
        /// </summary>
        internal Result Start() {
            Result rtn = Result.Success;
            rtn += SetDefaultValues();
            rtn += InitView();
            rtn += InitialLoad();
            return rtn;
        }

        protected IComponent NewComponent(string moniker, User user) {
            return (IComponent)Activator.CreateInstance(BuildManager.GetType(moniker, true));
        }

        /// <summary>
        /// The page that created the applet is the page it shows: nothing to change.
        /// </summary>
        protected Result SetViewPage(string url) {
            return Result.Success;
        }

        protected Result SetViewTabTitle(string title) {
            TabTitle = title;
            return Result.Success;
        }

        /// <summary>
        /// Loads the user control at path into the UserControlContainer containerID, on this request and each postback.
        /// </summary>
        protected Result SwapView(string containerID, string path) {
            views[containerID] = path;
            LoadView(containerID, path);
            return Result.Success;
        }

        internal void LoadViews() {
            foreach (KeyValuePair<string, string> view in views) {
                LoadView(view.Key, view.Value);
            }
        }

        private void LoadView(string containerID, string path) {
            UserControlContainer container = (UserControlContainer)Page.Find(containerID);
            if (container.Path != path) {
                Control view = Page.LoadControl(path);
                view.ID = "view";
                container.Controls.Clear();
                container.Controls.Add(view);
                container.Path = path;
            }
        }

        protected string GetDecoratedName(string controlID) {
            return Page.Find(controlID).UniqueID;
        }

        protected object GetControlValue(string name) {
            Grid grid = Page.FindControl(name) as Grid;
            return grid == null ? null : grid.State;
        }

        protected Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, string title) {
            return Page.AddCommand(new CmdShowMessageBox(title, message, type));
        }

        /// <summary>
        /// Puts a validation message by each box whose text does not convert to its property's type.
        /// </summary>
        protected internal bool ValidatePageControls() {
            bool rtn = true;
            foreach (EditBox box in Page.All(Page).OfType<EditBox>().Where(box => !box.Converts)) {
                Page.AddCommand(new CmdSetValidationMsg(box.ID, "Enter a valid value."));
                rtn = false;
            }
            return rtn;
        }
    }
}

namespace Welririx.UI.Web.ServerExtensions {
    public static class ServerApplication {
        public static readonly LocalStrings Strings = new LocalStrings();
    }

    /// <summary>
    /// An applet's local strings: the .resx embedded beside the applet's class.
    /// </summary>
    public class LocalStrings {
        public string LoadLocalString(string id, object context) {
            string rtn = null;
            LoadLocalString(ref rtn, context, id);
            return rtn;
        }

        /// <summary>
        /// Sets value to the string id, or to null when the key is not there.
        /// </summary>
        public Result LoadLocalString(ref string value, object context, string id) {
            Result rtn = Result.Success;
            try {
                value = new ResourceManager(context.GetType()).GetString(id);
            }
            catch (MissingManifestResourceException e) {
                rtn += new Result(context, 0, ResultSeverity.Critical, e.Message);
            }
            return rtn;
        }
    }
}

namespace Welririx.UI.Web.Events {
    /// <summary>
    /// Something an applet asks the page to show; the page shows its commands before it renders.
    /// </summary>
    public abstract class Command {
        internal abstract void Show(Controls.Page page);
    }

    public class CmdShowMessageBox : Command {
        public enum MessageBoxType { Error }

        private readonly string title;
        private readonly string text;
        private readonly MessageBoxType type;

        public CmdShowMessageBox(string title, string text, MessageBoxType type) {
            this.title = title;
            this.text = text;
            this.type = type;
        }

        internal override void Show(Controls.Page page) {
            page.Form.Controls.AddAt(0, new LiteralControl(string.Format("<div class=\"messagebox {0}\"><b>{1}</b><p>{2}</p></div>",
                type, HttpUtility.HtmlEncode(title), HttpUtility.HtmlEncode(text))));
        }
    }

    public class CmdSetValidationMsg : Command {
        private readonly string controlID;
        private readonly string message;

        public CmdSetValidationMsg(string controlID, string message) {
            this.controlID = controlID;
            this.message = message;
        }

        internal override void Show(Controls.Page page) {
            Control control = page.Find(controlID);
            control.Parent.Controls.AddAt(control.Parent.Controls.IndexOf(control) + 1,
                new LiteralControl("<span class=\"validation\">" + HttpUtility.HtmlEncode(message) + "</span>"));
        }
    }
}
