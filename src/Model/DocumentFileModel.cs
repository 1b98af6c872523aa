/*
 * Keeps one document as a zip archive holding a SQLite database, worked on as loose files in a
 * temp folder. The parameterless constructor sets up a new document in a shared temp folder, while
 * the path constructor reads an existing archive's database name, folder name and file name,
 * extracting briefly and then cleaning up. Initialize then moves the document into its own
 * GUID-named temp folder, takes a lock file there and, for an opened document, extracts the
 * database into it. Save and SaveAs rebuild the archive from that folder and record the paths in
 * the database's Info table; Release drops the lock and clears the folder's files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using System.Text;
using Ionic.Zip;
using GaldeDex;
using DevExpress.Mvvm;
using GaldeDex.Data;

namespace GaldeDex.Model
{
	internal sealed class DocumentFileModel : BindableBase, IDocumentFileModel
	{
		/// <summary>
		/// Names of FileName, FilePath and IsNew, taken once from property expressions and handed
		/// out by the matching PropertyName properties.
		/// </summary>
		private static readonly String FileNamePropertyNameInternal;
		private static readonly String FilePathPropertyNameInternal;
		private static readonly String IsNewPropertyNameInternal;

		/// <summary>
		/// Format version written into Info's Version column on every save.
		/// </summary>
		private const String currentVersion = "1.0";
		// default values
		private const String defaultDataBaseName = "GaldeDex.db";
		/// <summary>
		/// Name of the lock file kept open in the working folder; SaveProject leaves it out of the
		/// archive.
		/// </summary>
		private const String defaultLockFileName = "GaldeDex.lock";

		internal static readonly List<Version> SupportedVersions;
		/// <summary>
		/// Maps a format version to its Info field names; Version compares by value, so one parsed
		/// from "1.0" finds this key, but one from "1.0.0" does not, since its Build part differs.
		/// </summary>
		private static readonly Dictionary<Version, List<String>> _supportedFields;

		// member variables
		private EventHandler _saved;
		/// <summary>
		/// Written to Info as 32 hex digits with no hyphens; it picks the Info row that
		/// SaveProject's second update targets.
		/// </summary>
		private Guid _id;
		private Boolean _isInitialized;
		/// <summary>
		/// Working folder whose loose files are zipped on save: the shared GaldeDex temp folder
		/// until Initialize, then a GUID-named one.
		/// </summary>
		private String _internalDir;
		/// <summary>
		/// Folder name the archive stores its files under; derived from InternalDir for new
		/// documents, read from the database entry's path for opened ones.
		/// </summary>
		private String _internalName;
		private FileStream _lockFile;
		private String _filePath;
		private DateTime _originalDate;
		private String _originalInternalName;
		private String _originalName;
		private Version _version;

		static DocumentFileModel()
		{
			FileNamePropertyNameInternal = ExpressionUtils.GetPropertyName<DocumentFileModel>(prm => prm.FileName);
			FilePathPropertyNameInternal = ExpressionUtils.GetPropertyName<DocumentFileModel>(prm => prm.FilePath);
			IsNewPropertyNameInternal = ExpressionUtils.GetPropertyName<DocumentFileModel>(prm => prm.IsNew);

			SupportedVersions = new List<Version>() { new Version( "1.0" ) };
			_supportedFields = 
				new Dictionary<Version, List<String>>() 
					{ 
						{ new Version("1.0"), 
							new List<String>() 
								{ 
									"Id", 
									"DataBaseName", 
									"FilePath", 
									"FileName", 
									"InternalDir", 
									"InternalName", 
									"OriginalDate", 
									"OriginalInternalName",
									"OriginalName"
								} 
						} 
					};
		}
		internal DocumentFileModel()
		{
			Init();
		}
		internal DocumentFileModel(String filePath)
		{
			Init(filePath);
		}

		#region Events

		public event EventHandler Saved { add { _saved += (value); } remove { _saved -= (value); } }

		#endregion

		#region Initializations

		/// <summary>
		/// Sets up an unsaved document; InternalName swaps separators for underscores, e.g.
		/// C:\Temp\GaldeDex becomes C:_Temp_GaldeDex.
		/// </summary>
		private void Init()
		{
			_version = new Version(currentVersion);
			foreach (var v in SupportedVersions)
			{
				if (!( v.MinorRevision > _version.MinorRevision ) ) continue;
				_version = v;
			}

			Id = Guid.NewGuid();
			InternalDir = Path.Combine(Path.GetTempPath(), "GaldeDex");
			InternalName = InternalDir.Replace(Path.DirectorySeparatorChar, '_');
			OriginalDate = DateTime.Now;
			OriginalInternalName = String.Empty;
			OriginalName = "Document1";
			DataBaseName = defaultDataBaseName;
			FileName = OriginalName;
			FilePath = OriginalName;
			// Opens the lock file in the shared temp folder, which is made if it does not exist yet;
			// every new document holds it until it gets its own folder, so it is shared.
			Directory.CreateDirectory(InternalDir);
			// OpenOrCreate with FileShare.ReadWrite lets a second new document open the same file
			// while the first still holds it.
			LockFile = new FileStream(Path.Combine(InternalDir, defaultLockFileName), FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
			OriginalAppVersion = String.Empty;
			IsInitialized = false;
			IsNew = true;
		}
		/// <summary>
		/// Reads an existing archive without taking a lock; a null or empty path returns at once,
		/// leaving the names unset, IsNew false and Id empty.
		/// </summary>
		private void Init(String filePath)
		{
			try
			{
				if (String.IsNullOrEmpty(filePath)) return;

				String internalDir = Path.Combine(Path.GetTempPath(), "GaldeDex");
				// The cast makes version_id compare as a number, so a row with 10 beats one with 9
				// even when stored as text; the newest row's version is read.
				const String sql1 = "select version from Meta where version_id = ( select max( cast( version_id as INTEGER ) ) from Meta )";
				using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				using (ZipFile zip = ZipFile.Read(fs))
				{
					// Single throws unless exactly one entry name contains ".db"; the entry path
					// gives both the database file name and its folder, e.g. abc/doc.db gives
					// doc.db and abc.
					String dataBaseName = zip.EntryFileNames.Single(file => file.Contains(".db"));
					DataBaseName = Path.GetFileName(dataBaseName);
					InternalName = Path.GetDirectoryName(dataBaseName);
					// The entry must resolve inside the temp folder before it is extracted there;
					// otherwise InvalidFileFormatException is thrown.
					if (!IsInsideFolder(internalDir, dataBaseName)) ThrowInvalidFormatException();
					// Extraction keeps the entry's folder, so the database is then opened by that
					// same relative path under internalDir.
					zip[dataBaseName].Extract(internalDir, ExtractExistingFileAction.OverwriteSilently);

					String sql2 = @"select FileName, FilePath from Info";
					using (SQLiteDB da = OpenDataBase(dataBaseName, internalDir))
					{
						String version = Convert.ToString(da.ExecuteScalar(sql1));
						// Version.Parse throws on a malformed value, rejecting the file before any
						// field is read.
						Version v = Version.Parse(version);

						// Only format 1.0 is read; any other version leaves FileName and FilePath
						// unset.
						switch (version)
						{
							case "1.0":
								da.ExecuteReader(sql2, reader =>
								{
									FileName = reader.GetString(0);
									// The file opened is the one read, wherever it was saved before.
									FilePath = filePath;
								});
								break;
							default:
								break;
						}
					}
					// Runs only when every step above succeeded; an exception leaves the extracted
					// files in place.
					Cleanup(internalDir);
				}
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// Deletes each top-level file in internalDir whose name lacks ".lock", so held lock files
		/// survive; files in subfolders are not touched. Returns true whenever it finishes, and
		/// failures surface as exceptions.
		/// </summary>
		private Boolean Cleanup(String internalDir)
		{
			try
			{
				DirectoryInfo di = new DirectoryInfo( internalDir );
				FileInfo[] fs = di.GetFiles( );
				for( int _i = 0; _i < fs.Length; _i++ )
				{
					FileInfo fi = fs[ _i ];
					if( !fi.Name.Contains( ".lock" ) )
						fi.Delete( );
				}
				String txtPath = Path.Combine( internalDir, "Attachments.txt" );
				if( File.Exists( txtPath ) )
				{
					using( StreamReader txt = new StreamReader( txtPath, System.Text.Encoding.UTF8 ) )
					{
						while( !txt.EndOfStream )
						{
							String s = txt.ReadLine( );
							if( File.Exists( Path.Combine( internalDir, s ) ) == true ) continue;
							txt.ReadToEnd( );
							txt.Close( );
							File.Delete( txtPath );
							Directory.Delete( Path.Combine( internalDir ), true );
							break;
						}
					}
				}
			}
			catch
			{
				throw;
			}
			
			return true;
		}

		#endregion

		#region Properties

		private Guid Id { get { return _id; } set { _id = value; } }
		public Boolean IsInitialized { get { return _isInitialized; } set { _isInitialized = value; } }
		public String InternalDir { get { return _internalDir; } set { _internalDir = value; } }
		public String InternalName { get { return _internalName; } set { _internalName = value; } }
		/// <summary>
		/// DataBaseName, FileName, IsNew and OriginalAppVersion store through BindableBase and
		/// raise change notifications; the other properties use plain fields and raise none.
		/// </summary>
		public String DataBaseName { get { return GetProperty<String>( ( ) => DataBaseName ); } set { SetProperty<String>( ( ) => DataBaseName, value ); } }
		public String FileName { get { return GetProperty<String>( ( ) => FileName ); } set { SetProperty<String>( ( ) => FileName, value ); } }
		/// <summary>
		/// Setting FilePath always rederives FileName, so a FileName assigned before it is
		/// overwritten.
		/// </summary>
		public String FilePath { get { return _filePath; } set { _filePath = value; FilePathChanged( ); } }
		public Boolean IsNew { get { return GetProperty<Boolean>( ( ) => IsNew ); } set { SetProperty<Boolean>( ( ) => IsNew, value ); } }
		private FileStream LockFile { get { return _lockFile; } set { _lockFile = value; } }
		private String OriginalAppVersion { get { return GetProperty<String>( ( ) => OriginalAppVersion ); } set { SetProperty<String>( ( ) => OriginalAppVersion, value ); } }
		private DateTime OriginalDate { get { return _originalDate; } set { _originalDate = value; } }
		private String OriginalInternalName { get { return _originalInternalName; } set { _originalInternalName = value; } }
		private String OriginalName { get { return _originalName; } set { _originalName = value; } }
		public Version Version { get { return _version; } set { _version = value; } }

		#region Readonly Properties

		public String FileNamePropertyName { get { return FileNamePropertyNameInternal; } }
		public String FilePathPropertyName { get { return FilePathPropertyNameInternal; } }
		public String IsNewPropertyName { get { return IsNewPropertyNameInternal; } }

		#endregion

		#endregion

		#region Public methods

		/// <summary>
		/// Moves the document into its own folder under the temp path, named by 32 hex digits; a
		/// document from the path constructor needs this before Save or Release, as only here does
		/// it get a lock file and its extracted database.
		/// </summary>
		public void Initialize()
		{
			InternalDir = Path.Combine( Path.GetTempPath( ), Guid.NewGuid( ).ToString( "N" ) );
			Directory.CreateDirectory( InternalDir );
			// A document read from its file keeps the folder its zip holds the database in.
			if( IsNew == true )
				InternalName = InternalDir.Replace( Path.DirectorySeparatorChar, '_' );
			// The lock in the shared temp folder is given up for the one in the own folder.
			LockFile?.Dispose( );
			// File.OpenWrite opens the lock without sharing, so only this document holds the
			// folder's lock.
			LockFile = File.OpenWrite( Path.Combine( InternalDir, defaultLockFileName ) );
			// A document read from its file gets its database extracted into its own folder.
			if( IsNew == false && File.Exists( FilePath ) )
				using( ZipFile zip = ZipFile.Read( FilePath ) )
				using( FileStream db = File.Create( Path.Combine( InternalDir, DataBaseName ) ) )
					zip.Entries.Single( e => e.FileName.Contains( ".db" ) ).Extract( db );
			// Runs once per object: OriginalName loses its extension only on the first call.
			if( IsInitialized == false )
			{
				OriginalName = Path.GetFileNameWithoutExtension( OriginalName );
				IsInitialized = true;
			}
		}
		/// <summary>
		/// Needs a held lock file, as LockFile is disposed with no null check; the working folder's
		/// non-lock files are then deleted.
		/// </summary>
		public void Release( )
		{
			try
			{
				LockFile.Dispose( );
				if( !Cleanup( InternalDir ) ) Directory.Delete( InternalDir, true );
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// A new document goes through SaveAs with its current FilePath, Document1 by default,
		/// which resolves against the current directory; SaveAs raises Saved itself, so only the
		/// other branch raises it here.
		/// </summary>
		public void Save( )
		{
			if( IsNew == true )
				SaveAs( FilePath );
			else
			{
				SaveProject( );
				if( _saved != null )
				{
					EventArgs e = new EventArgs( );
					_saved( this, e );
				}
			}
		}
		public void SaveAs( String filePath )
		{
			String previous = null;
			try
			{
				// Setting FilePath first also resets FileName to match the target.
				FilePath = filePath;
				// The old archive is moved aside so the zip is rebuilt only from the temp folder's
				// files; it is put back when the save fails.
				if( File.Exists( FilePath ) == true ) File.Move( FilePath, previous = FilePath + ".old", true );
				SaveProject( );
				if( previous != null ) File.Delete( previous );
				// Cleared once the save has landed, so an exception from a Saved handler does not
				// move the old archive back over the new one.
				previous = null;
				this.IsNew = false;
				if( _saved != null )
				{
					EventArgs e = new EventArgs( );
					_saved( this, e );
				}
			}
			catch
			{
				// Moved back with overwrite, replacing any partial archive the failed save left.
				if( previous != null ) File.Move( previous, FilePath, true );
				throw;
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Forces the document extension and strips it to get FileName, e.g. C:\Docs\report.zip
		/// gives report; a bare Document1 stays Document1.
		/// </summary>
		private void FilePathChanged( )
		{
			String _path = Path.ChangeExtension( this.FilePath, ModelResources.responsibilityFileExtensionName );
			FileInfo fi = new FileInfo( _path );
			FileName = fi.Name.Replace( fi.Extension, "" );
		}
		/// <summary>
		/// Throws InvalidFileFormatException wrapping an inner one of the same type; the catch
		/// passes it on unchanged.
		/// </summary>
		private void ThrowInvalidFormatException( )
		{
			try
			{
				const String innertext1 = "Brak wymaganych parametrów";
				InvalidFileFormatException exInner = new InvalidFileFormatException( innertext1 );
				const String innertext2 = "Jeden z plików nie istnieje lub jest uszkodzony";
				InvalidFileFormatException ex = new InvalidFileFormatException( innertext2, exInner );
				throw ex;
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// Resolves relativePath against baseDir and checks, ignoring case, that the result lies
		/// below it; e.g. ..\x.db resolves to a sibling of baseDir and gives false.
		/// </summary>
		private static Boolean IsInsideFolder( String baseDir, String relativePath )
		{
			// The trailing separator stops "C:\Temp\GaldeDex2" from matching a root of
			// "C:\Temp\GaldeDex".
			String root = Path.GetFullPath( baseDir ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
			String full = Path.GetFullPath( Path.Combine( baseDir, relativePath ) );
			return full.StartsWith( root, StringComparison.OrdinalIgnoreCase );
		}
		/// <summary>
		/// Opens the document's database in the given folder.
		/// </summary>
		private static SQLiteDB OpenDataBase( String dataBaseName, String dir )
		{
			// The connection string holds the full file path; the caller owns and disposes the
			// returned object.
			SQLiteDB db = new SQLiteDB( "Data Source=" + Path.Combine( dir, dataBaseName ) );
			db.QuietOpen( out _ );
			return db;
		}
		/// <summary>
		/// Doubles single quotes so values can sit inside quoted SQL literals, e.g. it's becomes
		/// it''s; null stays null, which String.Format writes as empty.
		/// </summary>
		private static String EscapeSql( String value )
		{
			return value == null ? null : value.Replace( "'", "''" );
		}
		/// <summary>
		/// Rebuilds the archive from the working folder; the database's newest Meta version must be
		/// a key in _supportedFields, or the lookup throws KeyNotFoundException.
		/// </summary>
		private void SaveProject( )
		{
			try
			{
				FileInfo ResultFile = new FileInfo( FilePath );
				// Normal attributes clear read-only so the existing archive can be written over.
				if( ResultFile.Exists == true ) ResultFile.Attributes = FileAttributes.Normal;
		
				Version version;
				using (SQLiteDB da = OpenDataBase(DataBaseName, InternalDir))
				{
					version = Version.Parse(Convert.ToString(da.ExecuteScalar("select version from Meta where version_id = ( select max( cast( version_id as INTEGER ) ) from Meta )")));
				}
				List<String> fields = _supportedFields[version];

				using( ZipFile zip = new ZipFile( ResultFile.FullName, Encoding.UTF8 ) )
				{
					IEnumerable<string> internalFiles = Directory.EnumerateFiles(InternalDir);
					foreach( String f in internalFiles )
					{
						FileInfo fi = new FileInfo( f );
						// The lock and the default-named database are skipped; each other file
						// goes in under the InternalName folder, and the database is added again
						// below, which replaces a same-named entry.
						if( fi.Name == defaultLockFileName || fi.Name.ToLower( ) == "GaldeDex.db".ToLower( ) ) continue;

						zip.UpdateFile( fi.FullName, InternalName );
					}
					
					String shortFileName = Path.GetFileName( FilePath );
					String shortName = Path.GetFileName( InternalName );
					// Info gets the full path, the bare file name and only the last segment of
					// InternalName.
					String sql1 = String.Format( "update Info set FilePath = '{0}', FileName = '{1}', InternalName = '{2}'", EscapeSql( FilePath ), EscapeSql( shortFileName ), EscapeSql( shortName ) );
					using( SQLiteDB db = OpenDataBase( DataBaseName, InternalDir ) )
					{
						// A new database has no Info row yet: this document's row is made first.
						db.ExecuteNonQuery( "insert into Info ( Id ) select @id where not exists ( select 1 from Info ); " + sql1, new System.Data.SQLite.SQLiteParameter( "@id", Id.ToString( "N" ) ) );
					}
					String dataBaseName = Path.Combine( InternalDir, DataBaseName );
					// Added after the Info update, so the archived copy holds the new paths.
					zip.UpdateFile( dataBaseName, InternalName );
					zip.Save( );
				}
				// Version and the Original values go into the working database after the archive
				// is saved, and only into the row whose Id matches this document; OriginalDate
				// uses the sortable s format.
				String sql2 = String.Format( @"
            update 
                Info 
            set 
                Version = '{0}', 
                OriginalAppVersion = '{1}', 
                OriginalDate = '{2}', 
                OriginalName = '{3}',
                OriginalInternalName = '{4}' 
            where 
                Id = '{5}'",
                currentVersion,
                EscapeSql( OriginalAppVersion ),
                OriginalDate.ToString( "s" ),
                EscapeSql( OriginalName ),
                EscapeSql( OriginalInternalName ), Id.ToString( "N" ) );
				using( SQLiteDB db = OpenDataBase( DataBaseName, InternalDir ) )
				{
					db.ExecuteNonQuery( sql2 );
				}
			}
			catch
			{
				throw;
			}
		}

		#endregion
	}
}
