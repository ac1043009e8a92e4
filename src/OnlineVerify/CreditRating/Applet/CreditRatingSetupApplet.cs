/*
 * Backs the credit rating setup screen, which holds one setup record and a grid of rating levels,
 * each level a rating text with a minimum points value. SetDefaultValues puts the setup component
 * and the level collection into CompList, and the other methods fetch them back by the same IDs.
 * InitialLoad loads the first stored setup, if any, then loads the levels and swaps the grid
 * control into the page. The grid handlers read only the first added, updated or deleted row from
 * the posted grid state, so each call applies one change and then refreshes the grid. A level
 * whose minimum points equal NullDefault.IntDefault is the base level: it must be the first level
 * created, and its points can't be changed and it can't be deleted.
 */
using System;
using System.Collections;

using Welririx.Resources;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.ServerExtensions;

namespace Welririx.Resources {
    public class CreditRatingSetupApplet : VisualApplet {

        /// <summary>
        /// Codes for the Critical results this applet adds to its return value; each one is used by
        /// at least one failure branch below.
        /// </summary>
        public struct ResultCodesApplet {
            public static long NULL_COMPONENT = 0;
            public static long NULL_GRID_STATE = 1;
            public static long FAILED_LOAD = 2;
            public static long UNABLE_TO_READ_RESOURCE_FILE = 3;
        }

        /// <summary>
        /// Used both as the CompList ID of the setup component and as the local string key of the
        /// tab title in InitialLoad.
        /// </summary>
        private const string CREDITRATING_SETUP = "CreditRatingSetup";
        /// <summary>
        /// CompList ID of the level collection; DisplayCreditRatingLevelGrid and the grid handlers
        /// look the collection up by this ID.
        /// </summary>
        private const string CREDITRATING_LEVEL = "CreditRatingLevelCollection";

        /// <summary>
        /// Monikers passed to NewComponent; the setup collection is created only inside RenderPage
        /// and is never kept in CompList.
        /// </summary>
        private const string CREDITRATING_SETUP_MONIKER = "Welririx.Resources.CreditRatingSetup";
        private const string CREDITRATING_SETUP_COLLECTION_MONIKER = "Welririx.Resources.CreditRatingSetupCollection";
        private const string CREDITRATING_LEVEL_MONIKER = "Welririx.Resources.CreditRatingLevel";
        private const string CREDITRATING_LEVEL_COLLECTION_MONIKER = "Welririx.Resources.CreditRatingLevelCollection";
        private const string CREDITRATING_SETUP_PAGE = "CreditRatingSetupPage.aspx";
        private const string CREDITRATING_LEVEL_GRID_PAGE = "CreditRatinglevelPage.ascx";
        private const string CREDITRATING_LEVEL_UCC = "uccCreditRatingLevel";
        /// <summary>
        /// Undecorated ID of the levels grid; GetDecoratedName turns it into the name under which
        /// GetControlValue returns the posted GridState.
        /// </summary>
        private const string CREDITRATING_GRID = "grdCreditRating";

        protected override string PageUrl
        {
            get { return base.PagePath + "/" + CREDITRATING_SETUP_PAGE; }
        }

        #region Constructor
        public CreditRatingSetupApplet() {
        }
        #endregion

        #region Setting Status
        /// <summary>
        /// Set default Value for some properties of Component
        /// </summary>
        protected override Result SetDefaultValues() {
            // Components are created only when the base defaults succeed, and a component that
            // NewComponent can't supply as the expected interface is left out of CompList.
            Result rtn = Result.Success;
            rtn += base.SetDefaultValues();
            if (rtn.IsSuccess) {
                this.PageValidationMode = PageValidationMode.Manual;
                ICreditRatingSetup creditRatingSetup = base.NewComponent(CREDITRATING_SETUP_MONIKER, CurrentUser) as ICreditRatingSetup;
                if (creditRatingSetup != null) {
                    CompList.Add(creditRatingSetup, CREDITRATING_SETUP);
                }
                ICreditRatingLevelCollection creditRatingLevels = base.NewComponent(CREDITRATING_LEVEL_COLLECTION_MONIKER, this.CurrentUser) as ICreditRatingLevelCollection;
                if (creditRatingLevels != null) {
                    CompList.Add(creditRatingLevels, CREDITRATING_LEVEL);
                }
            }
            return rtn;
        }

        protected override void CleanUpStateSettings() {
            base.CleanUpStateSettings();
        }
        #endregion

