/*
 * Stores one credit rating level, a rating name and the minimum points it starts at, as a row of
 * the CreditRatingLevel table. Each write is a single Database.Run call whose Result is added onto
 * a success result.
 */
using System;

using Welririx.Core;

namespace Welririx.Resources {
    public interface ICreditRatingLevel : IComponent {
        int CreditRatingLevelKey { get; set; }
        string Rating { get; set; }
        int MinimumPoints { get; set; }
        Result Add();
        Result Update();
        Result Delete();
    }

    /// <summary>
    /// A credit rating and the points it starts at: a row of CreditRatingLevel.
    /// </summary>
    public class CreditRatingLevel : ICreditRatingLevel {
        public int CreditRatingLevelKey { get; set; }
        public string Rating { get; set; }
        public int MinimumPoints { get; set; }

        /// <summary>
        /// Stores a new level and sets its key.
        /// </summary>
        public Result Add() {
            Result rtn = Result.Success;
            // The SELECT after the INSERT yields one row holding the key SQLite gave the new row,
            // and the callback copies it into CreditRatingLevelKey so that Update and Delete can
            // find the row later.
            rtn += Database.Run(this, "INSERT INTO CreditRatingLevel (Rating, MinimumPoints) VALUES (@p0, @p1); SELECT last_insert_rowid()",
                row => CreditRatingLevelKey = Convert.ToInt32(row[0]), Rating, MinimumPoints);
            return rtn;
        }

        public Result Update() {
            Result rtn = Result.Success;
            // With no read callback, an UPDATE that matches no key still gives success, not
            // NoDataFound.
            rtn += Database.Run(this, "UPDATE CreditRatingLevel SET Rating = @p0, MinimumPoints = @p1 WHERE CreditRatingLevelKey = @p2",
                null, Rating, MinimumPoints, CreditRatingLevelKey);
            return rtn;
        }

        public Result Delete() {
            Result rtn = Result.Success;
            rtn += Database.Run(this, "DELETE FROM CreditRatingLevel WHERE CreditRatingLevelKey = @p0", null, CreditRatingLevelKey);
            return rtn;
        }
    }
}
