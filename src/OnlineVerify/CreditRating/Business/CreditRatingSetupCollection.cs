/*
 * Loads every CreditRatingSetup row, ordered by key, into a list whose indexer serves the
 * interface's this[int]. Clear runs first so a reload does not duplicate rows, and on an empty
 * table the list stays empty, where indexing throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;

using Welririx.Core;

namespace Welririx.Resources {
    public interface ICreditRatingSetupCollection : IComponent {
        ICreditRatingSetup this[int index] { get; }
        Result Load();
    }

    public class CreditRatingSetupCollection : List<ICreditRatingSetup>, ICreditRatingSetupCollection {
        /// <summary>
        /// Loads every setup, by key.
        /// </summary>
        public Result Load() {
            Result rtn = Result.Success;
            Clear();
            rtn += Database.Run(this, "SELECT CreditRatingSetupKey, LookBackDate, LatePayments FROM CreditRatingSetup ORDER BY CreditRatingSetupKey", row => Add(new CreditRatingSetup {
                CreditRatingSetupKey = Convert.ToInt32(row[0]),
                LookBackDate = Convert.ToInt32(row[1]),
                LatePayments = Convert.ToInt32(row[2])
            }));
            return rtn;
        }
    }
}
