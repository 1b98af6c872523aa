/*
 * Shared base of the fight request imports, which turns spreadsheet rows into resolved field
 * dictionaries and writes sportsmen, requests, teams and reference rows to SQLite. Init fills
 * _resolvers, keyed by field name. Resolve runs the matching resolvers per row, shortest key
 * first, so later resolvers can read what earlier ones wrote. ImportSportDiscipline and
 * ImportWinReason, registered for their tables, load a sheet into a DataTable and insert from it;
 * the first does so through the subclass's ImportSportDisciplines. The other helpers serve the
 * subclasses' row loops, which pass in prepared commands and one shared RequestModel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Json.Post;

namespace GaldeDex.Activities.Fight.Model.Import
{
  abstract class FightImportModel : ImportModel
  {
    /// <summary>
    /// Bounds given to open-ended weight text: "до N" starts at 0 and "свыше N" ends at 999.
    /// </summary>
    const int min_weight = 0;
    const int max_weight = 999;

    /// <summary>
    /// One to three digits on each side of a hyphen or en dash, with spaces allowed, e.g. "20 -
    /// 25".
    /// </summary>
    protected static readonly Regex _rxRange = new Regex(@"\d{1,3}\s*([\-–])\s*\d{1,3}", RegexOptions.Compiled);
    protected static readonly Regex _rxNum = new Regex(@"^\d+", RegexOptions.Compiled);
    /// <summary>
    /// Each weight pattern captures, in group "digit", the number after its word or sign anywhere
    /// in the text: "до 45" or "&lt;= 45" for the first, "свыше 80" or "&gt;= 80" for the second.
    /// </summary>
    protected static readonly Regex _rxWeightBefore = new Regex(@"(до|<=)\s*(?<digit>\d{1,3})", RegexOptions.Compiled);
    protected static readonly Regex _rxWeightAfter = new Regex(@"(свыше|>=)\s*(?<digit>\d{1,3})", RegexOptions.Compiled);

    /// <summary>
    /// Maps a field key to its resolver; each delegate gets the key, the cell text and the row's
    /// resolved dictionary, and writes its result there.
    /// </summary>
    protected Dictionary<string, ResolverDelegate> _resolvers;
    /// <summary>
    /// Runs before a subclass constructor, so the shared resolvers exist before the subclass's own
    /// Init.
    /// </summary>
    public FightImportModel()
    {
      Init();
    }
    #region INIT
    void Init()
    {
      _resolvers = new Dictionary<string, ResolverDelegate>();

      _resolvers.Add("agecat",
        (key, value, resolved) =>
        {
          resolved.Add("agecat", value);
        });

      _resolvers.Add("weightcat", 
        (key, value, resolved) =>
        {
          // Rewrites "<= 45" as "до 45кг" and ">= 80" as "свыше 80кг"; any other text is returned
          // unchanged.
          Func<string, string> arrangeCat =
            (v) =>
            {
              if (_rxWeightBefore.IsMatch(v))
                return string.Concat("до ", _rxWeightBefore.Match(v).Groups["digit"].Value, "кг");
              else
                if (_rxWeightAfter.IsMatch(v))
                  return string.Concat("свыше ", _rxWeightAfter.Match(v).Groups["digit"].Value, "кг");
                else
                  return v;
            };

          // Any exception, such as Add meeting a key already present, is swallowed here and never
          // reaches onError. Resolve still marks the cell handled, so weightcat is then simply
          // absent.
          try
          {

            // Resolve runs the shorter weight key first, so when weight succeeded its result is
            // used instead of this cell: "до 30, (0-29)" gives "до 30кг".
            if (resolved.ContainsKey("weight"))
            {
              resolved.Add(key, arrangeCat(resolved["weight"]));
              return;
            }
            resolved.Add(key, arrangeCat(value));
          }
          catch (Exception ex)
          {
          }
        });

      _resolvers.Add("weight",
        (key, value, resolved) =>
        {
          int[] weights = null;
          int w;

          // Maps weight text to an inclusive [min, max]: "до 30" gives [0, 29], "свыше 80" gives
          // [81, 999], "20-25" gives [20, 25], and anything else gives [999, 0].
          Func<string, int[]> toPair =
            (v) =>
            {
              if (_rxWeightBefore.IsMatch(v))
              {
                w = int.Parse(_rxWeightBefore.Match(v).Groups["digit"].Value);
                return new int[] { min_weight, w - 1 };
              }
              else
                if (_rxWeightAfter.IsMatch(v))
                {
                  w = int.Parse(_rxWeightAfter.Match(v).Groups["digit"].Value);
                  return new int[] { w + 1, max_weight };
                }
                else
                  if (_rxRange.IsMatch(v))
                  {
                    string m = _rxRange.Match(v).Value;
                    string[] s = null;
                    if (m.Contains("-"))
                      s = m.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    else if (m.Contains("–"))
                      s = m.Split(new char[] { '–' }, StringSplitOptions.RemoveEmptyEntries);
                    return new int[] { int.Parse(s[0]), int.Parse(s[1]) };
                  }
                  else
                    return new int[] { max_weight, min_weight };
            };

          // A resolved weightcat supplies the bounds, but the stored text is still this cell's:
          // value "32" with weightcat "до 30" stores "32, (0-29)".
          if (resolved.ContainsKey("weightcat"))
          {
            var range = toPair(resolved["weightcat"]);
            resolved[key] = string.Format("{0}, ({1}-{2})", value, range[0], range[1]);
            return;
          }

          var weightcat = toPair(value);
          resolved[key] = string.Format("{0}, ({1}-{2})", value, weightcat[0], weightcat[1]);
        });

      _resolvers.Add("sport_discipline",
        (key, value, resolved) =>
        {
          resolved.Add(key, value);
        });

      _resolvers.Add("hyeong_sport_discipline",
        (key, value, resolved) =>
        {
          resolved.Add(key, value);
        });

      // The reference data files of these tables are imported by ImportDictionary.
      RegisterImportDictionary("sport_discipline", ImportSportDiscipline);
      RegisterImportDictionary("win_reason", ImportWinReason);
    }
    #endregion // INIT
    /// <summary>
    /// Reads one pair from the top of the sheet: the first cell in the second row whose text starts
    /// with digits, and the cell below it. Rows.Add puts the lower cell's text, then that title
    /// text, into the first two columns. With no such cell, cell is null and the next line throws.
    /// </summary>
    protected void FillSportDisciplines(DataTable dt, ISheet sheet)
    {
      var titleRow = sheet.GetRow(sheet.FirstRowNum + 1);
      var cell = titleRow.Cells.Where(c => _rxNum.IsMatch(c.StringCellValue)).FirstOrDefault();
      string desc = cell.StringCellValue;
      dt.Rows.Add(sheet.GetRow(sheet.FirstRowNum + 2).GetCell(cell.ColumnIndex).StringCellValue, desc);
    }
    /// <summary>
    /// Every row whose first two cells are both non-empty becomes a pair, except the header row,
    /// recognised by "Код" or "Описание"; missing rows or cells are skipped.
    /// </summary>
    private void FillWinReasons(DataTable dt, ISheet sheet)
    {
      for (int i = sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
      {
        var row = sheet.GetRow(i);
        if (row == null || row.GetCell(0) == null || row.GetCell(1) == null)
          continue;
        string code = row.GetCell(0).StringCellValue;
        string desc = row.GetCell(1).StringCellValue;

        if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(desc) ||
            code.Contains("Код") || desc.Contains("Описание"))
          continue;

        dt.Rows.Add(code, desc);
      }
    }
    /// <summary>
    /// True only when request_num and all three name parts are non-empty. The row loops skip any
    /// other row, so a sportsman they pass on has a middle name.
    /// </summary>
    protected bool IsNumericRow(Dictionary<string, string> processedCells)
    {
      string request_num, lastname, firstname, middlename;

      if (!processedCells.TryGetValue("request_num", out request_num) || string.IsNullOrEmpty(request_num))
       return false;
      if(!processedCells.TryGetValue("lastname", out lastname) || string.IsNullOrEmpty(lastname))
        return false;
      if (!processedCells.TryGetValue("firstname", out firstname) || string.IsNullOrEmpty(firstname))
        return false;
      if (!processedCells.TryGetValue("middlename", out middlename) || string.IsNullOrEmpty(middlename))
        return false;

      return true;
    }
    /// <summary>
    /// Reads the activity's age category and prepares the twelve-value insert whose order
    /// ImportSportDisciplines must follow. A null sheet, or a cancellation after filling, returns
    /// before anything is inserted.
    /// </summary>
    protected void ImportSportDiscipline(SQLiteDB db, long activity_id, string filePath)
    {
      ISheet sheet;
      using (var file = System.IO.File.OpenRead(filePath))
      {
        sheet = this.LoadWorkbook(file);
      }
      if (sheet == null)
        return;

      var dt = this.CreateSourceTable();
      dt.Columns.Add("weightcat", typeof(string));
      dt.Columns.Add("sport_discipline", typeof(string));

      long agecat_id = Convert.ToInt64(db.SelectScalar("SELECT agecat_id FROM activity WHERE id =?", activity_id));
      SQLiteCommand commandSportDisciplineInsert = db.CreateCommand(
        "INSERT INTO sport_discipline (code, description, min_range, max_range, min_weight, max_weight, sex_id, comment, status, is_changeable, agecat_id, weightcat_id)" +
        " VALUES(?,?,?,?,?,?,?,?,?,?,?,?)");
      FillSportDisciplines(dt, sheet);
      if (IsCancellationPending)
        return;
      ImportSportDisciplines(db, dt, agecat_id, commandSportDisciplineInsert);
    }
    protected abstract void ImportSportDisciplines(SQLiteDB db,
      DataTable dt, long agecat_id, SQLiteCommand commandSportDisciplineInsert);

    /// <summary>
    /// Writes fixed disciplines for one age category, each for eight sex_id values. The
    /// weightcat_id of a band is looked up by that sex_id's own weight_cat code. The open band
    /// looks every sex_id up by "252-***", which is also its discipline code, with weights 252 to
    /// 999.
    /// </summary>
    protected void ImportWeights(SQLiteDB db, DataTable dt, long agecat_id, SQLiteCommand commandSportDisciplineInsert)
    {
      int min = 0;
      int max = 25;
      string code;
      string name;

      // One band for one sex_id: importWeight(26, 50, 53, "SENIOR_M") inserts code "26-50",
      // description "26-50kg", weights 26 to 50, and the weightcat_id of code "SENIOR_M".
      Action<int,int,int,string> importWeight = (m1, m2, s, g) =>
        {
          code = string.Concat(m1, "-", m2);
          name = string.Concat(m1, "-", m2, "kg");

          db.Insert(commandSportDisciplineInsert, code, name, "0.000", "0.000", m1, m2, s, null, "ИСПОЛЬЗУЕТСЯ", "Y",
            agecat_id,
            db.SelectScalar("SELECT weightcat_id FROM weight_cat WHERE agecat_id =? AND sex_id = ? AND code = ?", agecat_id, s, g));
        };

      // Bands of 25 kg, from 26-50 to 226-250, below the open-ended band from 252.
      for (int i = max + 25; i < 252; i += 25)
      {
        // min starts one above the previous max, so the first pass gives 26-50 and the ninth gives
        // 226-250; i only counts passes.
        min = max + 1;
        max += 25;
        importWeight(min, max, 113, "SENIOR_F");
        importWeight(min, max, 53, "SENIOR_M");
        importWeight(min, max, 63, "JUNIOR_F");
        importWeight(min, max, 23, "JUNIOR_M");
        importWeight(min, max, 73, "CADETS_F");
        importWeight(min, max, 33, "CADETS_M");
        importWeight(min, max, 83, "BOYS_GIRLS_F");
        importWeight(min, max, 43, "BOYS_GIRLS_M");
      }
      //максимум!
      code = "252-***";
      name = "<=252";
      db.Insert(commandSportDisciplineInsert, code, name, "0.000", "0.000", 252, 999, 113, null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id,
        db.SelectScalar("SELECT weightcat_id FROM weight_cat WHERE agecat_id =? AND sex_id = 113 AND code = ?", agecat_id, code));
      db.Insert(commandSportDisciplineInsert, code, name, "0.000", "0.000", 252, 999, 53, null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id,
        db.SelectScalar("SELECT weightcat_id FROM weight_cat WHERE agecat_id =? AND sex_id = 53 AND code = ?", agecat_id, code));
      db.Insert(commandSportDisciplineInsert, code, name, "0.000", "0.000", 252, 999, 63, null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id,
        db.SelectScalar("SELECT weightcat_id FROM weight_cat WHERE agecat_id =? AND sex_id = 63 AND code = ?", agecat_id, code));
      db.Insert(commandSportDisciplineInsert, code, name, "0.000", "0.000", 252, 999, 23, null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id,
        db.SelectScalar("SELECT weightcat_id FROM weight_cat WHERE agecat_id =? AND sex_id = 23 AND code = ?", agecat_id, code));
      db.Insert(commandSportDisciplineInsert, code, name, "0.000", "0.000", 252, 999, 73, null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id,
        db.SelectScalar("SELECT weightcat_id FROM weight_cat WHERE agecat_id =? AND sex_id = 73 AND code = ?", agecat_id, code));
      db.Insert(commandSportDisciplineInsert, code, name, "0.000", "0.000", 252, 999, 33, null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id,
        db.SelectScalar("SELECT weightcat_id FROM weight_cat WHERE agecat_id =? AND sex_id = 33 AND code = ?", agecat_id, code));
      db.Insert(commandSportDisciplineInsert, code, name, "0.000", "0.000", 252, 999, 83, null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id,
        db.SelectScalar("SELECT weightcat_id FROM weight_cat WHERE agecat_id =? AND sex_id = 83 AND code = ?", agecat_id, code));
      db.Insert(commandSportDisciplineInsert, code, name, "0.000", "0.000", 252, 999, 43, null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id,
        db.SelectScalar("SELECT weightcat_id FROM weight_cat WHERE agecat_id =? AND sex_id = 43 AND code = ?", agecat_id, code));
    }
    
    /// <summary>
    /// Each pair goes to win_reason and, for this activity, to WinReason, with the description as
    /// name and the code as shortname. Cancelling stops between rows and keeps those already
    /// written.
    /// </summary>
    protected void ImportWinReason(SQLiteDB db, long activity_id, string filePath)
    {
      ISheet sheet;
      using (var file = System.IO.File.OpenRead(filePath))
      {
        sheet = this.LoadWorkbook(file);
      }
      if (sheet == null)
        return;

      var dt = new DataTable("CustTable");
      dt.Columns.Add("code", typeof(string));
      dt.Columns.Add("description", typeof(string));

      SQLiteCommand commandWinReasonInsert = db.CreateCommand("INSERT INTO win_reason (code, description) VALUES(?,?)");
      FillWinReasons(dt, sheet);
      foreach (DataRow row in dt.Rows)
      {
        if (IsCancellationPending)
          break;
        db.Insert(commandWinReasonInsert, (string)row[0], (string)row[1]);
        // The reason is also the importing activity's, as its imported disciplines are (ImportTeamDiscipline).
        db.Insert("INSERT INTO [WinReason] ([activity_id], [name], [shortname]) VALUES (?, ?, ?)", activity_id, (string)row[1], (string)row[0]);
      }
    }
    /// <summary>
    /// Returns the id of a sportsman found by upper-cased lastname, firstname, middle name (the
    /// surname column, "-" when absent) and birthdate, or the id of one newly inserted. The shared
    /// requestModel.Sportsman is overwritten on every call, and grade_code is set to "9999". A
    /// found sportsman gets no country or name forming, so those fields keep what an earlier row
    /// left.
    /// </summary>
    protected long InsertToSportsman(SQLiteDB db, SQLiteCommand insertSportsmanCommand, Dictionary<string, string> resolvedFields, RequestModel requestModel)
    {
      string lastname, firstname, middlename, country_id, country_caption;
      requestModel.Sportsman.lastname = lastname = resolvedFields["lastname"].ToUpper();
      requestModel.Sportsman.firstname = firstname = resolvedFields["firstname"];
      requestModel.Sportsman.birthdate = Convert.ToDateTime(resolvedFields["birthdate"]);
      requestModel.Sportsman.sex_id = resolvedFields["sex_id"];
      requestModel.Sportsman.category_code = resolvedFields["category_code"];
      requestModel.Sportsman.grade_code = "9999";
      
      bool hasMiddlename = resolvedFields.TryGetValue("middlename", out middlename);
      
      requestModel.Sportsman.middlename = middlename = hasMiddlename ? resolvedFields["middlename"].ToUpper() : "-";

      object key = db.SelectScalar("SELECT s.id FROM sportsman s WHERE s.lastname =? AND s.firstname =? AND s.surname =? AND s.birthdate =?", lastname, firstname, middlename, requestModel.Sportsman.birthdate);
      if (key != null)
        requestModel.Sportsman.sportsman_id = Convert.ToInt64(key);
      else
      {
        if (hasMiddlename)
          requestModel.Sportsman.FormFullFio();
        else
          requestModel.Sportsman.FormFio();

        // An absent or blank rcvf gives Constants.CountryID; otherwise the upper-cased caption is
        // looked up in country.
        if(true != resolvedFields.TryGetValue("rcvf", out country_caption))
          requestModel.Sportsman.country_id = Constants.CountryID;
        else
        {
          if(string.IsNullOrEmpty(country_caption) || string.IsNullOrWhiteSpace(country_caption)) 
            requestModel.Sportsman.country_id = Constants.CountryID;
          else {
            key = db.SelectScalar("select c.country_id from country c where c.caption = ?", resolvedFields["rcvf"].ToUpper());
            if (key != null)
              country_id = Convert.ToString(key);
            else
            {
              // Unknown countries are created on the fly with a new GUID id. The code is the first
              // three letters of the upper-cased caption, or the whole caption when it is shorter.
              db.Query("INSERT INTO country (country_id, caption, code) VALUES(?,?,?)",
                country_id = Guid.NewGuid().ToString(),
                resolvedFields["rcvf"].ToUpper(),
                resolvedFields["rcvf"].ToUpper().Substring(0, Math.Min(3, resolvedFields["rcvf"].Length)));
            }

            requestModel.Sportsman.country_id = country_id;
          }
        }
        db.Insert(insertSportsmanCommand, requestModel.Sportsman.ToCommandParameters());
        requestModel.Sportsman.sportsman_id = db.SelectInsertedRowId();
      }

      return requestModel.Sportsman.sportsman_id;
    }
    /// <summary>
    /// Adds a request row with a fresh GUID id on every call, even for a sportsman already
    /// requested; the last value is null.
    /// </summary>
    protected void InsertToSportsmanRequest(SQLiteDB db, SQLiteCommand insertSportsmanRequestCommand, long activity_id, string request_num, long sportsman_id)
    {
      db.Insert(insertSportsmanRequestCommand, Guid.NewGuid().ToString(),
        activity_id, request_num, sportsman_id, null);
    }
    /// <summary>
    /// The link is added only when this team/sportsman pair is not stored yet, so importing the
    /// same row again adds no duplicate.
    /// </summary>
    protected void InsertToSportsmanTeam(SQLiteDB db, SQLiteCommand insertSportsmanTeamCommand, long sportsman_id, long team_id)
    {
      object obj = db.SelectScalar("SELECT st.sportsman_team_id FROM sportsman_team st WHERE st.team_id =? AND st.sportsman_id =?", team_id, sportsman_id);
      if (obj != null)
        return;
      db.Insert(insertSportsmanTeamCommand, team_id, sportsman_id);
    }

    /// <summary>
    /// Returns team_name when it is non-empty. Otherwise it returns the first key starting with
    /// "team_name" in dictionary order, which may be an empty team_name itself, or null when there
    /// is none.
    /// </summary>
    protected string GetTeamName(Dictionary<string, string> cellValues)
    {
      string team_name = null;

      if (!cellValues.ContainsKey("team_name") || string.IsNullOrEmpty(cellValues["team_name"]))
      {
        foreach (var c in cellValues.Where(kvp => kvp.Key.StartsWith("team_name")))
        {
          team_name = c.Value;
          break;
        }
      }
      else
        team_name = cellValues["team_name"];

      return team_name;
    }
    /// <summary>
    /// Teams of the activity are matched on both number and name. A new team also gets a
    /// team_activity row that puts it in the activity.
    /// </summary>
    protected long InsertToTeam(SQLiteDB db, long activity_id, string team_num, string team_name,
    SQLiteCommand insertTeamCommand, SQLiteCommand insertTeamActivityCommand)
    {
      long team_id;

      object obj = db.SelectScalar("SELECT t.id FROM team t INNER JOIN team_activity ta ON ta.team_id = t.id WHERE ta.activity_id =? AND t.num =? AND t.name =?", activity_id, team_num, team_name);
      if (obj == null)
      {
        db.Insert(insertTeamCommand, team_num, team_name);
        team_id = db.SelectInsertedRowId();
        db.Insert(insertTeamActivityCommand, activity_id, team_id, team_num, team_name, null, null, null, null, null);
      }
      else
        team_id = (long)obj;
      
      return team_id;
    }

    /// <summary>
    /// True when, on date, the age in whole years lies from agefrom to ageto: birth 2010-03-15 with
    /// 8 and 9 accepts 2018-03-15 through 2020-03-14. With is_date_related false the result is
    /// inverted, so only dates outside that window pass.
    /// </summary>
    protected bool IsDateAccepted(DateTime date, DateTime birthdate, int agefrom, int ageto, bool is_date_related)
    {
      // сравниваем без учета времени
      bool result = ((birthdate.Date.AddYears(agefrom).Date <= date.Date) &&
                (date.Date <= birthdate.Date.AddYears(ageto + 1).Date.AddDays(-1)));

      return is_date_related ? result : !result;
    }
    /// <summary>
    /// Parameters are bound by position and must follow the placeholder order of
    /// selectSportsmanCommand. The method throws if a listed key other than the weights (which
    /// forms have not) is missing.
    /// </summary>
    protected bool IsSportsmanExist(SQLiteDB db, long activity_id, SQLiteCommand selectSportsmanCommand, Dictionary<string, string> resolvedFields, out long sportsman_id)
    {
      var obj = db.Select(selectSportsmanCommand,
                resolvedFields["lastname"].ToUpper(),
                resolvedFields["firstname"],
                resolvedFields["middlename"].ToUpper(),
                Convert.ToDateTime(resolvedFields["birthdate"]),
                resolvedFields["agecat"],
                resolvedFields["sex_id"],                
                resolvedFields.GetValueOrDefault("weightcat"),
                resolvedFields.GetValueOrDefault("weight"),
                activity_id);

      // Only the first returned row counts, and a sportsman_id of zero or less is treated as not
      // found.
      if (true == obj.Read() && obj.HasRows)
      {
        sportsman_id = Convert.ToInt64(obj["sportsman_id"]) > 0 ? Convert.ToInt64(obj["sportsman_id"]) : 0;
        return sportsman_id > 0;
      }

      sportsman_id = 0;
      return false;
    }

    /// <summary>
    /// Cells and resolvers are paired on the SpelledText of their keys, and cells with empty text
    /// are dropped. Pairs run in order of resolver key length: agecat and weight, then weightcat,
    /// sport_discipline and hyeong_sport_discipline. Returns null when cancelled. An error in one
    /// resolver goes to onError and the rest still run; any other error goes to onError and the
    /// partly filled dictionary is returned.
    /// </summary>
    protected Dictionary<string, string> Resolve(Dictionary<string, string> cellValues, Dictionary<string, string> resolved, Action<Exception> onError)
    {
      try
      {
        var to_resolve = cellValues
          .Join(_resolvers,
          k =>
          {
            return k.Key.SpelledText();
          },
          k => k.Key.SpelledText(), (o, i) => new { o, i })
          .Where(c => true != string.IsNullOrEmpty(c.o.Value))
          .OrderBy(c => c.i.Key.Length).ToArray();

        // When the joined resolver key containing request_num is none of the four listed names,
        // that cell's trimmed text is stored as request_num before any resolver runs.
        var request_num = to_resolve.Where(k => k.i.Key.Contains("request_num")).Select(k => k.o.Value).FirstOrDefault();

        if (request_num != null && new [] { "request_num", "create_date", "reg_date", "snils" }.Contains(to_resolve.Where(k => k.i.Key.Contains("request_num")).Select(k => k.i.Key).FirstOrDefault()) == false)
          resolved["request_num"] = request_num.Trim();
        
        foreach (var c in to_resolve)
        {
          if (IsCancellationPending)
            return null;
          //the second check is apropriate here as PROCESSED items IS EMPTY STRINGS!
          if (resolved.ContainsKey(c.i.Key) || string.IsNullOrEmpty(c.o.Value))
            continue;
          
          try
          {
            // The handled cell is nulled under the resolver's key, so the copy-through pass below
            // leaves it out even when the resolver wrote nothing.
            c.i.Value(c.i.Key, c.o.Value.SpelledText(), resolved);
            cellValues[c.i.Key] = null;
          }
          catch (Exception ex)
          {
            onError(ex);
          }
        }

        // The cells no resolver consumed are taken as they are.
        foreach (var c in cellValues.Where(c => c.Value != null && !resolved.ContainsKey(c.Key)))
          resolved[c.Key] = c.Value.SpelledText();
      }
      catch (Exception ex)
      {
        onError(ex);
      }

      return resolved;
    }

    /// <summary>
    /// Selects agecat rows whose agefrom equals the birth year plus the number before the first '-'
    /// in desc: 2010 and "8-9" filter on agefrom = 2018. Only exactly one match returns an id; none
    /// or several give null.
    /// </summary>
    protected long? ResolveAgeCat(DateTime birthdate, string desc, IImportContext context, DataTable agecatTable)
    {
      var rows = agecatTable.Select("agefrom = " + (birthdate.Year + Convert.ToInt32(desc.Split('-')[0])));

      if (rows.Length != 1)
        return null;

      return (long?)rows[0]["agecat_id"];
    }
    /// <summary>
    /// The id (text, such as a Guid) of the first weight category of that sex and age category
    /// whose caption ends with the discipline text, or null.
    /// </summary>
    protected string ResolveWeightCat(string sex_id, long agecat_id, string sport_discipline, DataTable weightcatTable)
    {
      // sex_id is text, like the column, and is quoted in the filter. The caption must end with the
      // discipline text.
      var rows = weightcatTable.Select("sex_id = '" + sex_id.Replace("'", "''") + "' AND agecat_id = " + agecat_id + " AND caption LIKE '%" + (sport_discipline ?? string.Empty).Replace("'", "''") + "' ");
      // The first row in table order wins; the Kerugi import passes weight_cat sorted by sex_id
      // and agecat_id.
      if (rows.Length == 0)
        return null;

      return Convert.ToString(rows[0]["weightcat_id"]);
    }
  }
}
