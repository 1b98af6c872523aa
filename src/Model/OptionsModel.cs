using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using DevExpress.Mvvm;
using GaldeDex.Properties;

namespace GaldeDex.Model
{
	/// <summary>
	/// A named option value; the options page and the messenger hand values on in this form.
	/// </summary>
	public class BaseValueModel<T> : BindableBase, IOptionModel
	{
		public BaseValueModel()
		{
			IsEnabled = true;
		}

		public bool IsEnabled { get; set; }

		public string Name { get; set; }

		public string Title { get { return Name; } }

		public T Value
		{
			get { return GetValue<T>(); }
			set { SetValue(value); }
		}
	}

	/// <summary>
	/// The options of the options page: the program's name and version and the user's switches
	/// (the user-scoped boolean settings).
	/// </summary>
	public class OptionsModel
	{
		public const string AppName = "AppName";
		public const string AppVersion = "AppVersion";

		public OptionsModel(List<BaseValueModel<object>> options)
		{
			Options = options;
		}

		public List<BaseValueModel<object>> Options { get; private set; }

		public BaseValueModel<object> this[string name]
		{
			get { return Options.FirstOrDefault(o => o.Name == name); }
		}

		public static List<BaseValueModel<object>> GetOptions()
		{
			var options = new List<BaseValueModel<object>>
			{
				new BaseValueModel<object> { Name = AppName, IsEnabled = false },
				new BaseValueModel<object> { Name = AppVersion, IsEnabled = false }
			};
			foreach (SettingsProperty property in Settings.Default.Properties)
			{
				if (property.PropertyType == typeof(bool) && property.Attributes[typeof(UserScopedSettingAttribute)] != null)
					options.Add(new BaseValueModel<object> { Name = property.Name, Value = Settings.Default[property.Name] });
			}
			return options.OrderBy(o => o.IsEnabled).ThenBy(o => o.Name).ToList();
		}
	}
}
