/*
 * Abstract base for document view models that logs where each instance is created and splits setup
 * into a subclass step and a follow-up hook. The constructor reads the calling frame from the
 * stack and writes its method name and declaring type through the logging service. Initialize runs
 * InternalInitialize, then sets IsInitialized, then calls OnInitialized, in that order. The Title
 * and ToolTip property names are resolved once per type and shared by all instances.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using DevExpress.Mvvm;
using GaldeDex.MVVM;
using System.Diagnostics;
using GalreraSoft.Logging;

namespace GaldeDex.ViewModel
{
	public abstract class AvalonDocumentViewModel : ViewModelBase, IAvalonDocumentContent
	{
		#region Методы (закрывающий)
        public abstract void OnClose(CancelEventArgs e);
		#endregion

		#region Методы (переопределение)
        protected abstract  void InternalInitialize(InvokeWithAnimationEventArgs args);
		#endregion

		#region Поведение
        #region Инициализация
        public AvalonDocumentViewModel()
        {
            Init();
            // Frame 1 is the method that directly called this constructor, and its name and
            // declaring type form the logged creation site.
            StackTrace stackBuilding = new StackTrace();
            MethodBase callBuildingSite = stackBuilding.GetFrame(1).GetMethod();
            StringBuilder buildingSite = new StringBuilder();
            buildingSite.Append(callBuildingSite.Name);
            buildingSite.Append(Module.String.Invoke(315));
            buildingSite.Append(callBuildingSite.DeclaringType.ToString());
            // The logger is named by the caller's declaring type, the same text appended to the
            // creation site above.
            LgServicesGalrera.LogManager.CreateLogger(callBuildingSite.DeclaringType.ToString());
            LgServicesGalrera.LogManager.CurrentLogger.WriteInfo(Module.String.Invoke(316) + buildingSite.ToString() + Module.String.Invoke(317) );
           
        }
        private bool flag;
        private void Init()
        {
            
        }
		#endregion
		#region Свойства
		/// <summary>
		/// Resolved once in the static initializer, then returned by TitlePropertyName to every
		/// instance.
		/// </summary>
		private static readonly string TitlePropertyNameInternal = ExpressionUtils.GetPropertyName<AvalonDocumentViewModel>(x => x.Title);
        private static readonly string ToolTipPropertyNameInternal = ExpressionUtils.GetPropertyName<AvalonDocumentViewModel>(x => x.ToolTip);
		#endregion
		#region Интерфейс IDocumentContent
		#region Свойства
		
        public IDocumentOwner DocumentOwner { get; set; }



		

        public object Title { get; set; }

		#endregion
		#region Методы (интерфейса)

		
        public virtual void OnDestroy()
        {
        }

		#endregion
		#endregion
		#region Интерфейс IAvalonDocumentContent
		#region Свойства
        public bool CanClose { get; set; }

        public bool CanFloat { get; set; }

		
        public string IconSource { get; set; }

        /// <summary>
        /// Only Initialize sets this, and only after InternalInitialize returns.
        /// </summary>
        public bool IsInitialized { get; private set; }

        public bool IsSelected { get; set; }

        public object ToolTip { get; set; }

		#endregion
		#region Методы (интерфейса)

		
        public string TitlePropertyName
        {
            get { return TitlePropertyNameInternal; }
        }
		
        public string ToolTipPropertyName
        {
            get { return ToolTipPropertyNameInternal; }
        }

        
        public void Initialize(InvokeWithAnimationEventArgs args)
        {
            // If InternalInitialize throws, IsInitialized stays false and OnInitialized is not
            // called.
            InternalInitialize(args);
            IsInitialized = true;
            OnInitialized();
        }

		#endregion
		#endregion
		#region Инициализация
		/// <summary>
		/// Subclass hook that runs with IsInitialized already true.
		/// </summary>
		protected virtual void OnInitialized() { }
		#endregion
		#endregion
	}
}