        #region Startup Processing
        /// <summary>
        /// Set the Page name
        /// </summary>
        public override Result InitView() {
            Result rtn = Result.Success;
            rtn += base.SetViewPage(this.PageUrl);
            return rtn;
        }

        /// <summary>
        /// Set the tab title and render the page
        /// </summary>
        protected override Result InitialLoad() {
            Result rtn = Result.Success;
            rtn += base.InitialLoad();
            if (rtn.IsSuccess) {
                rtn += this.SetViewTabTitle(ServerApplication.Strings.LoadLocalString(CREDITRATING_SETUP, this));
            }
            // RenderPage runs even when the base load or the title step failed, and its result is
            // added to the same Result.
            rtn += this.RenderPage();
            return rtn;
        }

        private int GetIntCellValue(object p_Value) {
            // A null or empty cell maps to NullDefault.IntDefault and is not cast. For example, a
            // blank points cell yields IntDefault and "250" yields 250, and this blank value is
            // what marks the base level in the handlers.
            int rtn = NullDefault.IntDefault;
            if (p_Value != null && Converter.CastToString(p_Value).Length > 0) {
                rtn = Converter.CastToInt(p_Value);
            }
            return rtn;
        }

        private string GetStringCellValue(object p_Value) {
            // A null cell gives NullDefault.StringDefault, and any other value goes through
            // Converter.CastToString.
            string rtn = NullDefault.StringDefault;
            if (p_Value != null) {
                rtn = Converter.CastToString(p_Value);
            }
            return rtn;
        }

        /// <summary>
        /// Loads every stored setup into a temporary collection. When any exist, it copies the
        /// first one's key into the CompList setup and loads that setup by key. With no data, the
        /// setup keeps the key it was created with, and OnSaveCreditRatingSetup later picks Add or
        /// Update from that key.
        /// </summary>
        private Result RenderPage() {
            Result rtn = Result.Success;
            ICreditRatingSetupCollection creditRatingSetupCollection = base.NewComponent(CREDITRATING_SETUP_COLLECTION_MONIKER, this.CurrentUser) as ICreditRatingSetupCollection;
            if (creditRatingSetupCollection != null) {
                rtn += creditRatingSetupCollection.Load();
                if (rtn.IsSuccess) {
                    // No data is not an error here: the setup stays unloaded, but the level grid
                    // is still shown.
                    if (!rtn.IsNoDataFound) {
                        ICreditRatingSetup creditRatingSetup = CompList.GetByID(CREDITRATING_SETUP) as ICreditRatingSetup;
                        if (creditRatingSetup != null) {
                            creditRatingSetup.CreditRatingSetupKey = creditRatingSetupCollection[0].CreditRatingSetupKey;
                            rtn += creditRatingSetup.LoadByKey();
                        }
                        else {
                            rtn += new Result(this, ResultCodesApplet.NULL_COMPONENT, ResultSeverity.Critical, "Failed to get CreditRatingSetup object in RenderPage()");
                        }
                    }
                    rtn += this.DisplayCreditRatingLevelGrid();
                }
                else {
                    rtn += new Result(this, ResultCodesApplet.FAILED_LOAD, ResultSeverity.Critical, "Failed to load CreditRatingSetupCollection object in RenderPage()");
                }
            }
            else {
                rtn += new Result(this, ResultCodesApplet.NULL_COMPONENT, ResultSeverity.Critical, "Failed to instantiate CreditRatingSetupCollection object in RenderPage()");
            }           
            return rtn;
        }
       
        /// <summary>
        /// Reloads the level collection held in CompList, so the grid shows the levels as they
        /// stand after a change, then swaps the level user control into the uccCreditRatingLevel
        /// container.
        /// </summary>
        private Result DisplayCreditRatingLevelGrid() {
            Result rtn = Result.Success;
            ICreditRatingLevelCollection creditRatingLevels = (ICreditRatingLevelCollection)CompList.GetByID(CREDITRATING_LEVEL);
            if (creditRatingLevels != null) {
                rtn += creditRatingLevels.Load();
                if (rtn.IsSuccess) {
                    rtn += this.SwapView(CREDITRATING_LEVEL_UCC, base.PagePath + "/" + CREDITRATING_LEVEL_GRID_PAGE);
                }
                else { 
                    rtn += new Result(this, ResultCodesApplet.FAILED_LOAD, ResultSeverity.Critical, "Failed to load CreditRatingLevelCollection object in DisplayCreditRatingLevelGrid()");
                }
            }
            else {
                rtn += new Result(this, ResultCodesApplet.NULL_COMPONENT, ResultSeverity.Critical, "Failed to instantiate CreditRatingLevelCollection object in DisplayCreditRatingLevelGrid()");
            }
            return rtn;
        }

