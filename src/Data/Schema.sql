-- The schema of a new competition database (SQLiteDB runs it when the file does not exist yet).
-- Columns carry only the types _INFO_ATTRIBUTE knows: INTEGER, REAL, TEXT, DATE, DATETIME.

-- metadata read by SQLiteDB.RefreshMetadata and the metadata-driven insert/update
CREATE TABLE [_INFO_ATTRIBUTE] ([attr_id] INTEGER PRIMARY KEY, [attr_table] TEXT NOT NULL, [attr_name] TEXT NOT NULL, [attr_type] TEXT NOT NULL, [attr_desc] TEXT NOT NULL DEFAULT '', [attr_dft_value] TEXT, [attr_flags] INTEGER NOT NULL DEFAULT 0, [attr_owner] TEXT);
CREATE TABLE [_INFO_TABLE] ([tbl_id] INTEGER PRIMARY KEY, [tbl_name] TEXT, [tbl_fld_name] TEXT, [tbl_fld_desc] TEXT, [tbl_fld_type] TEXT, [tbl_fld_dft_value] TEXT, [tbl_last_modified] DATETIME, [tbl_access_rights] INTEGER, [tbl_sync_id] INTEGER, [tbl_user_id] INTEGER, [is_sync_disabled] INTEGER);
-- names of the attributes DBAttribute keeps (SQLiteDB.TableName)
CREATE TABLE [_ATTRIBUTE_NAME] ([id] INTEGER PRIMARY KEY, [attr_name] TEXT NOT NULL UNIQUE);

-- the document file (DocumentFileModel)
CREATE TABLE [Meta] ([version_id] INTEGER PRIMARY KEY, [version] TEXT);
CREATE TABLE [Info] ([Id] TEXT, [FileName] TEXT, [FilePath] TEXT, [InternalName] TEXT, [Version] TEXT, [OriginalAppVersion] TEXT, [OriginalDate] DATETIME, [OriginalName] TEXT, [OriginalInternalName] TEXT);
INSERT INTO [Meta] ([version_id], [version]) VALUES (1, '1.0');
-- the form of the tables (SQLiteDBExtensions.CheckVersion): the newest update step
CREATE TABLE [Db] ([Version] TEXT);
INSERT INTO [Db] ([Version]) VALUES ('1.3.15');

