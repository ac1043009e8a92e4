/*
 * Reads and writes one row of the CreditRatingSetup table, a look-back value and a late-payment
 * count, by its key. Add creates the row and records the key SQLite assigns, after which Update
 * rewrites that row.
 */
using System;

using Welririx.Core;

namespace Welririx.Resources {
    public interface ICreditRatingSetup : IComponent {
        int CreditRatingSetupKey { get; set; }
        int LookBackDate { get; set; }
        int LatePayments { get; set; }
        Result LoadByKey();
        Result Add();
        Result Update();
    }

    /// <summary>
    /// The setup of the credit rating score calculation: a row of CreditRatingSetup.
    /// </summary>
    public class CreditRatingSetup : ICreditRatingSetup {
        public int CreditRatingSetupKey { get; set; }
        public int LookBackDate { get; set; }
        public int LatePayments { get; set; }

        public Result LoadByKey() {
            Result rtn = Result.Success;
            // When no row has the key, the callback never runs, so LookBackDate and LatePayments
            // keep their earlier values and the result is NoDataFound, which is not a failure.
            rtn += Database.Run(this, "SELECT LookBackDate, LatePayments FROM CreditRatingSetup WHERE CreditRatingSetupKey = @p0", row => {
                LookBackDate = Convert.ToInt32(row[0]);
                LatePayments = Convert.ToInt32(row[1]);
            }, CreditRatingSetupKey);
            return rtn;
        }

        /// <summary>
        /// Stores a new setup and sets its key.
        /// </summary>
        public Result Add() {
            Result rtn = Result.Success;
            // The trailing SELECT returns the new row's key, which sets CreditRatingSetupKey;
            // Update needs that key to find the row again.
            rtn += Database.Run(this, "INSERT INTO CreditRatingSetup (LookBackDate, LatePayments) VALUES (@p0, @p1); SELECT last_insert_rowid()",
                row => CreditRatingSetupKey = Convert.ToInt32(row[0]), LookBackDate, LatePayments);
            return rtn;
        }

        public Result Update() {
            Result rtn = Result.Success;
            rtn += Database.Run(this, "UPDATE CreditRatingSetup SET LookBackDate = @p0, LatePayments = @p1 WHERE CreditRatingSetupKey = @p2",
                null, LookBackDate, LatePayments, CreditRatingSetupKey);
            return rtn;
        }
    }
}