        /// <summary>
        /// Looks up msgID in the local strings, with msgID itself as the starting text. A controlID
        /// equal to NullDefault.StringDefault opens an error message box, and any other ID attaches
        /// the text as a validation message to that control. A failed lookup, or text whose length
        /// is not above NullDefault.IntDefault, yields UNABLE_TO_READ_RESOURCE_FILE.
        /// </summary>
        private Result DisplayMessage(string msgID, string controlID) {
            Result rtn = Result.Success;
            string msg = msgID;
            rtn += ServerApplication.Strings.LoadLocalString(ref msg, this, msgID);
            if (rtn.IsSuccess && msg != null && msg.Length > NullDefault.IntDefault) {
                if (controlID.Equals(NullDefault.StringDefault)) {
                    rtn += this.OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.Error, "Create Builder Accounts");
                }
                else {
                    rtn += this.Page.AddCommand(new CmdSetValidationMsg(controlID, msg));
                }
            }
            else {
                rtn += new Result(this, ResultCodesApplet.UNABLE_TO_READ_RESOURCE_FILE, ResultSeverity.Critical, "Unable to read resource file in DisplayMessage().");
            }
            return rtn;
        }

        /// <summary>
        /// Saves the credit rating setup, updating it when it already exists and adding it otherwise.
        /// </summary>
        public Result OnSaveCreditRatingSetup() {
            Result rtn = Result.Success;
            // When validation fails, nothing is saved and Success is returned.
            if (ValidatePageControls()) {
                ICreditRatingSetup creditRatingSetup = CompList.GetByID(CREDITRATING_SETUP) as ICreditRatingSetup;
                if (creditRatingSetup != null) {
                    // A key above NullDefault.IntDefault means RenderPage gave the setup a stored
                    // key, so it is updated; otherwise it is added.
                    if (creditRatingSetup.CreditRatingSetupKey > NullDefault.IntDefault) {
                        rtn += creditRatingSetup.Update();
                    }
                    else {
                        rtn += creditRatingSetup.Add();
                    }
                    if (rtn.IsSuccess) {
                        this.IsClean = true;
                    }
                }
                else {
                    rtn += new Result(this, ResultCodesApplet.NULL_COMPONENT, ResultSeverity.Critical, "Failed to get CreditRatingSetup object in OnSaveCreditRatingSetup()");
                }
            }
            return rtn;
        }