-- the competition and its activities ([DataField] of the DataObjects models)
CREATE TABLE [Competition] ([id] INTEGER PRIMARY KEY, [extid] TEXT, [name] TEXT, [location] TEXT, [datefrom] DATE, [dateto] DATE, [mainjudge] TEXT, [mainsecretary] TEXT, [type] INTEGER, [fight_type] INTEGER);
CREATE TABLE [Activity] ([id] INTEGER PRIMARY KEY, [extid] TEXT, [competition_id] INTEGER, [type] INTEGER, [name] TEXT, [is_team] INTEGER, [orderby] INTEGER, [agecat_id] INTEGER);
CREATE TABLE [Age] ([id] INTEGER PRIMARY KEY, [extid] TEXT, [activity_id] INTEGER, [agefrom] INTEGER, [ageto] INTEGER, [name] TEXT, [is_date_related] INTEGER);
CREATE TABLE [Discipline] ([id] INTEGER PRIMARY KEY, [extid] TEXT, [activity_id] INTEGER, [sex_id] TEXT, [agecat_id] INTEGER, [valuefrom] INTEGER, [valueto] INTEGER, [name] TEXT, [desc] TEXT);
CREATE TABLE [Sex] ([id] INTEGER PRIMARY KEY, [name] TEXT, [shortname] TEXT);
CREATE TABLE [WinReason] ([id] INTEGER PRIMARY KEY, [extid] TEXT, [activity_id] INTEGER, [name] TEXT, [shortname] TEXT, [is_default] INTEGER, [orderby] INTEGER);
CREATE TABLE [Sportsman] ([id] INTEGER PRIMARY KEY, [extid] TEXT, [activity_id] INTEGER, [number] INTEGER, [team_role] TEXT, [surname] TEXT COLLATE UTF8CI, [firstname] TEXT COLLATE UTF8CI, [lastname] TEXT COLLATE UTF8CI, [birthdate] DATE, [sex_id] TEXT, [sportqualif] TEXT, [techqualif] TEXT, [country] TEXT, [country_id] TEXT, [fedokrug] TEXT, [region] TEXT, [location] TEXT, [club] TEXT, [department] TEXT, [trainer1] TEXT, [trainer2] TEXT, [trainer3] TEXT, [firsttrainer] TEXT, [verifystate] INTEGER, [note] TEXT, [info] TEXT, [is_active] INTEGER DEFAULT 1);
CREATE TABLE [Team] ([id] INTEGER PRIMARY KEY, [extid] TEXT, [num] TEXT, [name] TEXT COLLATE UTF8CI, [is_team] INTEGER, [is_active] INTEGER DEFAULT 1);
CREATE TABLE [Fight] ([id] INTEGER PRIMARY KEY, [extid] TEXT, [activity_id] INTEGER, [sport_discipline_id] INTEGER, [teamblue] INTEGER, [teamred] INTEGER, [fightblue] INTEGER, [fightred] INTEGER, [winnerteam] INTEGER, [scoreblue] INTEGER, [scorered] INTEGER, [absenceblue] INTEGER, [absencered] INTEGER, [winreason] TEXT, [winreason_id] INTEGER, [day] INTEGER, [court] INTEGER, [round] INTEGER, [rounds] INTEGER, [denominator] INTEGER, [numround] INTEGER, [num] TEXT, [internalnum] INTEGER, [thirdplace] INTEGER, [is_done] INTEGER, [is_active] INTEGER, [tour] TEXT, [tag] TEXT);
CREATE TABLE [Attempt] ([id] INTEGER PRIMARY KEY, [extid] TEXT, [activity_id] INTEGER, [sport_discipline_id] INTEGER, [attempt_id] INTEGER, [team_id] INTEGER, [num] INTEGER, [points] REAL, [is_done] INTEGER);
CREATE TABLE [TeamDiscipline] ([id] INTEGER PRIMARY KEY, [team_id] INTEGER, [discipline_id] INTEGER, [lot] INTEGER, [place_from] INTEGER, [place_to] INTEGER, [points] REAL);

-- what the athlete import writes beside them
CREATE TABLE [sportsman_team] ([sportsman_team_id] INTEGER PRIMARY KEY, [ext_id] TEXT, [team_id] INTEGER, [sportsman_id] INTEGER, [team_status] TEXT);
CREATE TABLE [team_activity] ([id] INTEGER PRIMARY KEY, [ext_id] TEXT, [activity_id] INTEGER, [team_id] INTEGER, [shortName] TEXT, [name] TEXT, [information] TEXT, [file_path] TEXT, [request_id] TEXT, [discipline_id] INTEGER, [age_group_id] INTEGER, [sport_grade_id] INTEGER);
CREATE TABLE [sportsman_request] ([id] INTEGER PRIMARY KEY, [ext_id] TEXT, [activity_id] INTEGER, [request_id] TEXT, [sportsman_id] INTEGER, [file_path] TEXT);
CREATE TABLE [agecat] ([agecat_id] INTEGER PRIMARY KEY, [code] TEXT, [caption] TEXT, [agefrom] INTEGER, [ageto] INTEGER, [is_date_related] INTEGER);
CREATE TABLE [weight_cat] ([weightcat_id] TEXT PRIMARY KEY, [code] TEXT, [caption] TEXT, [year_desc] TEXT, [min_weight] INTEGER, [max_weight] INTEGER, [sex_id] TEXT, [comment] TEXT, [agecat_id] INTEGER, [status] TEXT, [is_changeable] TEXT);
CREATE TABLE [sport_discipline] ([sport_discipline_id] INTEGER PRIMARY KEY, [code] TEXT, [description] TEXT, [min_range] TEXT, [max_range] TEXT, [min_weight] INTEGER, [max_weight] INTEGER, [sex_id] TEXT, [comment] TEXT, [status] TEXT, [is_changeable] TEXT, [agecat_id] INTEGER, [weightcat_id] TEXT);
CREATE TABLE [win_reason] ([win_reason_id] INTEGER PRIMARY KEY, [code] TEXT, [description] TEXT);
CREATE TABLE [country] ([country_id] TEXT PRIMARY KEY, [caption] TEXT COLLATE UTF8CI, [code] TEXT);
-- what the matsogi import writes beside them: a request's competition, the participants of an
-- activity's competition and their sides (oppositions) in the fights, and the items already exported
CREATE TABLE [competition_link] ([id] INTEGER PRIMARY KEY, [competition_id] INTEGER, [competition_ext_url] TEXT, [competition_ext_tags] TEXT);
CREATE TABLE [participant] ([id] INTEGER PRIMARY KEY, [activity_id] INTEGER, [competition_id] INTEGER, [sportsman_discipline_id] INTEGER);
CREATE TABLE [opposition] ([id] INTEGER PRIMARY KEY, [fight_id] INTEGER, [participant_id] INTEGER, [category_ext_id] TEXT, [color] TEXT, [points] REAL, [tag] TEXT);
CREATE TABLE [exported_item] ([id] INTEGER PRIMARY KEY, [activity_id] INTEGER, [item_id] INTEGER);
CREATE TABLE [ImportHistory] ([id] INTEGER PRIMARY KEY, [file] TEXT, [activity_unid] TEXT);

