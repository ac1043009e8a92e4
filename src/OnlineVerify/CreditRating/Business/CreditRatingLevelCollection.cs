/*
 * Loads all credit rating levels into an in-memory list ordered by minimum points and looks levels
 * up by key in that list. IPager.RefreshPage reloads the list.
 */
using System;
using System.Collections.Generic;

using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.Resources {
    public interface ICreditRatingLevelCollection : IComponent, IEnumerable<ICreditRatingLevel> {
        int Count { get; }
        Result Load();
        Result FindByKey(int key, ref IComponent component);
    }

    public class CreditRatingLevelCollection : List<ICreditRatingLevel>, ICreditRatingLevelCollection, IPager {
        /// <summary>
        /// Loads every level, by its minimum points.
        /// </summary>
        public Result Load() {
            Result rtn = Result.Success;
            // Emptied first so that a reload replaces the levels instead of appending duplicates.
            // An empty table leaves the list empty with a NoDataFound result, which still counts
            // as success.
            Clear();
            rtn += Database.Run(this, "SELECT CreditRatingLevelKey, Rating, MinimumPoints FROM CreditRatingLevel ORDER BY MinimumPoints", row => Add(new CreditRatingLevel {
                CreditRatingLevelKey = Convert.ToInt32(row[0]),
                Rating = Convert.ToString(row[1]),
                MinimumPoints = Convert.ToInt32(row[2])
            }));
            return rtn;
        }

        /// <summary>
        /// Sets component to the loaded level whose key is key, or to null.
        /// </summary>
        public Result FindByKey(int key, ref IComponent component) {
            // Searches only what Load put in the list: List.Find yields null when no level has the
            // key, and the result is success either way.
            component = Find(level => level.CreditRatingLevelKey == key);
            return Result.Success;
        }

        public Result RefreshPage() {
            return Load();
        }
    }
}
