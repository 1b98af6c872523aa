using DevExpress.Mvvm.POCO;
using GaldeDex.Base;
using GaldeDex.Model;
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
			var options = OptionModelFactory.GetOptions();

			// Version is read once before the loop so every matching option shares one value.
			string version = VersionService.GetVersion();
			// Only the name and version entries are filled; other options keep factory values.
			options.ForEach(n =>
			{
				switch (n.Name)
				{
					case OptionsModel.AppName:
					{
						n.Value = VersionService.AppName;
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

		protected override void InternalInitialize()
		{
			// Without a messenger no updates are received, so options stay as built in Init.
			if (Messenger == null) return;

			Messenger.RegisterRecipient<BaseValueModel<object>>(this, this, (n, args) =>
			{
				if (args != null)
				{
					OptionsModel model = this.Model as OptionsModel;
					if (model != null)
					{
						// Messages naming an unknown option are ignored rather than creating one.
						IOptionModel item = model[args.Name];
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
