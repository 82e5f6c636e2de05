using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services
{
	#region public class VeeSelectedItemVeeView
	/// <summary>
	///  The item that is selected in Agilent VEE.
	/// </summary>
	public class VeeSelectedItemVeeView : IVeeSelectedItem
	{
		/// <summary>
		/// Set once at construction and never changed afterwards.
		/// </summary>
		SelectionType m_type;
		IVeeView m_veeView;
		
		/// <summary>
		/// Constructs a newly initialized instance of the <see cref="VeeSelectedItemVeeView"/> class.
		/// </summary>
		/// <param name="type">The type of the <see cref="SelectionType"/> of this object.</param>
		/// <param name="veeObject">The VEE object represents the item selected in Agilent VEE.</param>
		public VeeSelectedItemVeeView(SelectionType type, IVeeView veeObject)
		{
			m_type = type;
			m_veeView = veeObject;
		}

		/// <summary>
		/// Gets the type of the item selected in Agilent VEE.
		/// </summary>
		public SelectionType Type
		{
			get
			{
				return m_type;
			}
		}

		/// <summary>
		/// Gets the VEE object of the item selected in Agilent VEE.
		/// </summary>
		IVeeView IVeeSelectedItem.VeeView
		{
			get
			{
				// The view is available only for SelectionType.VeeObject. Any other type throws
				// ArgumentException, even when a view was passed to the constructor.
				if (m_type != SelectionType.VeeView)
				{
					throw (new ArgumentException("Type must be SelectionType.VeeObject to ask for VeeObject property"));
				}
				else
				{
					return m_veeView;
				}
			}
		}
	}
	#endregion
	
}
