/*
 * Splits a list into fixed-size pages and exposes the current page as PagedList. PagedList is
 * cleared and refilled in place, so bound views keep the same collection instance. PrevEnabled and
 * NextEnabled raise change notifications for page buttons. NextPage and PreviousPage both go
 * through SetPage, which ignores out-of-range indexes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using MvvmCross.Core.ViewModels;

namespace CYVOVAN.Mobile.ePOD.Utility
{
	public class Pager<T> : MvxNotifyPropertyChanged
	{
    public ObservableCollection<T> FullList { get; set; }
    public ObservableCollection<T> PagedList { get; set; }

		bool prevEnabled;
		bool nextEnabled;
		int currPage;


		public bool PrevEnabled
    {
			get { return prevEnabled; }
			set
      {
				prevEnabled = value;
				RaisePropertyChanged(() => PrevEnabled);
			}
		}

		public bool NextEnabled
    {
      get { return nextEnabled; }
      set
      {
        nextEnabled = value;
        RaisePropertyChanged(() => NextEnabled);
      }
    }

		public int PageSize { get; set; }

		/// <summary>
		/// Sizes below 1 fall back to 20, and the first page is loaded immediately.
		/// </summary>
		public Pager(List<T> list, int pageSize = 20)
		{
			if (pageSize < 1)
				pageSize = 20;
			
			currPage = 0;
			FullList = new ObservableCollection<T>(list);
			PagedList = new ObservableCollection<T>();
			PageSize = pageSize;
			PrevEnabled = false;

			if (FullList.Count <= PageSize)
			{
				foreach (T element in FullList)
					PagedList.Add(element);
				
				NextEnabled = false;
			}
			else
			{
				for (var x = 0; x < PageSize; x++)
					PagedList.Add(FullList[x]);
				
				NextEnabled = true;
			}
		}

		/// <summary>
		/// Returns the zero-based index of the last page: 45 items at 20 per page gives 44 / 20 =
		/// 2, so pages 0 to 2 exist; an empty list gives 0.
		/// </summary>
		public int GetPageCount()
		{
			return (FullList.Count - 1) / PageSize;
		}

		public void NextPage()
		{
			SetPage(currPage + 1);
		}

		public void PreviousPage()
		{
			SetPage(currPage - 1);
		}

		public void SetPage(int index)
		{
			if (index < 0)
				return;

			if (index > GetPageCount())
				return;

			NextEnabled = (index == GetPageCount()) ? false : true;
			PrevEnabled = (index == 0) ? false : true;

			currPage = index;
			PagedList.Clear();

			var startIndex = (currPage * PageSize);
			// Caps the end at the item count: page 2 of 45 items gives start 40 and end min(60,
			// 45) = 45, so five items are shown.
			var endIndex = ((currPage + 1) * PageSize < FullList.Count) ? (currPage + 1) * PageSize : FullList.Count;

			for (var x = startIndex; x < endIndex; x++)
				PagedList.Add(FullList[x]);
		}
	}
}
