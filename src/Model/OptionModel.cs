/*
 * Bindable option holding a title, a value of a comparable type and an enabled flag that starts
 * true; each property raises change notifications, and sorting orders options by Value.
 */
using System;
using System.Linq.Expressions;
using DevExpress.Mvvm;

namespace GaldeDex.Model
{
	[System.Diagnostics.DebuggerDisplay( "Title={Title}, Value={Value}, IsEnabled={IsEnabled}" )]
	public class OptionModel<T> : BindableBase, IOptionModel, IComparable
			where T : IComparable
	{
		public OptionModel( )
		{
			IsEnabled = true;
		}
		public Boolean IsEnabled
		{
			get { return GetProperty<Boolean>( ( ) => IsEnabled ); }
			set { SetProperty<Boolean>( ( ) => IsEnabled, value ); }
		}
		public String Title
		{
			get { return GetProperty<String>( ( ) => Title ); }
			set { SetProperty<String>( ( ) => Title, value ); }
		}
		public T Value
		{
			get { return GetProperty<T>( ( ) => Value ); }
			set { SetProperty<T>( ( ) => Value, value ); }
		}

		#region IComparable Implementation

		/// <summary>
		/// Orders by Value alone; obj must be an OptionModel&lt;T&gt; with the same T, since the as
		/// cast yields null otherwise.
		/// </summary>
		int IComparable.CompareTo( object obj )
		{
			OptionModel<T> _OptionModel = obj as OptionModel<T>;
			return this.Value.CompareTo( _OptionModel.Value );
		}

		#endregion
	}

}
