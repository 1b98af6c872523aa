using System;
using System.Windows;

using DevExpress.Mvvm;

using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.MVVM;
using GaldeDex.Services;

using Xceed.Wpf.DataGrid;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// SubDocument 동작의 역할을 수행하는 컨트롤인 ISubDocumentViewModel을 상속 받은 뷰 모델 클래스를 포함하고 있는 추상 클래스
    /// </summary>
    public abstract partial class SubDocumentViewModel : GaldeDex.MVVM.ViewModel, ISubDocumentViewModel, IDataGridControlViewModel
    {
        #region 필드

        /// <summary>
        /// Backing delegate for the Modified event; null when there are no subscribers.
        /// </summary>
        private EventHandler modified;

        /// <summary>
        /// Created once per instance and never replaced, so every GetDataGridControl and
        /// RegisterDataGridControl call works on the same registry.
        /// </summary>
        private DataGridControlInfo _gc = new DataGridControlInfo();

        /// <summary>
        /// The resource name the header text is read from.
        /// </summary>
        private string _headerLocalizationName;

        private ILogService _logService;

        private ISessionService _sessionService;

        private IMessageBoxService _MessageBoxService;

        #endregion

        #region 생성자

        /// <summary>
        /// 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        public SubDocumentViewModel()
        {
            // Init currently does nothing; work that needs HeaderProxy belongs in PreInit, not
            // here.
            Init();
        }

        /// <summary>
        /// 생성 시의 초기화 작업을 수행합니다.
        /// </summary>
        private void Init()
        {
            try
            {
            }
            catch
            {

                throw;
            }
        }

        #endregion

        #region 이벤트

        /// <summary>
        /// ISubDocumentViewModel에 수정 개체가 발생할 때 발생합니다.
        /// </summary>
        public event System.EventHandler Modified
        {
            add
            {
                try
                {
                    // Subscriptions go to this instance's private delegate, not to InternalThis,
                    // unlike the properties.
                    this.modified += value;
                }
                catch
                {

                    throw;
                }
            }

            remove
            {
                try
                {
                    this.modified -= value;
                }
                catch
                {

                    throw;
                }
            }
        }

        #endregion

        #region 속성

        #region DataModel

        /// <summary>
        /// 하위 문서가 보여 주는 데이터 항목을 가져오거나 설정합니다.
        /// </summary>
        public object DataModel { get; set; }

        #endregion

        #region Header

        /// <summary>
        /// 문서 헤더 이름을 가져오거나 설정합니다.
        /// </summary>
        public string Header
        {
            get
            {
                try
                {
                    // Header is kept in the base property store by name, and the "Header" key must
                    // match the Property given on HeaderProxy's attribute.
                    return ((SubDocumentViewModel)InternalThis).InternalGetPropertyValue<string>("Header");
                }
                catch
                {

                    throw;
                }
            }
            set
            {
                try
                {
                    ((SubDocumentViewModel)InternalThis).InternalSetPropertyValue<string>("Header", value);
                }
                catch
                {

                    throw;
                }
            }
        }

        #endregion

        #region HeaderLocalizationName

        /// <summary>
        /// 문서 이름 현지화 문자열 리소스 이름을 가져오거나 설정합니다. _currentResourceManager가 null(또는 Nothing)이 아닌 경우 HeaderLocalizationName에 스레드 현지화 로캘에서 현지화 된 문자열이 포함되고 값이 변경됩니다.
        /// </summary>
        public string HeaderLocalizationName
        {
            get
            {
                try
                {
                    return ((SubDocumentViewModel)InternalThis)._headerLocalizationName;
                }
                catch
                {

                    throw;
                }
            }
            set
            {
                try
                {
                    ((SubDocumentViewModel)InternalThis).OnHeaderLocalizationNameChanged(value);
                }
                catch
                {

                    throw;
                }
            }
        }

        #endregion

        #region HeaderProxy

        /// <summary>
        /// 문서 이름 문자열을 바인딩하기 위한 AnyBindingProxy를 가져오거나 설정합니다.
        /// </summary>
        [MVVMProxyAttribute(Property = "Header")]
        public AnyBindingProxy<string> HeaderProxy
        {
            get
            {
                try
                {
                    // The proxy (WPF) is made when it is first asked for, so a page is made where
                    // WPF is absent. Every proxy change updates the header and raises Modified;
                    // OnDispose detaches this handler, so a proxy replaced without detaching keeps
                    // a reference to this view model.
                    if (((SubDocumentViewModel)InternalThis).InternalGetPropertyValue<AnyBindingProxy<string>>("HeaderProxy") == null)
                    {
                        HeaderProxy = new AnyBindingProxy<string>();
                        HeaderProxy.PropertyChanged += HeaderProxy_PropertyChanged;
                    }

                    // The "HeaderProxy" key must stay identical to the property name for the store
                    // to find it.
                    return ((SubDocumentViewModel)InternalThis).InternalGetPropertyValue<AnyBindingProxy<string>>("HeaderProxy");
                }
                catch
                {

                    throw;
                }
            }
            set
            {
                try
                {
                    ((SubDocumentViewModel)InternalThis).InternalSetPropertyValue<AnyBindingProxy<string>>("HeaderProxy", value);
                }
                catch
                {

                    throw;
                }
            }
        }

        #endregion

        #region LogService

        /// <summary>
        /// 로깅 작업을 처리할 LogService를 가져옵니다.
        /// </summary>
        internal ILogService LogService
        {
            get
            {
                try
                {
                    return ((SubDocumentViewModel)InternalThis)._logService;
                }
                catch
                {

                    throw;
                }
            }
        }

        #endregion

        #region MessageBoxService

        /// <summary>
        /// 메시지 상자 IMessageBoxService를 가져옵니다.
        /// </summary>
        protected IMessageBoxService MessageBoxService
        {
            get
            {
                try
                {
                    return ((SubDocumentViewModel)InternalThis)._MessageBoxService;
                }
                catch
                {

                    throw;
                }
            }
        }

        #endregion

        #region SessionService

        /// <summary>
        /// SessionService를 가져옵니다.
        /// </summary>
        protected ISessionService SessionService
        {
            get
            {
                try
                {
                    return ((SubDocumentViewModel)InternalThis)._sessionService;
                }
                catch
                {

                    throw;
                }
            }
        }

        #endregion

        #endregion

        #region 비공개 메서드

        #region HeaderProxy_PropertyChanged(object, EventArgs)

        /// <summary>
        /// HeaderProxy의 PropertyChanged 이벤트를 처리합니다.
        /// </summary>
        /// <param name="sender">이벤트를 발생한 객체</param>
        /// <param name="e">이벤트 데이터</param>
        private void HeaderProxy_PropertyChanged(object sender, EventArgs e)
        {
            try
            {
                ((SubDocumentViewModel)InternalThis).UpdateHeader();

                ((SubDocumentViewModel)InternalThis).RaiseModified();
            }
            catch
            {

                throw;
            }
        }

        #endregion

        #region OnHeaderLocalizationNameChanged(string)

        /// <summary>
        /// 문서 이름 현지화 문자열 리소스 이름을 저장하고 헤더를 갱신합니다.
        /// </summary>
        private void OnHeaderLocalizationNameChanged(string value)
        {
            _headerLocalizationName = value;
            UpdateHeader();
        }

        #endregion

        #region UpdateHeader()

        /// <summary>
        /// 헤더를 HeaderProxy의 값으로, 값이 없으면 현지화 된 문자열로 설정합니다.
        /// </summary>
        private void UpdateHeader()
        {
            Header = HeaderProxy?.Data ?? Properties.Resources.ResourceManager?.GetString(_headerLocalizationName ?? string.Empty);
        }

        #endregion

        #endregion

        #region 보호된 메서드

        #region CanSearch()

        /// <summary>
        /// 하위 문서 조회 가능 여부를 반환합니다.
        /// </summary>
        public virtual bool CanSearch()
        {
            try
            {
                // By default every activation searches; derived documents override this to
                // suppress it.
                return true;
            }
            catch
            {

                throw;
            }
        }

        #endregion

        #region OnActivate()

        /// <summary>
        /// 메인 문서가 표시될 때 호출되는 활성화 루틴을 수행합니다.
        /// </summary>
        public virtual void OnActivate()
        {
            try
            {
                ((SubDocumentViewModel)InternalThis).RegisterDataGridControl(GetDataGridControl());

                // Search runs only after registration, so an override of Search can use the
                // registered grid; overriding CanSearch to return false skips the query on
                // activation.
                if (CanSearch() == true)
                {
                    ((SubDocumentViewModel)InternalThis).Search();
                }
            }
            catch
            {

                throw;
            }
        }

        #endregion

        #region OnDispose()

        /// <summary>
        /// 개체를 해제하거나 재설정할 때 특수 작업을 수행합니다.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                // A proxy that was never asked for is not made only to be detached.
                if (((SubDocumentViewModel)InternalThis).InternalGetPropertyValue<AnyBindingProxy<string>>("HeaderProxy") != null)
                {
                    // Detaching matters because the proxy's event holds a reference to this view
                    // model and would keep it alive.
                    HeaderProxy.PropertyChanged -= HeaderProxy_PropertyChanged;
                }
            }
            catch
            {

                throw;
            }
        }

        #endregion

        #region PreInit()

        /// <summary>
        /// 개체에 대한 초기화 작업 인 InternalInitialize()가 호출되기 전에 제어 됩니다.
        /// </summary>
        protected override void PreInit()
        {
            try
            {
                // The services are taken from the parent chain, which is set by now.
                _logService = GetService<ILogService>();
                _sessionService = GetService<ISessionService>();
                _MessageBoxService = GetService<IMessageBoxService>();
            }
            catch
            {

                throw;
            }
        }

        #endregion

        #region RaiseModified()

        /// <summary>
        /// 수정된 이벤트의 할당의 여부를 확인하고 수정된 이벤트를 호출합니다.
        /// </summary>
        protected void RaiseModified()
        {
            try
            {
                // The null check skips raising when there are no subscribers; the field is read
                // twice, so a subscriber removed on another thread between the check and the call
                // could cause a null call.
                if (this.modified != null)
                {
                    // Subscribers run synchronously, and an exception from any of them propagates
                    // out of RaiseModified and out of the header update that triggered it.
                    this.modified(this, EventArgs.Empty);
                }
            }
            catch
            {
                
                throw;
            }
        }

        #endregion

        #region Search()

        /// <summary>
        /// 하위 문서 조회를 수행합니다.
        /// </summary>
        public virtual void Search()
        {
            
        }

        #endregion

        #endregion

        #region Public 메서드

        #region ClearCollections()

        /// <summary>
        /// 하위 문서의 컬렉션을 비웁니다.
        /// </summary>
        public abstract void ClearCollections();

        #endregion

        #region DestroyViewDocument()

        /// <summary>
        /// 하위 문서를 닫습니다: 활동의 하위 문서 목록에서 빠지고 OnDestroy가 호출됩니다.
        /// </summary>
        public void DestroyViewDocument()
        {
            var parent = DocumentOwnerViewModel as SingleActivityViewModel;
            if (parent != null)
            {
                parent.ViewModels.Remove(this);
            }
            OnDestroy();
        }

        #endregion

        #region OnDestroy()

        /// <summary>
        /// 하위 문서가 제거될 때 호출됩니다.
        /// </summary>
        public abstract void OnDestroy();

        #endregion

        #region Refresh()

        /// <summary>
        /// 하위 문서를 새로 고칩니다.
        /// </summary>
        public abstract void Refresh();

        #endregion

        #region GetDataGridControl()

        /// <summary>
        /// 첫 번째 DataGridControl 요소를 반환합니다. 요소를 찾을 수 없으면 null(또는 Nothing)이 반환됩니다.
        /// </summary>
        public DataGridControl GetDataGridControl()
        {
            try
            {
                // Returns null when no grid has been registered.
                return _gc.GetDataGridControl();
            }
            catch 
            {
                
                throw;
            }
        }

        /// <summary>
        /// 지정된 문자열과 일치하는 DataGridControl 요소를 반환합니다. 요소를 찾을 수 없으면 null(또는 Nothing)이 반환됩니다.
        /// </summary>
        /// <param name="name">이름</param>
        public DataGridControl GetDataGridControl(string name)
        {
            try
            {
                return _gc.GetDataGridControl(name);
            }
            catch
            {

                throw;
            }
        }
        
        /// <summary>
        /// 지정된 DataGridControl이 인터페이스를 사용하도록 등록합니다.
        /// </summary>
        /// <param name="grid">DataGridControl</param>
        public void RegisterDataGridControl(DataGridControl grid)
        {
            try
            {
                _gc.RegisterDataGridControl(grid);
            }
            catch
            {

                throw;
            }
        }

        #endregion

        #endregion
    }
}
