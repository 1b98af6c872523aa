using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.DataObjects.Json.Put
{
  /// <summary>
  /// OptOut serializes every public property, so any public member added later is uploaded unless
  /// marked JsonIgnore.
  /// </summary>
  [JsonObject(MemberSerialization.OptOut)]
  public class SingleDictionaryObject : DictionaryObject
  {
    #region constructor
    public SingleDictionaryObject()
    {
      Init();
    }
    private void Init()
    {
    }
    #endregion // constructor

    #region properties
    [JsonProperty("ages")]
    public List<AgeObject> Ages { get; set; }

    [JsonProperty("disciplines")]
    public List<DisciplineObject> Disciplines { get; set; }

    [JsonProperty("win_reasons")]
    public List<WinReasonObject> WinReasons { get; set; }
    #endregion // properties

    #region logic
    /// <summary>
    /// Merges the local age list into Ages: entries whose ExtId no longer appears in items are
    /// removed, then items not yet present are appended, so existing objects for kept ids are
    /// reused rather than rebuilt.
    /// </summary>
    internal void AssignAges(ObservableCollection<IAgeModel> items)
    {
      if (Ages == null)
        Ages = new List<AgeObject>();
      // Iterates over a copy because removing from Ages while enumerating it would throw.
      var temp = Ages.ToList();
      foreach (var item in temp)
        if (!items.Any(i => i.ExtId == item.ExtId))
          Ages.Remove(item);
      // Each add checks Ages, which grows as it goes, so a ExtId repeated in items yields only
      // one entry; an empty items clears the list.
      items.ToList().ForEach(AddAge);
    }

    internal void AssignDisciplines(ObservableCollection<IDisciplineModel> items)
    {
      if (Disciplines == null)
        Disciplines = new List<DisciplineObject>();
      var temp = Disciplines.ToList();
      foreach (var item in temp)
        if (!items.Any(i => i.ExtId == item.ExtId))
          Disciplines.Remove(item);
      items.ToList().ForEach(AddDiscipline);
    }

    internal void AssignWinReasons(ObservableCollection<IWinReasonModel> items)
    {
      if (WinReasons == null)
        WinReasons = new List<WinReasonObject>();
      var temp = WinReasons.ToList();
      foreach (var item in temp)
        if (!items.Any(i => i.ExtId == item.ExtId))
          WinReasons.Remove(item);
      items.ToList().ForEach(AddWinReason);
    }

    private void AddAge(IAgeModel item)
    {
      // Matching is by ExtId only, so an entry already present keeps its old values even if the
      // model has changed.
      if (!Ages.Any(a => a.ExtId == item.ExtId))
        Ages.Add(new AgeObject(item));
    }

    private void AddDiscipline(IDisciplineModel item)
    {
      if (!Disciplines.Any(a => a.ExtId == item.ExtId))
        Disciplines.Add(new DisciplineObject(item));
    }

    private void AddWinReason(IWinReasonModel item)
    {
      if (!WinReasons.Any(a => a.ExtId == item.ExtId))
        WinReasons.Add(new WinReasonObject(item));
    }
    #endregion // logic
  }
}
