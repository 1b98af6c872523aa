/*
 * Builds the options dialog model, filling the application name and version from the running
 * assembly, and writes changed options back to the saved settings when applied. Once initialized,
 * it listens for value messages and updates the option whose name matches.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using GaldeDex.Model;
using GaldeDex.Properties;
using GaldeDex.Services;

namespace GaldeDex.ViewModel
{
	public sealed class OptionsViewModel : EditDialogViewModel
	{
		public OptionsViewModel()
		{
			Init();
		}

		private void Init()
		{
			var options = OptionsModel.GetOptions();

			string version = GetType().Assembly.GetName().Version.ToString();
			options.ForEach(n =>
			{
				switch (n.Name)
				{
					case OptionsModel.AppName:
					{
						n.Value = GetType().Assembly.GetName().Name;
						break;
					}

					case OptionsModel.AppVersion:
					{
						n.Value = version;
						break;
					}
				}
			});

			Model = new OptionsModel(options);
		}

		public object Model { get; private set; }

		protected override bool CanApply()
		{
			return true;
		}

		/// <summary>
		/// Writes the options that can be changed back to the settings.
		/// </summary>
		protected override void Apply()
		{
			foreach (var option in ((OptionsModel)Model).Options)
			{
				if (option.IsEnabled)
					Settings.Default[option.Name] = Convert.ChangeType(option.Value, Settings.Default.Properties[option.Name].PropertyType);
			}
			Settings.Default.Save();
		}

		protected override void InternalInitialize()
		{
			Messenger.Default.Register<BaseValueModel<object>>(this, args =>
			{
				if (args != null)
				{
					OptionsModel model = this.Model as OptionsModel;
					if (model != null)
					{
						// A message whose name finds no option leaves the model unchanged.
						var item = model[args.Name];
						if (item != null)
						{
							item.Value = args.Value;
						}
					}
				}
			});
		}
	}
}
