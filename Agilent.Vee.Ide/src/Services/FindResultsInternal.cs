using System;
using System.ComponentModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The results of the last find, replace or go to: the engine writes them here cell by cell,
	/// and the find results window shows them and reports which hit the user picked.
	/// </summary>
	internal class FindResultsInternal : SFindResultsInternal, IFindResultsInternal
	{
		private readonly BindingList<FindData> m_findDataResults = new BindingList<FindData>();
		private string m_findSummary = string.Empty;
		private string m_findName = string.Empty;
		private string m_findScope = string.Empty;
		private bool m_isFindAdvance;

		public event EventHandler<StringEventArgs> SetFindSummary;
		public event EventHandler<StringEventArgs> SetFindName;
		public event EventHandler<StringEventArgs> SetFindScope;
		public event EventHandler<BoolEventArgs> SetFindAdvance;
		public event EventHandler<BoolEventArgs> SetFindButtonState;
		public event EventHandler DisplayFindDataResults;

		/// <summary>
		/// The rows, bound once by the window; they change in place.
		/// </summary>
		public BindingList<FindData> FindDataResults
		{
			get { return m_findDataResults; }
		}

		public string FindSummary
		{
			get { return m_findSummary; }
		}

		public string FindName
		{
			get { return m_findName; }
		}

		public string FindScope
		{
			get { return m_findScope; }
		}

		public bool IsFindAdvance
		{
			get { return m_isFindAdvance; }
		}

		#region IFindResultsInternal Members

		public void SetSummary(string summaryInfo)
		{
			m_findSummary = summaryInfo;
			if (SetFindSummary != null)
			{
				SetFindSummary(this, new StringEventArgs(summaryInfo));
			}
		}

		public void SetName(string findName)
		{
			m_findName = findName;
			if (SetFindName != null)
			{
				SetFindName(this, new StringEventArgs(findName));
			}
		}

		public void SetScope(string scope)
		{
			m_findScope = scope;
			if (SetFindScope != null)
			{
				SetFindScope(this, new StringEventArgs(scope));
			}
		}

		public void SetAdvance(bool isAdvance)
		{
			m_isFindAdvance = isAdvance;
			if (SetFindAdvance != null)
			{
				SetFindAdvance(this, new BoolEventArgs(isAdvance));
			}
		}

		public void ClearFindData()
		{
			m_findDataResults.Clear();
		}

		/// <summary>
		/// Fills one cell; the columns are the window's: id, location, title, type and found text.
		/// Rows up to the one named are added as needed.
		/// </summary>
		public void SetFindData(string data, int row, int column)
		{
			m_findDataResults.RaiseListChangedEvents = false;
			while (m_findDataResults.Count <= row)
			{
				m_findDataResults.Add(new FindData());
			}
			m_findDataResults.RaiseListChangedEvents = true;

			FindData findData = m_findDataResults[row];
			switch (column)
			{
				case 0:
					findData.Id = data;
					break;
				case 1:
					findData.ObjectLocation = data;
					break;
				case 2:
					findData.ObjectTitle = data;
					break;
				case 3:
					findData.ObjectType = data;
					break;
				default:
					findData.TextFound = data;
					break;
			}
		}

		/// <summary>
		/// The engine has written all cells: the window shows them.
		/// </summary>
		public void DisplayFindData()
		{
			m_findDataResults.ResetBindings();
			if (DisplayFindDataResults != null)
			{
				DisplayFindDataResults(this, EventArgs.Empty);
			}
		}

		public void FindButtonState(bool enable)
		{
			if (SetFindButtonState != null)
			{
				SetFindButtonState(this, new BoolEventArgs(enable));
			}
		}

		#endregion

		/// <summary>
		/// Shows and selects the object of the hit in that row.
		/// </summary>
		public void FindObject(int row)
		{
			VeerunNativeMethods.findResults_FindObject(row);
		}

		public static void ActivateFindDialog()
		{
			VeerunNativeMethods.findResults_ActivateFindDialog();
		}

		public static void UnHighlightLastFoundObject()
		{
			VeerunNativeMethods.findResults_UnHighlightLastFoundObject();
		}

		public static void CallF1Help()
		{
			VeerunNativeMethods.findResults_Help();
		}
	}
}