-- per-activity views read by SQLiteDBExtensions
-- an activity's sportsmen: those of its teams, and those the web service's import writes with the activity;
-- its [activity_id] comes first, so it is the one read by that name (the sportsman's own follows as [activity_id:1])
CREATE VIEW [v_sportsman_by_activity] AS SELECT a.[activity_id], s.*, s.[trainer1] || COALESCE(' ' || s.[trainer2], '') || COALESCE(' ' || s.[trainer3], '') AS [trainer] FROM [Sportsman] s
    INNER JOIN (SELECT st.[sportsman_id], ta.[activity_id] FROM [sportsman_team] st INNER JOIN [team_activity] ta ON ta.[team_id] = st.[team_id] UNION SELECT [id], [activity_id] FROM [Sportsman]) a ON a.[sportsman_id] = s.[id];
CREATE VIEW [v_team_by_activity] AS SELECT t.[id], t.[extid], t.[num] AS [number], t.[name], t.[is_team], t.[is_active], ta.[activity_id] FROM [Team] t INNER JOIN [team_activity] ta ON ta.[team_id] = t.[id];
CREATE VIEW [v_team_discipline_by_activity] AS SELECT td.*, d.[activity_id] FROM [TeamDiscipline] td INNER JOIN [Discipline] d ON d.[id] = td.[discipline_id];
CREATE VIEW [v_fight_by_activity] AS SELECT f.* FROM [Fight] f;
CREATE VIEW [v_attempt_by_activity] AS SELECT a.* FROM [Attempt] a;

-- every column of the tables above described in _INFO_ATTRIBUTE, each table its own owner
INSERT INTO [_INFO_ATTRIBUTE] ([attr_table], [attr_name], [attr_type], [attr_desc], [attr_flags], [attr_owner])
    SELECT m.[name], p.[name], p.[type], p.[name], 0, m.[name] FROM [sqlite_master] m, pragma_table_info(m.[name]) p
    WHERE m.[type] = 'table' AND m.[name] NOT LIKE '\_%' ESCAPE '\' AND m.[name] NOT LIKE 'sqlite%';

-- the activities' competition attributes (CompetitionAttributeModel [DataField]), each activity
-- their owner; DBAttribute makes their value table and names them in _ATTRIBUTE_NAME
INSERT INTO [_INFO_ATTRIBUTE] ([attr_table], [attr_name], [attr_type], [attr_desc], [attr_flags], [attr_owner])
    SELECT 'CompetitionAttribute', [column1], 'INTEGER', [column1], 0, 'CompetitionAttribute' FROM (VALUES ('courts'), ('days'), ('fight_break'), ('invert_colors'), ('numbering_type'),
    ('round_break'), ('rounds'), ('round_duration'), ('show_tech_qualif'), ('thirdplace'), ('attempt_count'));
-- the title of the activity's discipline header (ActivityViewModel.SportDisciplineTitle)
INSERT INTO [_INFO_ATTRIBUTE] ([attr_table], [attr_name], [attr_type], [attr_desc], [attr_flags], [attr_owner])
    VALUES ('CompetitionAttribute', 'discipline_title', 'TEXT', 'discipline_title', 0, 'CompetitionAttribute');
