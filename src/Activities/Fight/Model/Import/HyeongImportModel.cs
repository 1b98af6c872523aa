/*
 * Imports hyeong requests, where the discipline follows a sportsman's sex and birth year rather
 * than weight. ImportRows walks the rows below the header, resolves each through the base Resolve
 * and keeps those passing IsNumericRow. It then checks the age window and picks the discipline
 * whose code ImportSportDisciplines built from the same sex letters and a year. A matched row gets
 * a sportsman, found or added, plus a request, team, team membership and team discipline; an age
 * mismatch throws instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using GaldeDex.Activities.Generic.Model;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.Services;
using GaldeDex.DataObjects.Json.Post;
using System.Text.RegularExpressions;

namespace GaldeDex.Activities.Fight.Model.Import
{
  class HyeongImportModel : FightImportModel
  {
    /// <summary>
    /// Matches "т/кв" in any case, with an optional space after the slash, then a colon, then a run
    /// of printable non-space ASCII captured as group djan.
    /// </summary>
    protected static readonly Regex _rxHyeongTechquaLif = new Regex(@"(?i)\bт/\s*кв\b\s*:\s*(?<djan>[\x21-\x7E]+)", RegexOptions.Compiled);

		#region ctor
		public HyeongImportModel()
    {
      Init();
    }
    #endregion // ctor
    #region INIT
    void Init()
    {
    }
    #endregion // INIT
    /// <summary>
    /// Returns false when cancelled and true after the last row; the rows Resolve returned, minus
    /// the rows fully written, are logged as ignored.
    /// </summary>
    protected override bool ImportRows(SQLiteDB db,
      long activity_id, RequestModel requestModel, ISheet sheet,
      int headerRowNum, Dictionary<string, int> headerTemplates,
      SQLiteCommand selectSportsmanCommand, SQLiteCommand insertSportsmanRequestCommand,
      SQLiteCommand insertTeamCommand, SQLiteCommand insertTeamActivityCommand, SQLiteCommand insertSportsmanTeamCommand,
      SQLiteCommand insertSportsmanCommand, IImportContext context)
    {
      var logService = this.GetServiceOrThrow<ILogService>();

      var importedRowCount = 0;
      var exportedRowCount = 0;

      // Read once, then filtered in memory by code for each row.
      var sport_disciplineTable = db.Select("SELECT sd.sport_discipline_id, sd.code, sd.description, sd.sex_id, sd.agecat_id" +
        " FROM sport_discipline sd ORDER BY sd.sex_id, sd.agecat_id");

      var row_enumerator = sheet.GetRowEnumerator();
      while (row_enumerator.MoveNext())
      {
        if (IsCancellationPending)
          return false;

        var row = (IRow)row_enumerator.Current;
        // Rows up to and including the header row are skipped.
        if (row.RowNum < (headerRowNum + 1))
          continue;
        
        var resolved = Resolve(
          GetCellValues(headerTemplates, row, headerRowNum ),
          new Dictionary<string, string>(),
          ex => logService.ErrorFormat("Import hyeong model error: {0}", ex.ToString()));
        // null means Resolve saw a cancellation; the row is skipped without being counted.
        if (null == resolved)
          continue;
        importedRowCount++;

        // Blank values are dropped, so a blank required cell such as request_date or birthdate
        // fails with KeyNotFoundException, just like a missing one.
        var cur_resolved = resolved
          .Where(kvp => true != string.IsNullOrEmpty(kvp.Value) && true != string.IsNullOrWhiteSpace(kvp.Value)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

        if (false == IsNumericRow(cur_resolved))
          continue;

        if (IsCancellationPending)
          return false;

        // Read for every row; 1 keeps the age window as is, and anything else inverts it in
        // IsDateAccepted.
        var is_date_related = 1 == Convert.ToInt32(
          db.SelectRow("SELECT ac.is_date_related FROM activity a INNER JOIN agecat ac ON ac.agecat_id = a.agecat_id WHERE a.id =?", activity_id)["is_date_related"]);

        var date = Convert.ToDateTime(cur_resolved["request_date"]);
        var birthdate = Convert.ToDateTime(cur_resolved["birthdate"]);
        var agecat_id = Convert.ToInt64(cur_resolved["agecat_id"]);
        // The age bound is read from index 2 of the resolved value, after its "от"/"до".
        var agefrom = int.Parse(cur_resolved["agefrom"].Substring(2));
        var ageto = int.Parse(cur_resolved["ageto"].Substring(2));
        
        // A failed age check logs a warning and throws FormatException, ending the loop after the
        // earlier rows' inserts.
        if (false == IsDateAccepted(date, birthdate, agefrom, ageto, is_date_related))
        {
          logService.WarnFormat(ImportLogMessage, string.Format(
            "EXCEPTION! 'дата рождения'/'дата проведения соревнований'/'диапазон возрастной группы' не соответствуют требованиям 'возрастной группы заявки'!" +
             "\r\n\r\nPlease fix and try again." +
             "\r\n\r\nExternal agecat info: [{0}]", string.Join(", ", context.AgeCategories)));

          throw new FormatException(string.Format(
            "EXCEPTION! 'дата рождения'/'дата проведения соревнований'/'диапазон возрастной группы' не соответствуют требованиям 'возрастной группы заявки'!" +
            "\r\n\r\nPlease fix and try again." +
            "\r\n\r\nExternal agecat info: [{0}]", string.Join(", ", context.AgeCategories)));
        }

        var sex_id = cur_resolved["sex_id"];
        var queryFilter = ("FEMALE".Equals(sex_id) ? "F" : "M") + string.Concat(birthdate.Year);
        
        var sport_discipline = cur_resolved["hyeong_sport_discipline"];

        // FEMALE born 2011 gives "Спортивные дисциплины - FW/F2011" and MALE gives "... -
        // M/M2011", the codes ImportSportDisciplines writes; the first letter of sex_id is used as
        // it stands.
        var sport_disciplineCode = "Спортивные дисциплины - " + sex_id[0] + (sex_id == "FEMALE" ?  "W" : string.Empty) + "/" + queryFilter;
        // Only the code is compared, so the first matching row is taken whatever its age category;
        // no match skips the row.
        var sport_disciplineRow = sport_disciplineTable.Select("code = '" + sport_disciplineCode.Replace("'", "''") + "'");

        if (0 == sport_disciplineRow.Length)
          continue;

        long sportsman_id;
        // A sportsman matched by IsSportsmanExist is reused; otherwise InsertToSportsman may still
        // find the person by name and birthdate before adding one.
        bool findSportsman = IsSportsmanExist(db, activity_id, selectSportsmanCommand, cur_resolved, out sportsman_id);
        
        if (true != findSportsman)
          sportsman_id = InsertToSportsman(db, insertSportsmanCommand, cur_resolved, requestModel);

        cur_resolved["sport_discipline"] = sport_discipline;

        InsertToSportsmanRequest(db, insertSportsmanRequestCommand, activity_id, cur_resolved["request_num"], sportsman_id);

        //по договоренности в файле "кто выступает за какую команду" обязательно будет заполнено  поле "полное наименование команды" ,
        //также возможны ситуации, когда полное наименование команды и атлета в разных столбцах,
        //чтобы не нарушать структуру файла, данные о том, что это одно и тоже, будем  записывать в комментарий
        var team_num = cur_resolved.FirstOrDefault(kv => kv.Key.Contains("team_num")).Value;
        // Each takes the first key containing that text in dictionary order, or null when there is
        // none; InsertToTeam matches on both.
        var team_name = cur_resolved.FirstOrDefault(kv => kv.Key.Contains("team_name")).Value;

        var team_id = InsertToTeam(db, activity_id, team_num, team_name, insertTeamCommand, insertTeamActivityCommand);

        InsertToSportsmanTeam(db, insertSportsmanTeamCommand, sportsman_id, team_id);
        ImportTeamDiscipline(db, activity_id, team_id, Convert.ToInt64(sport_disciplineRow[0]["sport_discipline_id"]));

        exportedRowCount++;
      }

      logService.InfoFormat(ImportLogMessage, string.Format("Exported rows: {0}", exportedRowCount));
      logService.InfoFormat(ImportLogMessage, string.Format("Ignored rows: {0}", importedRowCount - exportedRowCount));
      System.Diagnostics.Debug.WriteLine(string.Format("Exported rows: {0}", exportedRowCount));
      System.Diagnostics.Debug.WriteLine(string.Format("Ignored rows: {0}", importedRowCount - exportedRowCount));
      
      return true;
    }

    /// <summary>
    /// Creates disciplines for one age category from the age span in the first source row's code,
    /// e.g. "8-9". For each sex in that category's weight_cat rows and each age in the span, it
    /// inserts one row per weight_cat row of that sex, coded with this year minus the age. "8-9"
    /// with two FEMALE categories adds four rows, two per code. Only FEMALE and MALE add rows, all
    /// with weights 0.
    /// </summary>
    protected override void ImportSportDisciplines(SQLiteDB db, DataTable dt, long agecat_id, SQLiteCommand commandSportDisciplineInsert)
    {
      var sex_ids = db.Select("SELECT DISTINCT sex_id FROM weight_cat WHERE agecat_id =?", agecat_id);
      var weightcat_ids = db.Select("SELECT * FROM weight_cat WHERE agecat_id =?", agecat_id);

      var arrAge = dt.Rows[0]["code"].ToString().Split('-');

      var agefrom = Convert.ToInt32(arrAge[0]);
      var ageto = Convert.ToInt32(arrAge[1]);

      var rows = db.Select("SELECT * FROM agecat");
      foreach (DataRow agecat in rows.Rows)
      {
        System.Diagnostics.Trace.TraceInformation("AGECAT id={0};agefrom={1};ageto={2}",
          agecat["agecat_id"], agecat["agefrom"], agecat["ageto"]);
      }

      foreach (DataRow sexRow in sex_ids.Rows)
      {
        var sex_id = Convert.ToString(sexRow[0]);

        var range = Enumerable.Range(agefrom, 1 + ageto - agefrom);
        bool start = false;
        foreach (int y in range)
        {
          // The range runs from agefrom to ageto, so no value is skipped.
          if (!start && agefrom > y)
            continue;
          else
            start = true;

          // The code year is this year minus the age offset, so age 8 in 2011 gives "F2003".
          var age_from = DateTime.Today.Year - y;
          if (start)
          {
            foreach (var cur in weightcat_ids.Rows.Cast<DataRow>().Where(r => Convert.ToString(r["sex_id"]) == sex_id))
            {
              switch (Convert.ToString(cur["sex_id"]))
              {
                case "FEMALE":
                  // The weight_cat id is passed with as string, so a non-text id value goes in as
                  // null.
                  db.Insert(commandSportDisciplineInsert, "Спортивные дисциплины - FW/F" + age_from, "Спортивные дисциплины - FW/F" + age_from,
                    "0.000", "0.000", "0", "0", "FEMALE", null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id, cur["weightcat_id"] as string);
                  break;
                case "MALE":
                  db.Insert(commandSportDisciplineInsert, "Спортивные дисциплины - M/M" + age_from, "Спортивные дисциплины - M/M" + age_from,
                     "0.000", "0.000", "0", "0", "MALE", null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id, cur["weightcat_id"] as string);
                  break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// The sex part of a forms discipline code as ImportSportDisciplines writes it: "FW/F" for
    /// FEMALE, "M/M" otherwise.
    /// </summary>
    private static string ToCodePostfix(string sex_id)
    {
      return "FEMALE".Equals(sex_id) ? "FW/F" : "M/M";
    }

    /// <summary>
    /// Finds a discipline id by birth year. It first looks for a single row of this sex and age
    /// category whose code has "/" followed later by the year. Failing that, it takes the first row
    /// whose code contains both the year and ToCodePostfix(sex_id), e.g. "2011" and "FW/F";
    /// otherwise it returns null. Several first-step matches fall through to the second step.
    /// </summary>
    private long? ResolveHyeongSportDiscipline(RequestModel requestModel, string sex_id, long agecat_id, string techqualif, DataTable sport_disciplineTable)
    {
      var year = requestModel.Sportsman.birthdate.Year;
      var rows = sport_disciplineTable.Select("sex_id = " + sex_id + " AND agecat_id = " + agecat_id + " AND code LIKE '%/%" + year + "%' ");

      if (rows.Length == 1) 
        return (long)rows[0]["sport_discipline_id"];

      if (sport_disciplineTable.Select("code LIKE '%" + year + "%'").Length > 0)
      {
        var arr = from row in sport_disciplineTable.Rows.Cast<DataRow>()
                  where Convert.ToString(row["code"]).Contains(year.ToString())
                  select row;
        foreach (var row in arr)
        {
          if ( Convert.ToString(row["code"]).Contains(ToCodePostfix(sex_id)) )
            return (long)row["sport_discipline_id"];
        }
      }
      
      return null;
    }
  }
}
