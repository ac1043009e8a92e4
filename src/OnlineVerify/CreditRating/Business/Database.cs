using System;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

using Welririx.Core;

namespace Welririx.Resources {
    /// <summary>
    /// Runs SQL on the OnlineVerify database of Web.config.
    /// </summary>
    internal static class Database {
        /// <summary>
        /// Runs sql with @p0, @p1... set to values and hands each row of its answer to read;
        /// a query whose answer has no rows gives a NoDataFound result.
        /// </summary>
        internal static Result Run(object source, string sql, Action<IDataRecord> read, params object[] values) {
            Result rtn = Result.Success;
            try {
                // Each call opens its own connection and closes it at the end of the using. The
                // "OnlineVerify" entry must exist, or the lookup gives null and this line throws
                // before the catch below can apply.
                using (SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["OnlineVerify"].ConnectionString)) {
                    connection.Open();
                    SqliteCommand command = new SqliteCommand(sql, connection);
                    for (int i = 0; i < values.Length; i++) {
                        // @p0 takes values[0], @p1 takes values[1], and so on, so the order of the
                        // arguments must match the SQL.
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    }
                    using (SqliteDataReader reader = command.ExecuteReader()) {
                        bool found = false;
                        while (reader.Read()) {
                            found = true;
                            read(reader);
                        }
                        // A null read means no answer is expected, as with UPDATE and DELETE, so
                        // no rows is not NoDataFound.
                        if (!found && read != null) {
                            rtn += new Result(source, 0, ResultSeverity.NoDataFound, null);
                        }
                    }
                }
            }
            catch (SqliteException e) {
                rtn += new Result(source, 0, ResultSeverity.Critical, e.Message);
            }
            return rtn;
        }
    }
}
