/*
 * Holds three model types. SessionModel exposes session values that live in the static
 * SessionCache; it reads and writes slot 0 of SessionCache.Data and raises change notifications
 * for Data, IsExpiredOrEmpty, Expires and User after each set or Clear. Its ISession getters look
 * up a section and name and fall back to the caller's default. Opened file paths are kept in
 * Settings.Default.OpenedFiles, most recent last. NotifyModifiedModel keeps a modified flag and a
 * Modified event, forwards modifications from assigned child models, and copies [DataMember]
 * properties by reflection. MenuItemModel is a bindable menu entry whose values are stored by
 * DevExpress BindableBase.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.Serialization;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using GaldeDex.MVVM;
using GaldeDex.Properties;

namespace GaldeDex.Model
{
    /// <summary>
    /// Session model
    /// </summary>
    internal sealed class SessionModel : BindableBase, ISession
    {
        /// <summary>
        /// The names are resolved from lambdas once, when the type loads, so OnDataChanged raises
        /// plain strings that still match if a property is renamed.
        /// </summary>
        static readonly string DataPropertyNameInternal = ExpressionUtils.GetPropertyName<SessionModel>(x => x.Data);
        static readonly string ExpiresPropertyNameInternal = ExpressionUtils.GetPropertyName<SessionModel>(x => x.Expires);
        static readonly string IsExpiredOrEmptyPropertyNameInternal = ExpressionUtils.GetPropertyName<SessionModel>(x => x.IsExpiredOrEmpty);
        static readonly string UserPropertyNameInternal = ExpressionUtils.GetPropertyName<SessionModel>(x => x.User);

        internal SessionModel()
        {
            // SessionCache is reached through static members, so its state is shared, and
            // constructing any SessionModel clears what an earlier instance stored.
            Init();
        }

        void Init()
        {
            SessionCache.Clear();
        }

        /// <summary>
        /// JSON として保存するデータ項目
        /// </summary>
        public object Data
        {
            // The model holds no copy of its own; Data always reads and writes slot 0 of
            // SessionCache.Data.
            get { return SessionCache.Data[0]; }
            set
            {
                var oldData = SessionCache.Data[0];
                SessionCache.Data[0] = value;
                // The setter does not compare old and new values, so all four notifications are
                // raised even when the same value is assigned again.
                this.OnDataChanged(oldData);
            }
        }

        /// <summary>
        /// セッションの有効期限
        /// </summary>
        public string Expires { get { return SessionCache.Expires; } }

        /// <summary>セッションが期限切れまたは空かどうか</summary>
        public bool IsExpiredOrEmpty { get { return SessionCache.IsExpiredOrEmpty; } }

        /// <summary>
        /// ユーザー
        /// </summary>
        public string User { get { return SessionCache.User; } }

        public string UserID { get { return SessionCache.UserID; } }

        /// <summary>
        /// UserName returns SessionCache.User, the same value as User, not UserID.
        /// </summary>
        public string UserName { get { return SessionCache.User; } }

        /// <summary>
        /// Gives callers the cached name "Data" to compare against PropertyChanged event arguments.
        /// </summary>
        public string DataPropertyName
        {
            get
            {
                return DataPropertyNameInternal;
            }
        }

        /// <summary>
        /// Data, Expires, IsExpiredOrEmpty and User are announced here, so bindings to them are
        /// refreshed by a set or a Clear.
        /// </summary>
        void OnDataChanged(object oldData)
        {
            RaisePropertyChanged(DataPropertyNameInternal);
            RaisePropertyChanged(IsExpiredOrEmptyPropertyNameInternal);
            RaisePropertyChanged(ExpiresPropertyNameInternal);
            RaisePropertyChanged(UserPropertyNameInternal);
        }

        public void Clear()
        {
            // Data is read before the cache is cleared, so the value captured is the one that was
            // in place before Clear.
            var oldData = Data;
            SessionCache.Clear();
            OnDataChanged(oldData);
        }

        bool ISession.GetBoolean(string section, string name, bool defaultValue)
        {
            // A null result from the lookup falls back to defaultValue, so false or 0 stored in
            // the cache is still returned as is.
            var val = SessionCache.GetValue<bool?>(section, name);
            return val ?? defaultValue;
        }

        int ISession.GetInt32(string section, string name, int defaultValue)
        {
            var val = SessionCache.GetValue<int?>(section, name);
            return val ?? defaultValue;
        }

        string ISession.GetString(string section, string name, string defaultValue)
        {
            return SessionCache.GetValue(section, name) ?? defaultValue;
        }

        string[] ISession.GetStringArray(string section, string name, string[] defaultValue)
        {
            string val = SessionCache.GetValue(section, name);
            // The stored value is split on ';' with empty entries kept, so "a;;b" gives three
            // elements and an empty string gives one empty element rather than defaultValue.
            return val != null ? val.Split(new char[] { ';' }) : defaultValue;
        }

        /// <summary>
        /// The opened files are kept in the user settings, so they outlive the session.
        /// </summary>
        public void AddOpenedCompetitionFilePath(string filePath)
        {
            // Removing the path before adding it moves an existing entry to the end without
            // duplicating it, e.g. [A, B] plus A becomes [B, A].
            var files = Settings.Default.OpenedFiles ?? new StringCollection();
            files.Remove(filePath);
            files.Add(filePath);
            // The collection is assigned back so that a newly created one is stored, and Save
            // writes the settings out at once.
            Settings.Default.OpenedFiles = files;
            Settings.Default.Save();
        }

        public void RemoveOpenedCompetitionFilePath(string filePath)
        {
            // When no collection exists yet, nothing is removed, but the settings are still saved.
            Settings.Default.OpenedFiles?.Remove(filePath);
            Settings.Default.Save();
        }

        public string GetOpenedCompetitionFilePath()
        {
            var files = Settings.Default.OpenedFiles;
            // The last entry is the path added most recently; an empty or missing list gives null.
            return files == null || files.Count == 0 ? null : files[files.Count - 1];
        }
    }

    /// <summary>修正が可能なモデルの基本クラス</summary>
    public abstract class NotifyModifiedModel : BindableBase, INotifyModified
    {
        /// <summary>
        /// Backing delegate for the Modified event; the add and remove accessors combine and remove
        /// handlers on it.
        /// </summary>
        private EventHandler modified;
        private bool isModified;
        private bool supressModified;
        private bool isInitialized;

        /// <summary>修正された</summary>
        public event EventHandler Modified
        {
            add
            {
                this.modified = (EventHandler)Delegate.Combine(this.modified, value);
            }
            remove
            {
                this.modified = (EventHandler)Delegate.Remove(this.modified, value);
            }
        }

        /// <summary>初期化された</summary>
        public bool IsInitialized
        {
            get
            {
                return this.isInitialized;
            }
            private set
            {
                // The setter raises IsInitialized only on a real change; IsModified and
                // SupressModified follow the same rule.
                if (this.isInitialized != value)
                {
                    this.isInitialized = value;
                    this.RaisePropertyChanged(() => IsInitialized);
                }
            }
        }

        /// <summary>修正された</summary>
        public bool IsModified
        {
            get
            {
                return this.isModified;
            }
            protected set
            {
                if (this.isModified != value)
                {
                    this.isModified = value;
                    this.RaisePropertyChanged(() => IsModified);
                }
            }
        }

        /// <summary>修正イベントを送信しない</summary>
        public bool SupressModified
        {
            get
            {
                return this.supressModified;
            }
            set
            {
                if (this.supressModified != value)
                {
                    this.supressModified = value;
                    this.RaisePropertyChanged(() => SupressModified);
                }
            }
        }

        /// <summary>初期化する</summary>
        public void Initialize()
        {
            // IsInitialized is set only after InternalInitialize returns, so an exception leaves
            // the flag false and a later call runs it again. Value changes made inside
            // InternalInitialize are not counted as modifications by RaisePropertyChanged<T>.
            if (this.IsInitialized)
                return;

            this.InternalInitialize();
            this.IsInitialized = true;
        }

        /// <summary>データが修正された</summary>
        protected void OnModified()
        {
            // The flag is set even while SupressModified is true; suppression silences only the
            // Modified event.
            if (!IsModified)
                IsModified = true;

            if (!SupressModified && this.modified != null)
                this.RaiseModified();
        }

        /// <summary>データが修正された</summary>
        private void RaiseModified()
        {
            if (this.modified != null)
                this.modified(this, System.EventArgs.Empty);
        }

        /// <summary>修正をリセットする</summary>
        public void ResetModified()
        {
            // Clears the flag without raising Modified, so handlers learn of the reset only
            // through the IsModified property change.
            if (IsModified)
                IsModified = false;
        }

        /// <summary>データが修正された (変更されたプロパティ名は記録しない)</summary>
        protected void OnModified(string propertyName)
        {
            OnModified();
        }

        /// <summary>修正フラグを設定する (Modified イベントは送信しない)</summary>
        protected void SetModified(bool value)
        {
            // Unlike OnModified, this changes the flag alone and never raises the Modified event.
            IsModified = value;
        }

        /// <summary>修正フラグを立てる</summary>
        protected void SetIsModified()
        {
            SetModified(true);
        }

        /// <summary>プロパティの変更を通知する</summary>
        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// プロパティの変更を通知し、値が変わった場合は修正とする。初期化前と切り離し後の変更は修正に数えない。
        /// </summary>
        protected void RaisePropertyChanged<T>(string propertyName, T oldValue, T newValue)
        {
            RaisePropertyChanged(propertyName);
            // The notification always goes out, but the model counts as modified only once
            // initialized, when the values differ by object.Equals, and when it is not a detached
            // IDetachable. For example, 3 to 3 only notifies, while 3 to 4 after Initialize also
            // calls OnModified. A model that does not implement IDetachable counts as attached.
            if (IsInitialized && !Equals(oldValue, newValue) && !((this as IDetachable)?.IsDetached ?? false))
                OnModified();
        }

        #region Assigned models

        /// <summary>
        /// Models whose Modified event this model listens to; a model appears at most once.
        /// </summary>
        private readonly List<object> assignedModels = new List<object>();

        /// <summary>関連付けたモデルの修正をこのモデルの修正として受け取る</summary>
        protected void NotifyAssignedModelAddEvents<T>(T model) where T : class
        {
            // Null and already assigned models are ignored, so a handler is never subscribed twice
            // to the same model.
            if (model == null || assignedModels.Contains(model))
                return;
            assignedModels.Add(model);
            if (model is INotifyModified notify)
                notify.Modified += AssignedModel_Modified;
        }

        /// <summary>関連付けを解除したモデルのイベントを外す</summary>
        protected void NotifyAssignedModelClearEvents<T>(T model) where T : class
        {
            // Remove returns false for a model that was never assigned, so only subscribed
            // handlers are taken off.
            if (model == null || !assignedModels.Remove(model))
                return;
            if (model is INotifyModified notify)
                notify.Modified -= AssignedModel_Modified;
        }

        /// <summary>このモデルか関連付けたモデルのプロパティが変わった (解除済みのモデルからの通知は無視する)</summary>
        protected void NotifyAssignedModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Intended as a PropertyChanged handler; senders that are neither this model nor still
            // assigned leave the flag untouched.
            if (sender == this || assignedModels.Contains(sender))
                OnModified();
        }

        /// <summary>関連付けが変わった</summary>
        protected void NotifyAssignedModelModified()
        {
            OnModified();
        }

        /// <summary>
        /// A child's Modified becomes this model's OnModified, so a change bubbles up through a
        /// chain of assigned models unless a level suppresses the event.
        /// </summary>
        private void AssignedModel_Modified(object sender, EventArgs e)
        {
            OnModified();
        }

        #endregion

        #region Attach / Detach

        /// <summary>プロパティの変更を追跡している</summary>
        public bool IsAttached { get; protected set; }

        protected bool IsInitSuccess { get; set; }

        protected bool IsInitComplete { get; set; }

        /// <summary>プロパティの変更の追跡を始める</summary>
        protected void InitPropertyEventHandler()
        {
            // Only the IsAttached flag is set here; no handlers are attached.
            IsAttached = true;
        }

        /// <summary>切り離しの前に追跡と関連付けたモデルのイベントを外す</summary>
        protected void beforeDetach()
        {
            IsAttached = false;
            // The loop walks a copy because NotifyAssignedModelClearEvents removes from
            // assignedModels; enumerating the list itself while removing would throw.
            foreach (var model in assignedModels.ToArray())
                NotifyAssignedModelClearEvents(model);
        }

        #endregion

        #region Assign / Clone

        /// <summary>同じ名前の [DataMember] プロパティの値を model からコピーする</summary>
        protected void AssignInternal(object model)
        {
            if (model == null)
                return;
            foreach (var pi in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only public, writable properties carrying [DataMember], declared directly or
                // inherited, are copied.
                if (!pi.CanWrite || !pi.IsDefined(typeof(DataMemberAttribute), true))
                    continue;
                var source = model.GetType().GetProperty(pi.Name, BindingFlags.Public | BindingFlags.Instance);
                // Properties are matched by name and copied only when the target type accepts the
                // source type; the value goes through the setter, and reference types end up
                // shared by both models.
                if (source != null && source.CanRead && pi.PropertyType.IsAssignableFrom(source.PropertyType))
                    pi.SetValue(this, source.GetValue(model));
            }
        }

        /// <summary>target にこのモデルの値をコピーして返す</summary>
        protected T CloneInternal<T>(T target) where T : NotifyModifiedModel
        {
            // The target receives this model's values, so the copy runs on the target, not on this
            // model.
            target.AssignInternal(this);
            return target;
        }

        /// <summary>同じ型の新しいインスタンスにこのモデルの値をコピーして返す</summary>
        protected dynamic CloneInternal()
        {
            // Activator.CreateInstance needs a public parameterless constructor on the runtime
            // type; the result is returned as dynamic, so callers bind to it at run time.
            return CloneInternal((NotifyModifiedModel)Activator.CreateInstance(GetType()));
        }

        #endregion

        #region Initialize Functions

        /// <summary>内部処理のための初期化</summary>
        protected virtual void InternalInitialize()
        {
        }

        #endregion
    }

    /// <summary>
    /// Bindable menu entry; TypeName fixes its kind at construction, and every other value can be
    /// changed by binding.
    /// </summary>
    internal class MenuItemModel : BindableBase, IMenuItem
    {
        /// <summary>Kind of an entry that runs one report.</summary>
        internal const string SingleReportTypeName = "SingleReport";

        /// <summary>Report groupings: the kind of data a report is run with. The fight activities
        /// group their reports as personal (PC) or team (TN) fights; any other grouping (the
        /// attempt activities' location) runs on the sportsmen.</summary>
        internal static class MenuItemGrouping
        {
            internal const string Fights = "PC";
            internal const string Teams = "TN";
            internal const string Sportsmen = "Sportsmen";
        }

        /// <summary>
        /// This constructor leaves TypeName null, because the get-only property can be set only in
        /// a constructor.
        /// </summary>
        public MenuItemModel()
        {
        }

        public MenuItemModel(string typeName)
        {
            TypeName = typeName;
        }

        public string TypeName { get; }

        public string Grouping
        {
            // BindableBase GetProperty and SetProperty store each value under the property name
            // and raise PropertyChanged only when the value changes; the other properties work the
            // same way.
            get { return GetProperty(() => Grouping); }
            set { SetProperty(() => Grouping, value); }
        }

        public bool IsEnabled
        {
            get { return GetProperty(() => IsEnabled); }
            set { SetProperty(() => IsEnabled, value); }
        }

        public string Header
        {
            get { return GetProperty(() => Header); }
            set { SetProperty(() => Header, value); }
        }

        public bool IsCheckable
        {
            get { return GetProperty(() => IsCheckable); }
            set { SetProperty(() => IsCheckable, value); }
        }

        public bool IsChecked
        {
            get { return GetProperty(() => IsChecked); }
            set { SetProperty(() => IsChecked, value); }
        }

        public System.Windows.Input.ICommand ItemCommand
        {
            get { return GetProperty(() => ItemCommand); }
            set { SetProperty(() => ItemCommand, value); }
        }

        public object Tag
        {
            get { return GetProperty(() => Tag); }
            set { SetProperty(() => Tag, value); }
        }

        /// <summary>
        /// Children stays null until set; assigning a new collection replaces it and raises one
        /// change notification.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<IMenuItem> Children
        {
            get { return GetProperty(() => Children); }
            set { SetProperty(() => Children, value); }
        }
    }
}
