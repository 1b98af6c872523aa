/*
 * Loads the sport and activity catalogue from a JSON file beside the program when the service is
 * built, and maps activity type ids to the view model types that show them. An id is the sport's
 * id shifted left by 16 bits and OR-ed with the activity's id, both found from strings of the form
 * sport.activity. Templates resolves every program string once, on first use, and both
 * CreateActivityViewModel and GetSupportedActivities look ids up in that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using GaldeDex.Properties;

namespace GaldeDex.Services
{
    /// <summary>
    /// The catalogue of sports and activities (Data/Activities.json) and the factory of the
    /// activity view models of the programs the Programs setting names.
    /// </summary>
    internal sealed class ActivityService : IActivityService
    {
        private readonly ActivitiesModel _model = new ActivitiesModel();
        private List<ActivityTemplate> _templates;

        public ActivityService()
        {
            _model.LoadFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Activities.json"));
        }

        /// <summary>
        /// Program string and view model type of every activity kind in the build; the ids are
        /// resolved through the catalogue on first use.
        /// </summary>
        private static readonly Tuple<string, Type>[] Programs =
        {
            Tuple.Create("taekwondo.kerugi", typeof(Activities.ViewModel.FightActivityViewModel)),
            Tuple.Create("taekwondo.matsogi", typeof(Activities.ViewModel.FightActivityViewModel)),
            Tuple.Create("taekwondo.team.kerugi", typeof(Activities.ViewModel.FightTeamActivityViewModel)),
            Tuple.Create("taekwondo.team.matsogi", typeof(Activities.ViewModel.FightTeamActivityViewModel)),
            Tuple.Create("taekwondo.hyeong", typeof(Activities.ViewModel.AttemptActivityViewModel)),
            Tuple.Create("taekwondo.special_technique", typeof(Activities.ViewModel.AttemptActivityViewModel)),
            Tuple.Create("taekwondo.power_breaking", typeof(Activities.ViewModel.AttemptActivityViewModel)),
            Tuple.Create("taekwondo.team.hyeong", typeof(Activities.ViewModel.AttemptActivityViewModel)),
        };

        private List<ActivityTemplate> Templates
        {
            get
            {
                // The list is built lazily, from the catalogue loaded in the constructor; a
                // program whose sport or activity the catalogue lacks makes this first access
                // throw.
                return _templates ?? (_templates = Programs
                    .Select(p => new ActivityTemplate { ID = GetId(p.Item1), ViewModelType = p.Item2 })
                    .ToList());
            }
        }

        private ulong GetId(string value)
        {
            // The string is split at the first dot: taekwondo.team.kerugi gives the sport
            // taekwondo, matched ignoring case, and the activity team.kerugi, matched exactly.
            // With sport id 3 and activity id 5 the result is 3 << 16 | 5 = 196613.
            var sport = GetSportItem(value.Substring(0, value.IndexOf('.')));
            var activity = sport.Activities.First(a => a.Name == value.Substring(value.IndexOf('.') + 1));
            return (sport.ID << 16) | activity.ID;
        }

        public IActivityDocumentContent CreateActivityViewModel(IActivityModel model)
        {
            // A model type that no template has is reported as an out-of-range argument.
            var template = Templates.FirstOrDefault(t => t.ID == model.Type);
            if (template == null)
                throw new ArgumentOutOfRangeException(nameof(model));
            // The view model type needs a public parameterless constructor and must derive from
            // ActivityViewModel, or the cast fails.
            var activity = (ActivityViewModel)Activator.CreateInstance(template.ViewModelType);
            activity.Activity = model;
            return activity;
        }

        /// <summary>
        /// The programs of the Programs setting that the catalogue knows and the build can open.
        /// </summary>
        public IEnumerable<OptionModel<ulong>> GetSupportedActivities()
        {
            // Setting entries also go through GetId, so an entry the catalogue lacks throws during
            // enumeration instead of being skipped, while one the catalogue knows but Programs
            // lacks is left out.
            foreach (var program in Settings.Default.Programs)
            {
                var id = GetId(program);
                if (Templates.Any(t => t.ID == id))
                    yield return new OptionModel<ulong> { Title = program, Value = id };
            }
        }

        public ISportItem GetSportItem(ulong id)
        {
            return _model.Sports.FirstOrDefault(s => s.ID == id);
        }

        public ISportItem GetSportItem(string value)
        {
            return _model.Sports.FirstOrDefault(s => String.Equals(s.Name, value, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Name of the sport with that id.
        /// </summary>
        public string GetSportIdPath(ulong id)
        {
            var sport = GetSportItem(id);
            // An unknown id gives null.
            return sport == null ? null : sport.Name;
        }
    }
}
