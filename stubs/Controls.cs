// Stand-in for the Welririx framework: the page that hosts an applet, and the controls of its markup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Controls {
    /// <summary>
    /// The page of an applet. On a GET it creates the applet that its Applet attribute names and keeps it in Session;
    /// on a postback its boxes write into the applet's components, then it calls the applet's method that the pressed button names.
    /// </summary>
    public class Page : System.Web.UI.Page {
        private readonly List<Command> commands = new List<Command>();
        internal VisualApplet Controller;
        internal string PressedMethod;

        public string Applet { get; set; }

        public Result AddCommand(Command command) {
            commands.Add(command);
            return Result.Success;
        }

        internal IEnumerable<Control> All(Control parent) {
            foreach (Control control in parent.Controls) {
                yield return control;
                foreach (Control child in All(control)) {
                    yield return child;
                }
            }
        }

        internal Control Find(string controlID) {
            return All(this).First(control => control.ID == controlID);
        }

        protected override void OnInit(EventArgs e) {
            base.OnInit(e);
            if (IsPostBack) {
                Controller = (VisualApplet)Session[Applet];
                Controller.Page = this;
                Controller.LoadViews();
            }
            else {
                Controller = (VisualApplet)Activator.CreateInstance(BuildManager.GetType(Applet, true));
                Session[Applet] = Controller;
                Controller.Page = this;
                Controller.PagePath = TemplateSourceDirectory;
                Show(Controller.Start());
            }
        }

        protected override void OnLoadComplete(EventArgs e) {
            base.OnLoadComplete(e);
            if (PressedMethod != null && (Controller.PageValidationMode == PageValidationMode.Manual || Controller.ValidatePageControls())) {
                Show((Result)Controller.GetType().GetMethod(PressedMethod).Invoke(Controller, null));
            }
        }

        protected override void OnPreRenderComplete(EventArgs e) {
            base.OnPreRenderComplete(e);
            Title = Controller.TabTitle;
            foreach (Command command in commands) {
                command.Show(this);
            }
        }

        private void Show(Result result) {
            if (!result.IsSuccess) {
                AddCommand(new CmdShowMessageBox("Error", result.Message, CmdShowMessageBox.MessageBoxType.Error));
            }
        }
    }

    /// <summary>
    /// A titled frame (its GroupingText) around its content.
    /// </summary>
    public class GroupArea : Panel {
    }

    /// <summary>
    /// A box bound to a component's property: DataMember is "component id.property".
    /// </summary>
    public class EditBox : TextBox {
        public string DataMember { get; set; }

        /// <summary>
        /// Whether the posted text converted to the property's type and was written into it.
        /// </summary>
        internal bool Converts = true;

        /// <summary>
        /// The text a value shows: NullDefault stands for no value.
        /// </summary>
        internal static string Display(object value) {
            return value == null || value.Equals(NullDefault.IntDefault) ? NullDefault.StringDefault : Converter.CastToString(value);
        }

        private PropertyInfo Property(out object component) {
            string[] names = DataMember.Split('.');
            component = ((Page)Page).Controller.CompList.GetByID(names[0]);
            return component.GetType().GetProperty(names[1]);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if (Page.IsPostBack) {
                object component;
                PropertyInfo property = Property(out component);
                try {
                    property.SetValue(component, Convert.ChangeType(Text, property.PropertyType, CultureInfo.InvariantCulture), null);
                }
                catch (FormatException) {
                    Converts = false;
                }
                catch (OverflowException) {
                    Converts = false;
                }
            }
        }

        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);
            if (Converts) {
                object component;
                Text = Display(Property(out component).GetValue(component, null));
            }
        }
    }

    /// <summary>
    /// Where an applet's SwapView loads a user control.
    /// </summary>
    public class UserControlContainer : PlaceHolder, INamingContainer {
        internal string Path;
    }

    /// <summary>
    /// A Save button that raises the applet's method named by SaveMethod.
    /// </summary>
    public class NavigationBar : Control {
        public string SaveMethod { get; set; }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if (Page.Request.Form[UniqueID] != null) {
                ((Page)Page).PressedMethod = SaveMethod;
            }
        }

        protected override void Render(HtmlTextWriter writer) {
            writer.Write("<div class=\"navigationbar\"><button type=\"submit\" name=\"{0}\" value=\"Save\">Save</button></div>", UniqueID);
        }
    }

    public class GridColumn : Control {
        public string DataField { get; set; }
        public string HeaderText { get; set; }
    }

    /// <summary>
    /// A table of the components of the collection named by DataMember, a text box per visible GridColumn and a hidden
    /// input for the key column (Visible="false"): Update and Delete on each row, then an empty row with Add.
    /// Each button raises the applet's method named by AddMethod, UpdateMethod or DeleteMethod, with State telling the row.
    /// </summary>
    public class Grid : Control {
        public string DataMember { get; set; }
        public string AddMethod { get; set; }
        public string UpdateMethod { get; set; }
        public string DeleteMethod { get; set; }
        public GridState State { get; private set; }

        private IEnumerable DataSource {
            get { return (IEnumerable)((Page)Page).Controller.CompList.GetByID(DataMember); }
        }

        private IEnumerable<GridColumn> Columns {
            get { return Controls.OfType<GridColumn>(); }
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            string pressed = Page.Request.Form[UniqueID];
            if (pressed != null) {
                string[] button = pressed.Split('|');
                GridState.GridRow row = new GridState.GridRow();
                foreach (GridColumn column in Columns) {
                    row.Cells[column.ID] = new GridState.GridCell { Value = Page.Request.Form[column.UniqueID + "$" + button[1]] };
                }
                State = new GridState { DataSource = DataSource };
                if (button[0] == "Add") {
                    State.AddedRows.Add(row);
                    ((Page)Page).PressedMethod = AddMethod;
                }
                else if (button[0] == "Update") {
                    State.UpdatedRows.Add(row);
                    ((Page)Page).PressedMethod = UpdateMethod;
                }
                else {
                    State.DeletedKeys.Add(row.Cells[Columns.First(column => !column.Visible).ID].Value);
                    ((Page)Page).PressedMethod = DeleteMethod;
                }
            }
        }

        protected override void Render(HtmlTextWriter writer) {
            writer.Write("<table class=\"grid\"><tr>");
            foreach (GridColumn column in Columns.Where(column => column.Visible)) {
                writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(column.HeaderText));
            }
            writer.Write("<th></th></tr>");
            int row = 0;
            foreach (object component in DataSource) {
                RenderRow(writer, row++, component, "Update", "Delete");
            }
            RenderRow(writer, row, null, "Add");
            writer.Write("</table>");
        }

        private void RenderRow(HtmlTextWriter writer, int row, object component, params string[] buttons) {
            string hidden = NullDefault.StringDefault;
            writer.Write("<tr>");
            foreach (GridColumn column in Columns) {
                object value = component == null ? null : component.GetType().GetProperty(column.DataField).GetValue(component, null);
                string input = string.Format("<input type=\"{0}\" name=\"{1}${2}\" value=\"{3}\" />",
                    column.Visible ? "text" : "hidden", column.UniqueID, row, HttpUtility.HtmlAttributeEncode(EditBox.Display(value)));
                if (column.Visible) {
                    writer.Write("<td>{0}</td>", input);
                }
                else {
                    hidden += input;
                }
            }
            writer.Write("<td>{0}", hidden);
            foreach (string button in buttons) {
                writer.Write("<button type=\"submit\" name=\"{0}\" value=\"{1}|{2}\">{1}</button>", UniqueID, button, row);
            }
            writer.Write("</td></tr>");
        }
    }

    /// <summary>
    /// What a grid's postback asks for: the pressed row, added or updated (cells by column ID), or its key deleted.
    /// DataSource is the grid's collection.
    /// </summary>
    public class GridState {
        public class GridCell {
            public object Value { get; set; }
        }

        public class GridRow {
            public readonly Dictionary<string, GridCell> Cells = new Dictionary<string, GridCell>();
        }

        public class GridRowCollection : List<GridRow> {
        }

        public readonly GridRowCollection AddedRows = new GridRowCollection();
        public readonly GridRowCollection UpdatedRows = new GridRowCollection();
        public readonly ArrayList DeletedKeys = new ArrayList();

        public object DataSource { get; set; }

        /// <summary>
        /// Clears the edits once the applet has stored them.
        /// </summary>
        public Result AcceptEdits() {
            AddedRows.Clear();
            UpdatedRows.Clear();
            DeletedKeys.Clear();
            return Result.Success;
        }

        /// <summary>
        /// The grid renders its DataSource anew on every request, so there is nothing more to refresh.
        /// </summary>
        public Result Refresh(bool reload) {
            return Result.Success;
        }
    }
}
