/*
 * Extends the sportsman model with an attributes object of type SPATTR and forwards its Modified
 * events, and most other property changes, to OnModified. The constructor creates fresh
 * attributes; InternalInitialize hooks the property-changed and Modified handlers and initializes
 * the attributes, and Detach unhooks them again. Replacing Attributes moves the Modified
 * subscription from the old object to the new one and detaches the old. Cloning copies through
 * JSON, then restores the sex reference, the attribute values, initialization and the modified
 * flag.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using DevExpress.Mvvm;

using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
	internal class SportsmanModel<SPATTR>: SportsmanModel, ISportsmanModel<SPATTR>
	where SPATTR: class, IAttributeModel<SPATTR>, new()
	{
		#region Properties

		#region Attributes Property

		private static readonly string AttributesPropertyNameInternal
			= ExpressionUtils.GetPropertyName((SportsmanModel<SPATTR> owner) => owner.Attributes);
		[DataMember]
		public SPATTR Attributes
		{
			get
			{
				return GetProperty(() => Attributes);
			}
			set
			{
				// The callback receives the previous value, so the old attributes can be unhooked.
				SetProperty(() => Attributes, value, OnAttributesChanges);
			}
		}
		public string AttributesPropertyName
		{
			get { return AttributesPropertyNameInternal; }
		}

		#endregion Attributes Property

		#endregion Properties

		public SportsmanModel()
		{
			// Setting Attributes here runs OnAttributesChanges with a null old value.
			Init();
		}

		#region Private functions

		private void Init()
		{
			Attributes = new SPATTR();
		}

		#endregion Private functions

		#region Event Handlers

		~SportsmanModel()
		{
		}

		private void Attributes_Modified(object sender, EventArgs e)
		{
			OnModified();
		}

		#region Property Changed Callbacks

		private void OnAttributesChanges(SPATTR oldAttributes)
		{
			if (oldAttributes != null)
			{
				oldAttributes.Modified -= Attributes_Modified;
				oldAttributes.Detach();
			}
			if (Attributes != null && !IsDetached)
			{
				// Removing before adding keeps exactly one subscription when the same handler is
				// hooked again, as InternalInitialize also does.
				Attributes.Modified -= Attributes_Modified;
				Attributes.Modified += Attributes_Modified;
			}
		}

		private void SportsmanModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var md = sender as ISportsmanModel<SPATTR>;
			if (md == null) return;

			if (md.IsDetached) return;
			// Replacing the Attributes object itself does not mark the model modified through this
			// handler.
			if (e.PropertyName == md.AttributesPropertyName) return;
			// The model's own modified and initialized states are no change.
			if (e.PropertyName == nameof(IsModified) || e.PropertyName == nameof(IsInitialized)) return;

			OnModified();
		}

		#endregion Property Changed Callbacks

		#endregion Event Handlers

		#region ISportsmanModel

		public override void Detach()
		{
			base.Detach();

			// After this, neither property changes nor attribute edits reach OnModified.
			PropertyChanged -= SportsmanModel_PropertyChanged;
			Attributes.Modified -= Attributes_Modified;
			Attributes.Detach();
		}

		protected override void InternalInitialize()
		{
			base.InternalInitialize();

			PropertyChanged += SportsmanModel_PropertyChanged;
			Attributes.Modified -= Attributes_Modified;
			Attributes.Modified += Attributes_Modified;
			Attributes.Initialize();
		}

		void IAssignable<ISportsmanModel<SPATTR>>.Assign(ISportsmanModel<SPATTR> model)
		{
			((IAssignable<ISportsmanModel>)this).Assign(model);
			// Copies the attribute values into this model's existing Attributes object, so its
			// Modified subscription stays in place.
			Attributes.Assign(model.Attributes);
		}

		object ICloneable.Clone()
		{
			return ((ICloneable<ISportsmanModel<SPATTR>>)this).Clone();
		}

		ISportsmanModel<SPATTR> ICloneable<ISportsmanModel<SPATTR>>.Clone()
		{
			var result = ObjectUtils.CloneJson(this);

			// The copy shares this model's sex reference rather than holding its own.
			result.SexModel = SexModel;
			result.Attributes.Assign(Attributes);
            result.Initialize();
			// Initialize builds the copy's FIO, which is no edit: the copy is as modified as this.
			result.SetModified(IsModified);

			return result;
		}

		#endregion ISportsmanModel
	}
}
