/*
 * Imports kerugi requests, where a sportsman's discipline is chosen by sex, age category and
 * weight category. ImportRows walks the rows below the header and resolves and filters each one.
 * It checks the birthdate against the request's age window and, when agecat holds a "+", against a
 * second one. It then matches a weight category by caption and a discipline by age category,
 * weight category id and sex. Matching rows get a sportsman, request, team and team discipline;
 * others are skipped. ImportSportDisciplines builds, from the comma-separated weight list in the
 * title description, the weight_cat rows and disciplines these lookups find.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using GaldeDex.Services;
using GaldeDex.Activities.Generic.Model;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Json.Post;
using System.Text.RegularExpressions;

namespace GaldeDex.Activities.Fight.Model.Import
{
  class KerugiImportModel : FightImportModel
  {
    #region ctor
    public KerugiImportModel()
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
    /// Returns false when cancelled and true after the last row; a failed check of either age
    /// window logs a warning and throws FormatException, ending the loop.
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
      
      var row_enumerator = sheet.GetRowEnumerator();
      while (row_enumerator.MoveNext())
      {
        if (IsCancellationPending)
          return false;
        
        var row = (IRow)row_enumerator.Current;
        if (row.RowNum < (headerRowNum + 1))
          continue;

        // Resolve gets a fresh dictionary for each row, so values of one row never carry into the
        // next.
        var resolved = Resolve(
          GetCellValues(headerTemplates, row, headerRowNum ),
          new Dictionary<string, string>(),
          ex => logService.ErrorFormat("Import kerugi model error: {0}", ex.ToString()));
        if (null == resolved)
          continue;
        importedRowCount++;

        // Blank values are dropped here, but the "+" test below reads agecat from the unfiltered
        // resolved.
        var cur_resolved = resolved
          .Where(kvp => true != string.IsNullOrEmpty(kvp.Value) && true != string.IsNullOrWhiteSpace(kvp.Value)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        
        if (false == IsNumericRow(cur_resolved))
          continue;

        if (IsCancellationPending)
          return false;

        var is_date_related = 1 == Convert.ToInt32(
                  db.SelectRow("SELECT ac.is_date_related FROM activity a INNER JOIN agecat ac ON ac.agecat_id = a.agecat_id WHERE a.id =?", activity_id)["is_date_related"]);

        var date = Convert.ToDateTime(cur_resolved["request_date"]);
        var birthdate = Convert.ToDateTime(cur_resolved["birthdate"]);
        var agecat_id = Convert.ToInt64(cur_resolved["agecat_id"]);
        var agefrom = int.Parse(cur_resolved["agefrom"].Substring(2));
        var ageto = int.Parse(cur_resolved["ageto"].Substring(2));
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

        // A "+" in agecat adds a second age category, whose second_agecat_id, second_agefrom and
        // second_ageto must then be present, and the birthdate must fit both windows. Without it
        // the id stays 0 and the second check is skipped.
        var second_agecat_id = resolved["agecat"].Contains("+") ? Convert.ToInt64(cur_resolved["second_agecat_id"]) : 0;
        var second_agefrom = second_agecat_id == 0 ? 0 : int.Parse(cur_resolved["second_agefrom"].Substring(2));
        var second_ageto = second_agecat_id == 0 ? 0 : int.Parse(cur_resolved["second_ageto"].Substring(2));
        if (second_agecat_id != 0 && false == IsDateAccepted(date, birthdate, second_agefrom, second_ageto, is_date_related))
        {
          logService.WarnFormat(ImportLogMessage, string.Format(
            "EXCEPTION! The data are out of range of [agecat_id = '{0}'] in supplement " +
            "of the request!\r\n\r\nPlease fix and try again!\r\n\r\nExternal agecat info: [{1}], row num: [{2}]",
            (cur_resolved["second_agecat_id"] as string) ?? "0",
            second_agecat_id.ToString(), 
            (row.RowNum + 1)), string.Join(", ", context.AgeCategories), row.RowNum);

          throw new FormatException(string.Format(
            "EXCEPTION! The data are out of range of [agecat_id = '{0}'] in supplement of the request!" +
            "\r\n\r\nPlease fix and try again.\r\n\r\nExternal agecat info: [{1}], row num: [{2}]",
            (cur_resolved["second_agecat_id"] as string) ?? "0",
            second_agecat_id.ToString(), 
            (row.RowNum + 1)));
        }

        var sex_id = cur_resolved["sex_id"];

        var weightcat = cur_resolved["weightcat"];
        // weight_cat is read again for every row. weightcat must be the end of a caption of this
        // sex and age category, such as the "до 24кг" that the weightcat resolver builds from "<=
        // 24".
        var weightcat_id = ResolveWeightCat(sex_id, agecat_id, weightcat,
          db.Select("SELECT wc.weightcat_id, wc.caption, wc.sex_id, wc.agecat_id FROM weight_cat wc ORDER BY wc.sex_id, wc.agecat_id"));
        // A row with no weight category is skipped before any sportsman is added.
        if (weightcat_id == null)
          continue;

        long sportsman_id;
        bool findSportsman = IsSportsmanExist(db, activity_id, selectSportsmanCommand, cur_resolved, out sportsman_id);

        if (true != findSportsman)
          sportsman_id = InsertToSportsman(db, insertSportsmanCommand, cur_resolved, requestModel);

        var sport_discipline = cur_resolved["sport_discipline"];

        // Hyphens are removed on both sides, so a GUID id stored with or without them matches. No
        // discipline skips the row, though by then a new sportsman may already have been inserted.
        var sport_disciplineRow = db.SelectRow(
          "SELECT sd.sport_discipline_id, sd.code, sd.description, sd.min_weight, sd.max_weight, sd.sex_id, sd.comment, sd.status, sd.is_changeable, sd.agecat_id, sd.weightcat_id" +
              " FROM sport_discipline sd " +
              " WHERE sd.agecat_id =? AND Replace(sd.weightcat_id, '-', '') =? AND sd.sex_id =?", agecat_id, weightcat_id.Replace("-", ""), sex_id);
        if (null == sport_disciplineRow)
          continue;
        
        // sport_discipline is written back unchanged. weight then becomes the first
        // "digits-digits" run of weightcat with ", " in place of the hyphen: "26-50kg" gives "26,
        // 50", and "до 30кг" gives an empty string.
        cur_resolved["sport_discipline"] = sport_discipline;
        //0-12kg, (0-29)
        cur_resolved["weight"] = new Regex(@"\d{1,}-\d{1,}").Match(weightcat).Value.Replace("-", ", ");

        InsertToSportsmanRequest(db, insertSportsmanRequestCommand, activity_id, cur_resolved["request_num"], sportsman_id);

        //по договоренности в файле "кто выступает за какую команду" обязательно будет заполнено  поле "полное наименование команды" ,
        //также возможны ситуации, когда полное наименование команды и атлета в разных столбцах,
        //чтобы не нарушать структуру файла, данные о том, что это одно и тоже, будем  записывать в комментарий
        var team_num = cur_resolved.FirstOrDefault(kv => kv.Key.StartsWith("team_num")).Value;
        // Unlike the hyeong import, the keys must start with team_num or team_name, not just
        // contain them.
        var team_name = cur_resolved.FirstOrDefault(kv => kv.Key.StartsWith("team_name")).Value;
        var team_id = InsertToTeam(db, activity_id, team_num, team_name, insertTeamCommand, insertTeamActivityCommand);
        InsertToSportsmanTeam(db, insertSportsmanTeamCommand, sportsman_id, team_id);
        ImportTeamDiscipline(db, activity_id, team_id, Convert.ToInt64(sport_disciplineRow["sport_discipline_id"]));
        
        exportedRowCount++;
      }

      logService.InfoFormat(ImportLogMessage, string.Format("Exported rows: {0}", exportedRowCount));
      logService.InfoFormat(ImportLogMessage, string.Format("Ignored rows: {0}", importedRowCount - exportedRowCount));

      return true;
    }

    /// <summary>
    /// Builds a weight category of each sex of the age category, and its discipline, from each
    /// piece of the title description's comma-separated weight list, e.g. "до 24кг". An exception
    /// reaches the caller.
    /// </summary>
    protected override void ImportSportDisciplines(SQLiteDB db, DataTable dt, long agecat_id, SQLiteCommand commandSportDisciplineInsert)
    {
      // The catch only rethrows, so any failure, e.g. a piece with no number in the bound parsing,
      // stops the remaining pieces after the earlier inserts.
      try
      {
        #region SELECT sport_discipline_column
        // The first source row whose code is one of the four titles gives the list, and First
        // throws when there is none. Each non-blank comma piece becomes a one-element array, so
        // the inner loop runs once per piece: "до 24кг, 24-28кг, свыше 28кг" gives three.
        var title_sex_id_mask =
          ((string)dt.Select("code IN ('Спортивные дисциплины', 'Весовые категории (кг)', 'В/к детей', 'В/к девушки')")
          .First()["description"])
          .Split(',')
          .Where(p => p.Trim().Length > 0)
          .Select(p => new[] { p.Trim() });
        #endregion
        #region foreach ( var title_part in title_sex_id_mask ) 
        foreach (var title_part in title_sex_id_mask)
        {
          if (IsCancellationPending)
            break;

          // Read again for each piece, so once the first piece has made MALE and FEMALE
          // categories, later pieces find them in weight_cat.
          var sex_ids = db.Select("SELECT DISTINCT sex_id FROM weight_cat WHERE agecat_id =?", agecat_id);
          // An age category without weight categories yet takes the two sexes the requests name.
          if (0 == sex_ids.Rows.Count)
          {
            sex_ids.Rows.Add("MALE");
            sex_ids.Rows.Add("FEMALE");
          }

          for (var i = 0; i < title_part.Count(); i++)
          {
            if (IsCancellationPending)
              break;

            // Each weight category of the title is made for every sex.
            foreach (DataRow sexRow in sex_ids.Rows)
            {
              if (IsCancellationPending)
                break;

              var sex_id = Convert.ToString(sexRow[0]);

              // Rows are written only when db uses the SQLite provider; with any other provider
              // nothing is added.
              if (db.ProviderName == Constants.SQLiteProviderName)
              {
                // Any weight_cat of this sex and age category whose caption contains the piece is
                // reused; the first one SelectScalar returns wins.
                var weightcat_id = db.SelectScalar("SELECT wc.weightcat_id FROM weight_cat wc WHERE wc.sex_id =? AND wc.agecat_id =? AND wc.caption LIKE ?", sex_id, agecat_id, "%" + title_part.ElementAt(i) + "%");
                var min_weight = 0;
                var max_weight = 0;
                if (null == weightcat_id)
                {
                  var title = title_part.ElementAt(i);
                  // "свыше 28кг" gives 29 and 0, "до 24кг" gives 0 and 23, "24-28кг" (also with a
                  // box-drawing or en dash) gives 24 and 28, and other text gives 0 and 0. The
                  // words are tested first, so "до 24-28" reads as "до".
                  if (title.Contains("свыше"))
                    min_weight = Convert.ToInt32(new Regex(@"\d{1,3}").Match(title).Value) + 1;
                  else
                    if (title.Contains("до"))
                      max_weight = Convert.ToInt32(new Regex(@"\d{1,3}").Match(title).Value) - 1;
                    else
                      if (title.Contains('-'))
                      {
                        min_weight = Convert.ToInt32(new Regex(@"\d{1,3}").Match(title.Split('-')[0].ToString()).Value);
                        max_weight = Convert.ToInt32(new Regex(@"\d{1,3}").Match(title.Split('-')[1].ToString()).Value);
                      }
                      else
                        if (title.Contains("─"))
                        {
                          var split = title.Split('─');
                          min_weight = Convert.ToInt32(new Regex(@"\d{1,3}").Match(split[0]).Value);
                          max_weight = Convert.ToInt32(new Regex(@"\d{1,3}").Match(split[1]).Value);
                        }
                        else
                          if (title.Contains('–'))
                          {
                            var split = title.Split('–');
                            min_weight = Convert.ToInt32(new Regex(@"\d{1,3}").Match(split[0]).Value);
                            max_weight = Convert.ToInt32(new Regex(@"\d{1,3}").Match(split[1]).Value);
                          }

                  // The new category gets a fresh GUID id, the piece as its caption, and fixed
                  // placeholder code and comment; the id is kept for the discipline insert.
                  db.Insert("INSERT INTO weight_cat (weightcat_id, code, caption, year_desc, min_weight, max_weight, sex_id, comment, agecat_id, status, is_changeable) " +
                    "VALUES(?,?,?,?,?,?,?,?,?,?,?)",
                    weightcat_id = Guid.NewGuid().ToString(), "code None", title_part.ElementAt(i), null, min_weight.ToString(), max_weight.ToString(), sex_id, "comment None", agecat_id, "ИСПОЛЬЗУЕТСЯ", "Y");
                }
                else
                {
                  // A weight category already made gives its bounds.
                  min_weight = Convert.ToInt32(db.SelectScalar("SELECT min_weight FROM weight_cat WHERE weightcat_id =?", weightcat_id));
                  max_weight = Convert.ToInt32(db.SelectScalar("SELECT max_weight FROM weight_cat WHERE weightcat_id =?", weightcat_id));
                }

                // The discipline code is the piece and its description is "min-maxkg", e.g.
                // "0-23kg" for "до 24кг"; one is inserted for each sex every time this runs.
                db.Insert(commandSportDisciplineInsert, title_part.ElementAt(i), string.Format("{0}-{1}kg", min_weight, max_weight), "0.000", "0.000", min_weight, max_weight, sex_id, null, "ИСПОЛЬЗУЕТСЯ", "Y", agecat_id, weightcat_id);
              }
            }
          }
        }
        #endregion
      }
      catch (Exception ex)
      {
        throw;
      }
    }
  }
}
