/*
 * Gives a report screen a title and an item command for binding. When the base class calls
 * InternalInitialize, Title is set from the Reports resource string and ItemCommand is created
 * around ItemCommand_Executed. Both properties read and write their backing fields on the object
 * InternalThis returns, cast to ReportViewModel. Before InternalInitialize runs, both fields hold
 * null.
 */
using System.Windows.Input;

using DevExpress.Mvvm;

using Ionic.Zip;

using GaldeDex.Data;
using GaldeDex.MVVM;
using GaldeDex.Properties;
using GaldeDex.Services;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// 보고서 뷰 모델 클래스
    /// </summary>
    public partial class ReportViewModel : GaldeDex.MVVM.ViewModel
    {
        #region 필드

        /// <summary>
        /// Backing field for ItemCommand; null until InternalInitialize assigns a DelegateCommand.
        /// </summary>
        private ICommand itemCommand;

        /// <summary>
        /// Backing field for Title; holds the Reports resource string once initialization has run.
        /// </summary>
        private string _title;

        #endregion

        #region 생성자

        /// <summary>
        /// 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        public ReportViewModel()
        {
        }

        #endregion

        #region 속성

        #region ItemCommand

        /// <summary>
        /// 선택 컬럼 클릭 시 선택 효과를 확인하기 위한 명령을 가져오거나 설정합니다.
        /// </summary>
        public ICommand ItemCommand
        {
            get
            {
                try
                {
                    // The cast means the value lives on whichever instance InternalThis names; if
                    // that object is not a ReportViewModel, the cast throws and the catch rethrows
                    // it unchanged.
                    return ((ReportViewModel)InternalThis).itemCommand;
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
                    ((ReportViewModel)InternalThis).itemCommand = value;
                }
                catch
                {

                    throw;
                }
            }
        }

        #endregion

        #region Title

        /// <summary>
        /// 상단의 타이틀 문자열을 가져오거나 설정합니다.
        /// </summary>
        public string Title
        {
            get
            {
                try
                {
                    return ((ReportViewModel)InternalThis)._title;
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
                    ((ReportViewModel)InternalThis)._title = value;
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

        #region InternalInitialize()

        /// <summary>
        /// 내부 초기화 루틴을 수행합니다.
        /// </summary>
        protected override void InternalInitialize()
        {
            try
            {
                // The title is set before the command is made, so if reading the resource throws,
                // ItemCommand stays null.
                UpdateTitle();
                ItemCommand = new DelegateCommand(ItemCommand_Executed);
            }
            catch
            {

                throw;
            }
        }

        #endregion

        #region ItemCommand_Executed()

        /// <summary>
        /// 선택 컬럼 클릭 명령을 처리합니다.
        /// </summary>
        private void ItemCommand_Executed()
        {
        }

        #endregion

        #region UpdateTitle()

        /// <summary>
        /// 타이틀을 보고서 제목으로 설정합니다.
        /// </summary>
        private void UpdateTitle()
        {
            // This writes through the Title property rather than _title, so the InternalThis
            // redirection stays in one place.
            Title = Resources.Reports;
        }

        #endregion

        #endregion
    }
}
