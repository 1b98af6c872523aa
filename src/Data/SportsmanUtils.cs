/*
 * Builds option lists of distinct sportsman values for one activity, each option using the same
 * string as its title and its value. The values come from a command opened on the database and are
 * read through a matching read method. The list is then sorted and refilled into the same
 * collection that is returned. FillDistinct reads a named field and sorts with the invariant
 * culture, while FillTrainers reads trainers and sorts with the current culture, both ignoring
 * case.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Model;

namespace GaldeDex.Data
{
    static class SportsmanUtils
    {
        internal static ObservableCollection<OptionModel<string>> FillDistinct(SQLiteDB db, long activity_id, string fieldName)
        {
            try
            {
                var range = new ObservableCollection<OptionModel<string>>();
                // The loop runs inside the using, so the command stays undisposed for the whole
                // read.
                using (var selectDistinct = db.OpenSportsmenSelectDistinct(fieldName))
                    foreach (var categoryOption in db.ReadSportsmenForActivityDistinct(selectDistinct, activity_id))
                    {
                        var option = new OptionModel<string> { Title = categoryOption, Value = categoryOption };
                        
                        range.Add(option);
                    }
                // OrderBy is stable, so values that are equal apart from case keep their read
                // order; the array copy is taken before Clear empties the collection.
                var _range = range.OrderBy(x => x.Value, StringComparer.InvariantCultureIgnoreCase).ToArray();
                range.Clear();
                // Refilling the same collection keeps the instance the caller receives; each Add
                // raises a change notification.
                foreach (var item in _range) range.Add(item);

                return range;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        internal static ObservableCollection<OptionModel<string>> FillTrainers(SQLiteDB db, long activity_id)
        {
            try
            {
                var range = new ObservableCollection<OptionModel<string>>();
                using (var selectDistinct = db.OpenSportsmenSelectDistinctTrainer())
                    foreach (var categoryOption in db.ReadSportsmenForActivityDistinctTrainer(selectDistinct, activity_id))
                    {
                        var option = new OptionModel<string> { Title = categoryOption, Value = categoryOption };
                        
                        range.Add(option);
                    }

                var _range = range.ToArray();
                // Array.Sort is not stable, so values that differ only in case may come out in
                // either order.
                Array.Sort(_range, (x, y) => {
                                                                return 
                                                                StringComparer.CurrentCultureIgnoreCase.Compare(x.Value, y.Value);
                                                            });
                range.Clear();
                foreach (var item in _range) range.Add(item);

                return range;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
