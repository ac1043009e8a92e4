/*
 * Drives the Credit Rating Setup page over HTTP as a browser would and checks both the returned
 * HTML and the rows in the site's SQLite database. Each test wipes and seeds both tables, then
 * opens a Browser, whose first GET starts a fresh applet in a new session. Press posts the page's
 * own inputs back with a few values changed plus one pressed button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

namespace OnlineVerify.Tests {
    /// <summary>
    /// One user's session on the Credit Rating Setup page, sending its form back as a browser does.
    /// </summary>
    public class Browser {
        private const string Url = "http://127.0.0.1:8080/OnlineVerify/CreditRating/Applet/CreditRatingSetupPage.aspx";
        /// <summary>
        /// The cookie container keeps the session cookie, so every post reaches the applet that the
        /// first GET stored in Session.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        public string Html;

        public Browser() {
            Html = client.GetStringAsync(Url).Result;
        }

        /// <summary>
        /// Types typed[i + 1] into the input whose name ends with typed[i], and presses the button whose name ends with button.
        /// </summary>
        public void Press(string button, string value, params string[] typed) {
            // Every input of the current answer goes back by name with its decoded value, hidden
            // key inputs included; a repeated name makes ToDictionary throw.
            Dictionary<string, string> form = Regex.Matches(Html, "<input[^>]*>").Cast<Match>()
                .ToDictionary(input => Attribute(input.Value, "name"), input => WebUtility.HtmlDecode(Attribute(input.Value, "value")));
            for (int i = 0; i < typed.Length; i += 2) {
                // Single needs exactly one name with that ending, so "gcPoints$1" picks the points
                // box of row 1.
                form[form.Keys.Single(name => name.EndsWith(typed[i]))] = typed[i + 1];
            }
            // Buttons are not inputs, so the pressed one is added here. For the grid, a value such
            // as "Update|1" names the action and the row whose boxes the server reads.
            form[Regex.Match(Html, "name=\"([^\"]*" + button + ")\"").Groups[1].Value] = value;
            Html = client.PostAsync(Url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        public string Value(string id) {
            return Attribute(Regex.Match(Html, "<input[^>]*id=\"" + id + "\"[^>]*>").Value, "value");
        }

        /// <summary>
        /// The credit levels of the table, top down, then its empty row.
        /// </summary>
        public string[] Levels() {
            // Each row's rating box is named ending in gcCreditLevels$N, so rows come out in
            // render order, the last being the empty Add row's "".
            return Regex.Matches(Html, "gcCreditLevels\\$\\d+\" value=\"([^\"]*)\"").Cast<Match>().Select(level => level.Groups[1].Value).ToArray();
        }

        private static string Attribute(string tag, string name) {
            // The leading space keeps the name from matching the tail of a longer attribute name;
            // the value stays HTML-encoded.
            return Regex.Match(tag, " " + name + "=\"([^\"]*)\"").Groups[1].Value;
        }
    }

    /// <summary>
    /// What Credit Rating Setup does, over HTTP against the site that tests/run starts.
    /// </summary>
    public class CreditRatingSetupTests {
        private const string Grid = "grdCreditRating";
        private const string Save = "nbCreateCreditRatingSetup";
        /// <summary>
        /// Keys are given in points order, so page row i holds key i+1: Poor row 0, Fair row 1,
        /// Good row 2.
        /// </summary>
        private const string ThreeLevels = "INSERT INTO CreditRatingLevel VALUES (1, 'Poor', 0), (2, 'Fair', 20), (3, 'Good', 50);";

        /// <summary>
        /// Runs sql on the site's database and gives the rows of its answer, their fields joined by '|'.
        /// </summary>
        private static List<string> Sql(string sql) {
            List<string> rows = new List<string>();
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../src/App_Data/OnlineVerify.db"))) {
                connection.Open();
                SqliteDataReader reader = new SqliteCommand(sql, connection).ExecuteReader();
                while (reader.Read()) {
                    rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader[i])));
                }
            }
            return rows;
        }

        private static Browser Open(string inserts) {
            Sql("DELETE FROM CreditRatingSetup; DELETE FROM CreditRatingLevel; " + inserts);
            return new Browser();
        }

        private static List<string> Levels() {
            // Ordered by key, the order of storage, unlike the page, which orders levels by
            // points.
            return Sql("SELECT * FROM CreditRatingLevel ORDER BY CreditRatingLevelKey");
        }

        [Fact]
        public void OpenShowsTheSavedSetupAndTheLevelsByPoints() {
            Browser browser = Open("INSERT INTO CreditRatingSetup VALUES (1, 30, 5); INSERT INTO CreditRatingLevel VALUES (1, 'Good', 50), (2, 'Poor', 0);");
            Assert.Matches("<title>\\s*Credit Rating Setup\\s*</title>", browser.Html);
            Assert.Equal("30", browser.Value("ebLookBackDate"));
            Assert.Equal("5", browser.Value("ebLatePayments"));
            // Inserted as Good then Poor, yet Poor comes first because Load orders by points; the
            // trailing "" is the Add row.
            Assert.Equal(new[] { "Poor", "Good", "" }, browser.Levels());
        }

        [Fact]
        public void SaveAddsTheSetupThenUpdatesIt() {
            Browser browser = Open("");
            // With no setup row the value stays 0, which the box shows as empty.
            Assert.Equal("", browser.Value("ebLookBackDate"));
            browser.Press(Save, "Save", "ebLookBackDate", "30", "ebLatePayments", "5");
            // The first Save adds the row, with key 1 on the just-emptied table.
            Assert.Equal(new[] { "1|30|5" }, Sql("SELECT * FROM CreditRatingSetup"));
            // Only LatePayments is typed; LookBackDate goes back as the 30 now shown, so the same
            // row is updated.
            browser.Press(Save, "Save", "ebLatePayments", "7");
            Assert.Equal(new[] { "1|30|7" }, Sql("SELECT * FROM CreditRatingSetup"));
            // A new Browser starts a new session, so this value is read back from the database.
            Assert.Equal("7", new Browser().Value("ebLatePayments"));
        }

        [Fact]
        public void SaveWithAnEmptyBoxShowsAValidationMessageByItAndStoresNothing() {
            Browser browser = Open("");
            // An empty string does not convert to the int property, so the validation message
            // lands right after that box.
            browser.Press(Save, "Save", "ebLookBackDate", "", "ebLatePayments", "5");
            Assert.Contains("id=\"ebLookBackDate\" /><span class=\"validation\">", browser.Html);
            Assert.Empty(Sql("SELECT * FROM CreditRatingSetup"));
        }

        [Fact]
        public void AddStoresLevelsAndShowsThemByPoints() {
            Browser browser = Open("");
            // The Add row's index equals the number of levels shown: 0, then 1, then 2. Points
            // left empty are stored as 0.
            browser.Press(Grid, "Add|0", "gcCreditLevels$0", "Poor");
            browser.Press(Grid, "Add|1", "gcCreditLevels$1", "Good", "gcPoints$1", "50");
            browser.Press(Grid, "Add|2", "gcCreditLevels$2", "Fair", "gcPoints$2", "20");
            Assert.Equal(new[] { "Poor", "Fair", "Good", "" }, browser.Levels());
            Assert.Equal(new[] { "1|Poor|0", "2|Good|50", "3|Fair|20" }, Levels());
        }

        [Fact]
        public void EditStoresTheLevel() {
            Browser browser = Open(ThreeLevels);
            browser.Press(Grid, "Update|1", "gcPoints$1", "30");
            Assert.Equal(new[] { "1|Poor|0", "2|Fair|30", "3|Good|50" }, Levels());
        }

        [Fact]
        public void DeleteRemovesTheLevel() {
            Browser browser = Open(ThreeLevels);
            // The server takes the key from row 1's hidden input, which holds key 2, Fair.
            browser.Press(Grid, "Delete|1");
            Assert.Equal(new[] { "Poor", "Good", "" }, browser.Levels());
            Assert.Equal(new[] { "1|Poor|0", "3|Good|50" }, Levels());
        }

        [Fact]
        public void RefusedLevelChangesShowTheirMessagesAndStoreNothing() {
            Browser browser = Open("");
            browser.Press(Grid, "Add|0", "gcCreditLevels$0", "Good", "gcPoints$0", "10");
            Assert.Contains("The first credit level must have no points.", browser.Html);
            Assert.Empty(Levels());

            browser = Open(ThreeLevels);
            // With three levels the Add row is row 3, and 20 is already Fair's points.
            browser.Press(Grid, "Add|3", "gcCreditLevels$3", "Dup", "gcPoints$3", "20");
            Assert.Contains("A credit level with 20 points already exists.", browser.Html);
            browser.Press(Grid, "Update|2", "gcPoints$2", "20");
            Assert.Contains("A credit level with 20 points already exists.", browser.Html);
            browser.Press(Grid, "Update|0", "gcPoints$0", "5");
            Assert.Contains("The points of the base credit level cannot be changed.", browser.Html);
            browser.Press(Grid, "Delete|0");
            Assert.Contains("The base credit level cannot be deleted.", browser.Html);
            Assert.Equal(new[] { "1|Poor|0", "2|Fair|20", "3|Good|50" }, Levels());
        }
    }
}
