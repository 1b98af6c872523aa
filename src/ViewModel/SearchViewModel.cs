/*
 * Backs a search dialog: setting SearchString filters and reorders a view over the ISearchItem
 * list passed in as the document parameter. Choosing an item broadcasts it. On each change
 * OnFilter scores every title through IsMatching and records the score in _weights. The custom
 * sort then orders the visible items by those scores, ascending. Select sends the chosen item
 * through the default messenger, from either SelectCommand or a double click.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using GaldeDex.MVVM;
using GaldeDex.Properties;
using GaldeDex.Services;

namespace GaldeDex.ViewModel
{
    public sealed class SearchViewModel : DocumentContentViewModel
    {
        /// <summary>
        /// Scratch target for OnFilter's out weight; each filter call writes it before it is copied
        /// into _weights, so its starting value is never read.
        /// </summary>
        int _searchIndex = 62;
        /// <summary>
        /// Weight per item from the latest filter pass, read by Sorter_Comparison in the same
        /// Refresh; entries are overwritten, never cleared.
        /// </summary>
        Dictionary<ISearchItem, int> _weights = new Dictionary<ISearchItem, int>();

        public SearchViewModel()
        {
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        void Init()
        {
        }

        #region SelectCommand
        public ICommand SelectCommand { get; set; }
        #endregion

        #region MouseDoubleClickCommand
        public ICommand MouseDoubleClickCommand { get; set; }
        #endregion

        #region SearchString
        public string SearchString
        {
            get { return GetValue<string>(); }
            set { SetValue(value, () => SearchString, _ => OnSearchStringChanged()); }
        }
        #endregion

        #region 搜索项集

        /// <summary>
        /// Must be set before SearchItemsView is first read, because the view wraps whatever this
        /// holds at that moment and is not rebuilt.
        /// </summary>
        public ObservableCollection<ISearchItem> SearchItems { get; set; }

        #endregion

        #region 搜索项视图

        /// <summary>
        /// The view (WPF) wraps the items when the dialog first asks for it.
        /// </summary>
        public ListCollectionView SearchItemsView { get { return GetValue<ListCollectionView>() ?? (SearchItemsView = new ListCollectionView(SearchItems)); } set { SetValue(value); } }

        #endregion

        #region 选取的搜索项

        public ISearchItem SelectedSearchItem { get; set; }

        #endregion
      
        /// <summary>
        /// 判断是否符合搜索条件
        /// </summary>
        bool IsMatching(string originalValue, string inputValue, out int weight)
        {
            var temp1 = originalValue;
            var temp2 = inputValue;
            var isMatching = false;
            int index = 0;
            // An empty input matches only an empty title; OnFilter is installed only for non-empty
            // input, so this branch serves other callers.
            if (string.IsNullOrEmpty(inputValue))
            {
                isMatching = (string.IsNullOrEmpty(originalValue));
                weight = 100;
            }
            else if (string.IsNullOrEmpty(originalValue))
            {
                isMatching = false;
                weight = 0;
            }
            else if (isMatching = temp1 == temp2)
            {
                weight = 100;
            }
            else
            {
                // A substring hit skips isInvolved, so index stays 0 and the weight is 0, e.g.
                // "pikachu" with "kac"; otherwise the weight is the subsequence end position, or
                // -1 on no match.
                isMatching = temp1.IndexOf(temp2) >= 0 || isInvolved(temp1, temp2, out index);
                weight = index;
            }
            return isMatching;
        }

        void MouseDoubleClick(object obj)
        {
            Select();
        }

        bool OnFilter(object obj)
        {
            var item = obj as ISearchItem;
            // The lower-cased test runs only if the exact-case one fails, and its weight then
            // replaces the first; e.g. "Pikachu" with "pika" fails first (weight -1), then matches
            // with weight 0.
            var result = IsMatching(item.Title,SearchString,out _searchIndex)
                || IsMatching(item.Title.ToLower(), SearchString.ToLower(), out _searchIndex);
            _weights[item] = _searchIndex;
            return result;                
        }

        void OnSearchStringChanged()
        {
            try
            {
                // Clearing first means an empty search string leaves every item visible after
                // Refresh.
                SearchItemsView.Filter = null;
                if (string.IsNullOrEmpty(SearchString))
                {
                }
                else
                {
                    SearchItemsView.Filter = OnFilter;
                    // Ascending by weight: substring matches (0) come before subsequence matches,
                    // which are ordered by where the last typed character was found.
                    SearchItemsView.CustomSort = Comparer<ISearchItem>.Create(Sorter_Comparison);
                }
                SearchItemsView.Refresh();
            }
            catch (Exception e)
            {
                GetService<ILogService>()?.Error(e);
            }
        }

        /// <summary>
        /// The input's characters occur in the original in the same order; the weight is the
        /// position of the last one found.
        /// </summary>
        bool isInvolved(string originalValue, string inputValue, out int index)
        {
            index = -1;
            foreach (var c in inputValue)
            {
                // Each search starts after the previous hit, so characters must appear in order;
                // "abcde" with "bd" finds b at 1, then d at 3, giving index 3.
                index = originalValue.IndexOf(c, index + 1);
                if (index < 0)
                    return false;
            }
            return true;
        }

        int Sorter_Comparison(ISearchItem x, ISearchItem y)
        {            
            // Items reaching the sort passed OnFilter in this Refresh, so their keys exist.
            var x1 = _weights[x];
            var y1 = _weights[y];
            return x1.CompareTo(y1);
        }

        bool CanSelect()
        {
            return true;
        }

        protected override void InternalInitialize()
        {
            try
            {
                // Commands are created before the cast, so they exist even if the parameter is not
                // the expected collection; that cast error is logged and SearchItems stays unset.
                SelectCommand = new DelegateCommand(Select, CanSelect);
                MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);
                // The view wraps the collection the opener hands over as the parameter. Filtering
                // and sorting change only this view, not the shared list.
                SearchItems = (ObservableCollection<ISearchItem>)Parameter;
            }
            catch (Exception e)
            {
                GetService<ILogService>()?.Error(e);
            }
        }

        public override void OnDestroy()
        {
        }

        void Select()
        {
            // With no selection nothing is sent, which is why CanSelect can always return true.
            if (SelectedSearchItem!=null)
                Messenger.Default.Send(new RequestEvent<ISearchItem, ISearchItem>(this) { Value = SelectedSearchItem });
        }
    }
}
