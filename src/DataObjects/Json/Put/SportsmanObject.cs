/*
 * Carries one sportsman's details as a JSON body for a put request: Assign copies the fields from
 * an ISportsmanModel, and Newtonsoft.Json then writes each property under the key named in its
 * attribute. Call Assign before serializing, since the constructor sets no values and every
 * property starts at its default.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.DataObjects.Json.Put
{
  /// <summary>
  /// OptOut serializes every public property unless it is marked to be ignored, so a new public
  /// property is sent automatically.
  /// </summary>
  [JsonObject(MemberSerialization.OptOut)]
  public class SportsmanObject : PutObject
  {
    #region constructor
    public SportsmanObject()
    {
      Init();
    }
    private void Init()
    {
    }
    #endregion // constructor

    #region model properties
    [JsonProperty("surname")]
    public string Surname { get; set; }

    [JsonProperty("firstname")]
    public string Firstname { get; set; }

    [JsonProperty("lastname")]
    public string Lastname { get; set; }

    [JsonProperty("birthdate")]
    public DateTime? Birthdate { get; set; }

    [JsonProperty("sex_id")]
    public string Sex { get; set; }

    [JsonProperty("sportqualif")]
    public string SportQualif { get; set; }

    [JsonProperty("techqualif")]
    public string TechQualif { get; set; }

    [JsonProperty("country")]
    public string Country { get; set; }

    [JsonProperty("fedokrug")]
    public string FedOkrug { get; set; }

    [JsonProperty("region")]
    public string Region { get; set; }

    [JsonProperty("location")]
    public string Location { get; set; }

    [JsonProperty("club")]
    public string Club { get; set; }

    [JsonProperty("department")]
    public string Department { get; set; }

    [JsonProperty("trainer1")]
    public string Trainer1 { get; set; }

    [JsonProperty("trainer2")]
    public string Trainer2 { get; set; }

    [JsonProperty("trainer3")]
    public string Trainer3 { get; set; }

    [JsonProperty("firsttrainer")]
    public string FirstTrainer { get; set; }

    [JsonProperty("verifystate")]
    public long? VerifyState { get; set; }

    [JsonProperty("note")]
    public string Note { get; set; }

    [JsonProperty("info")]
    public string Info { get; set; }

    [JsonProperty("is_active")]
    public bool IsActive { get; set; }

    /// <summary>
    /// This property has no JsonProperty attribute, so under OptOut it is written under its own
    /// name, TypeData; Assign never sets it, so it keeps whatever the caller gave it, or 0.
    /// </summary>
    public int TypeData { get; set; }
    #endregion // model properties

    #region logic
    internal void Assign(ISportsmanModel model)
    {
      Surname = model.Surname;
      Firstname = model.Firstname;
      Lastname = model.Lastname;
      Birthdate = model.Birthdate;
      // The text from ToString is lowercased with the invariant culture, so the sent value is the
      // same on every machine culture; for example, "Male" always becomes "male".
      Sex = model.Sex.ToString().ToLower(CultureInfo.InvariantCulture);
      SportQualif = model.SportQualif;
      TechQualif = model.TechQualif;
      Country = model.Country;
      FedOkrug = model.FedOkrug;
      Region = model.Region;
      Location = model.Location;
      Club = model.Club;
      Department = model.Department;
      Trainer1 = model.Trainer1;
      Trainer2 = model.Trainer2;
      Trainer3 = model.Trainer3;
      FirstTrainer = model.FirstTrainer;
      VerifyState = model.VerifyState;
      Note = model.Note;
      Info = model.Info;
      // IsActive is a plain bool, so it is always written as true or false and never as null.
      IsActive = model.IsActive;
    }
    #endregion // logic
  }
}
