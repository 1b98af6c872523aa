/*
 * Contract for a competition document's file. It holds file and database names, paths and a
 * Version, and has a lifecycle of Initialize, Save or SaveAs, and Release. It raises Saved and
 * reports changes to FileName, FilePath and IsNew.
 */
using System;
using System.ComponentModel;

namespace GaldeDex.Model
{
    public interface IDocumentFileModel : INotifyPropertyChanged
    {
        #region Properties

        bool IsInitialized { get; }
        bool IsNew { get; }
        string DataBaseName { get; }
        string FileName { get; }
        string FilePath { get; }
        string InternalDir { get; }
        /// <summary>
        /// InternalName is the only settable member; every other property is read-only to callers.
        /// </summary>
        string InternalName { get; set; }
        Version Version { get; }

        #endregion

        #region Property names

        string FileNamePropertyName { get; }
        string FilePathPropertyName { get; }
        string IsNewPropertyName { get; }

        #endregion

        #region Events

        event EventHandler Saved;

        #endregion

        void Initialize();
        void Release();
        void Save();
        void SaveAs(string filePath);
    }
}