        /// <summary>
        /// Creates one level from the first added grid row. With no levels yet, the row's points
        /// must read as NullDefault.IntDefault, so it becomes the base level. Otherwise the points
        /// must not match any existing level, because the validity check gets key
        /// NullDefault.IntDefault, which a stored level's key won't normally equal. A rejected row
        /// shows a localized message and leaves Success in rtn, and the grid is refreshed either
        /// way.
        /// </summary>
        public Result OnCreateCreditRatingLevel() {
            Result rtn = Result.Success;
            GridState.GridRowCollection addedGridRows = new GridState.GridRowCollection();
            GridState gs = this.GetControlValue(this.GetDecoratedName(CREDITRATING_GRID)) as GridState;
            if (gs == null) {
                rtn += new Result(this, ResultCodesApplet.NULL_GRID_STATE, ResultSeverity.Critical, "Failed to get the GridSate");
            }
            if (rtn.IsSuccess) {
                addedGridRows = gs.AddedRows;
                ICreditRatingLevelCollection creditRatingLevels = (ICreditRatingLevelCollection)CompList.GetByID(CREDITRATING_LEVEL);
                if (creditRatingLevels != null) {
                    int creditRatingLevelPoints = GetIntCellValue(addedGridRows[0].Cells["gcPoints"].Value);
                    string creditRatingLevelRating = GetStringCellValue(addedGridRows[0].Cells["gcCreditLevels"].Value);
                    ICreditRatingLevel creditRatingLevel = base.NewComponent(CREDITRATING_LEVEL_MONIKER, this.CurrentUser) as ICreditRatingLevel;
                    if (creditRatingLevel != null) {
                        if (creditRatingLevels.Count <= 0) {
                            if (creditRatingLevelPoints != NullDefault.IntDefault) {
                                // Example: with an empty collection, a row with 100 points is
                                // refused here, while a row with a blank points cell is added as
                                // the base level.
                                this.DisplayMessage("InvalidInitialCreditLevelRecord", NullDefault.StringDefault);
                            }
                            else {
                                    creditRatingLevel.Rating = creditRatingLevelRating;
                                    creditRatingLevel.MinimumPoints = creditRatingLevelPoints;
                                    rtn = creditRatingLevel.Add();
                            }
                        }
                        else if (IsValidCreditRatingLevelRecord(creditRatingLevels, NullDefault.IntDefault, creditRatingLevelPoints)) {
                                creditRatingLevel.Rating = creditRatingLevelRating;
                                creditRatingLevel.MinimumPoints = creditRatingLevelPoints;
                                rtn = creditRatingLevel.Add();
                        }
                        else {
                            // The duplicate message is formatted with the refused points value as
                            // its first argument.
                            string msg = NullDefault.StringDefault;
                            rtn += ServerApplication.Strings.LoadLocalString(ref msg, this, "DuplicateCreditLevelRecord");
                            msg = string.Format(msg, creditRatingLevelPoints);
                            this.OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.Error, "Create Builder Accounts");
                        }
                        // Refreshes the posted grid state in place; it does not reload the
                        // collection the way OnDeleteCreditRating does.
                        rtn += this.DisplayCreditRatingLevelGrid(ref gs);
                    }
                    else {
                        rtn += new Result(this, ResultCodesApplet.NULL_COMPONENT, ResultSeverity.Critical, "Failed to instantiate CreditRatingLevel object in OnCreateCreditRatingLevel()");
                    }
                }
                else {
                    rtn += new Result(this, ResultCodesApplet.NULL_COMPONENT, ResultSeverity.Critical, "Failed to get CreditRatingLevelCollection object in OnCreateCreditRatingLevel()");
                }
            }
            return rtn;
        }

        /// <summary>
        /// Applies the first updated grid row to the level in the collection whose key matches the
        /// gcCreditRatingLevelKey cell. The base level may keep its points but not change them. Any
        /// other level may take a points value only if no other level holds it. When no level
        /// matches the key, nothing is updated and no error is added, but the grid is still
        /// refreshed.
        /// </summary>
        public Result OnEditCreditRating() {
            Result rtn = Result.Success;
            GridState.GridRowCollection updatedGridRows = new GridState.GridRowCollection();
            GridState gs = this.GetControlValue(this.GetDecoratedName(CREDITRATING_GRID)) as GridState;
            if (gs == null) {
                rtn += new Result(this, ResultCodesApplet.NULL_GRID_STATE, ResultSeverity.Critical, "Failed to get the GridSate");
            }
            if (rtn.IsSuccess) {
                updatedGridRows = gs.UpdatedRows;
                ICreditRatingLevelCollection creditRatingLevels = (ICreditRatingLevelCollection)CompList.GetByID(CREDITRATING_LEVEL);
                if (creditRatingLevels != null) {
                    int creditRatingLevelPoints = GetIntCellValue(updatedGridRows[0].Cells["gcPoints"].Value);
                    int creditRatingLevelKey = GetIntCellValue(updatedGridRows[0].Cells["gcCreditRatingLevelKey"].Value);
                    string creditRatingLevelRating = GetStringCellValue(updatedGridRows[0].Cells["gcCreditLevels"].Value);
                    IComponent comp = null;
                    creditRatingLevels.FindByKey(creditRatingLevelKey, ref comp);
                    if (comp != null) {
                        ICreditRatingLevel creditRatingLevel = comp as ICreditRatingLevel;
                        // Example: editing the base level with a points cell of 50 differs from
                        // its stored IntDefault and is refused. Saving it with a blank points cell
                        // passes, so only its rating text changes.
                        if (creditRatingLevel.MinimumPoints == NullDefault.IntDefault && creditRatingLevel.MinimumPoints != creditRatingLevelPoints) {
                                this.DisplayMessage("InvalidCreditLevelRecordForUpdation", NullDefault.StringDefault);
                        }
                        else if (IsValidCreditRatingLevelRecord(creditRatingLevels, creditRatingLevelKey, creditRatingLevelPoints)) {
                            creditRatingLevel.Rating = creditRatingLevelRating;
                            creditRatingLevel.MinimumPoints = creditRatingLevelPoints;
                                rtn += creditRatingLevel.Update();
                        }
                        else {
                            string msg = NullDefault.StringDefault;
                            rtn += ServerApplication.Strings.LoadLocalString(ref msg, this, "DuplicateCreditLevelRecord");
                            // Here the message box opens only when the local string lookup
                            // succeeded and returned text.
                            if (rtn.IsSuccess && msg != null && msg.Length > NullDefault.IntDefault) {
                                msg = string.Format(msg, creditRatingLevelPoints);
                                this.OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.Error, "Create Builder Accounts");
                            }
                        }
                    }
                    rtn += this.DisplayCreditRatingLevelGrid(ref gs);
                }
                else {
                    rtn += new Result(this, ResultCodesApplet.NULL_COMPONENT, ResultSeverity.Critical, "Failed to get CreditRatingLevelCollection object in OnEditCreditRating()");
                }
            }
            return rtn;
        }

        /// <summary>
        /// Deletes the level named by the first deleted key in the grid state. The base level,
        /// whose MinimumPoints equals NullDefault.IntDefault, is refused with a message. Afterwards
        /// the collection is reloaded and the grid control is swapped in again, instead of the
        /// posted grid state being refreshed.
        /// </summary>
        public Result OnDeleteCreditRating() {
            Result rtn = Result.Success;
            GridState gs = this.GetControlValue(this.GetDecoratedName(CREDITRATING_GRID)) as GridState;
            if(gs == null) {
                rtn += new Result(this, ResultCodesApplet.NULL_GRID_STATE, ResultSeverity.Critical, "Failed to get the GridSate");
            }
            if (rtn.IsSuccess) {
                ArrayList deletedKeys = gs.DeletedKeys;
                ICreditRatingLevelCollection creditRatingLevels = (ICreditRatingLevelCollection)CompList.GetByID(CREDITRATING_LEVEL);
                if (creditRatingLevels != null) {
                    int creditRatingLevelKey = Converter.CastToInt(deletedKeys[0]);
                    IComponent comp = null;
                    creditRatingLevels.FindByKey(creditRatingLevelKey, ref comp);
                    if (comp != null) {
                        ICreditRatingLevel creditRatingLevel = comp as ICreditRatingLevel;
                        if (creditRatingLevel.MinimumPoints == NullDefault.IntDefault) {
                            this.DisplayMessage("InvalidCreditLevelRecordForDeletion", NullDefault.StringDefault);
                        }
                        else {
                            rtn += creditRatingLevel.Delete();
                        }
                    }
                    else {
                        rtn += new Result(this, ResultCodesApplet.NULL_COMPONENT, ResultSeverity.Critical, "Failed to get CreditRatingLevel object in OnDeleteCreditRating()");
                    }
                    rtn += this.DisplayCreditRatingLevelGrid();
                }
                else {
                    rtn += new Result(this, ResultCodesApplet.NULL_COMPONENT, ResultSeverity.Critical, "Failed to get CreditRatingLevelCollection object in OnDeleteCreditRating()");
                }
            }
            return rtn;
        }

        /// <summary>
        /// Commits the grid's pending edits, refreshes the grid state, and then refreshes the
        /// current page of its data source. The grid's DataSource must implement IPager, because
        /// the cast result is used without a check.
        /// </summary>
        private Result DisplayCreditRatingLevelGrid(ref GridState gs) {
            Result rtn = Result.Success;
            Welririx.Core.Data.Paging.IPager iPager = gs.DataSource as Welririx.Core.Data.Paging.IPager;
            rtn += gs.AcceptEdits();
            rtn += gs.Refresh(true);
            iPager.RefreshPage();
            return rtn;
        }

        /// <summary>
        /// Scans the levels up to the first one with the same MinimumPoints. The record is valid
        /// when no level matches, or when that first match is the level with creditRatingLevelKey.
        /// Example: with key 5 at 100 points and key 7 at 200, moving key 7 to 100 stops at key 5
        /// and fails; key 7 staying at 200 matches itself and passes; a new level at 300 finds no
        /// match and passes.
        /// </summary>
        private bool IsValidCreditRatingLevelRecord(ICreditRatingLevelCollection creditRatingLevels, int creditRatingLevelKey, int creditRatingLevelPoints) {
            bool rtn = true;
            foreach (ICreditRatingLevel creditRatingLevel in creditRatingLevels) {
                if (creditRatingLevel.MinimumPoints == creditRatingLevelPoints) {
                    if (creditRatingLevel.CreditRatingLevelKey == creditRatingLevelKey) {
                        rtn = true;
                        break;
                    }
                    else {
                        rtn = false;
                        break;
                    }
                }
            }
            return rtn;
        }
        #endregion
    }
}
