/*
 * Holds one sex entry as a bindable model whose values live in the BindableBase property store.
 * Id, Name and ShortName carry data-field and serialization attributes, while Title is built only
 * by Initialize from Name and ShortName, so it stays unset until Initialize runs and does not
 * follow later edits.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

using DevExpress.Mvvm;

using GaldeDex.Data;

namespace GaldeDex.DataObjects.Model
{
	[DebuggerDisplay("Title={Title}")]
	internal sealed class SexModel : BindableBase, ISexModel, IComparable
	{
		public SexModel()
		{
		}

		[DataField("id")]
		[DataMember]
		public string Id
		{
			get { return (string)GetProperty(() => Id); }
			set { SetProperty(() => Id, value); }
		}

		[DataField("name"), DataMember]
		public string Name
		{
			get { return (string)GetProperty(() => Name); }
			set { SetProperty(() => Name, value); }
		}

		[DataField("shortname"), DataMember]
		public string ShortName
		{
			get { return (string)GetProperty(() => ShortName); }
			set { SetProperty(() => ShortName, value); }
		}

		public string Title
		{
			get { return (string)GetProperty(() => Title); }
			set { SetProperty(() => Title, value); }
		}

		int IComparable.CompareTo(object obj)
		{
			// A null argument gives -2; otherwise the result comes from string.Compare on the two
			// Ids, and a non-ISexModel argument fails at the cast.
			var result = -2;

			if (obj != null)
			{
				result = string.Compare(Id, ((ISexModel)obj).Id);
			}

			return result;
		}

		public void Initialize()
		{
			Title = string.Format("{0} ({1})", Name, ShortName);
		}

		public bool IsApplicable(ISexModel obj)
		{
			var result = false;

			// Never true for the same instance or for null; otherwise a match on Name or on
			// ShortName alone suffices.
			if (!Object.ReferenceEquals(obj, this))
			{
				if (!Object.ReferenceEquals(obj, null))
				{
					result = Name == obj.Name
						||
						ShortName == obj.ShortName;
				}
			}

			return result;
		}

		public override string ToString()
		{
			return Title;
		}
	}
}
