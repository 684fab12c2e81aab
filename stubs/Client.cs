// Stand-in for the desktop client, the host application of the timeline wizard pages: only the
// types and members that the pages call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Oblatix.ManicTime.Common.Models;
using Oblatix.ManicTime.Plugins.Timelines;

namespace Oblatix.ManicTime.Client.Main.Views
{
	public class ViewControl : System.Windows.Controls.UserControl
	{
	}
}

namespace Oblatix.ManicTime.Client.Utilities
{
	public class DelegateCommand : ICommand
	{
		private readonly Action execute;

		public DelegateCommand(Action execute)
		{
			this.execute = execute;
		}

		public bool CanExecute { get; set; }

		public event EventHandler CanExecuteChanged { add { } remove { } }

		bool ICommand.CanExecute(object parameter) => CanExecute;

		public void Execute(object parameter) => execute();
	}
}

namespace Oblatix.ManicTime.Client.Views
{
	public abstract class WizardModel<TState> : INotifyPropertyChanged
	{
		public string Name { get; set; }
		public string HelpTopic { get; set; }
		public TState State { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public virtual void OnViewLoaded(bool isReloaded)
		{
		}

		public abstract Task<bool> CanMoveToNextPage();

		public abstract WizardModel<TState> GetNextPage();

		public virtual bool IsLastPage => false;
	}

	public class TimelineEditorWizardState
	{
		public Timeline EditedTimeline { get; set; }
		public List<Timeline> AddedTimelines { get; } = new List<Timeline>();
		public List<Timeline> UpdatedTimelines { get; } = new List<Timeline>();

		public void AddTimeline(Timeline timeline) => AddedTimelines.Add(timeline);

		public void UpdateTimeline(Timeline timeline) => UpdatedTimelines.Add(timeline);
	}
}

namespace Oblatix.ManicTime.Common
{
	public static class WebTopics
	{
		public const string HelpAddOutlookTimeline = "HelpAddOutlookTimeline";
		public const string HelpAddExchangeTimeline = "HelpAddExchangeTimeline";
	}
}

namespace Oblatix.ManicTime.Common.Core
{
	public interface ITimelineEntityFactory
	{
		T Create<T>(Timeline timeline) where T : new();
	}

	public class TimelineEntityFactory : ITimelineEntityFactory
	{
		public T Create<T>(Timeline timeline) where T : new() => new T();
	}
}

namespace Oblatix.ManicTime.Common.Localization
{
	public class Translation
	{
		public static Translation Current { get; } = new Translation();

		/// <summary>
		/// No texts are held here, so every key stands for itself.
		/// </summary>
		public string this[string key] => key;
	}

	public static class Translations
	{
		public const string Settings = "Settings";
		public const string NewTimelineDefaultTitle = "NewTimelineDefaultTitle";
	}
}

namespace Oblatix.ManicTime.Common.Models
{
	public class AppSettingsSnapshot
	{
		public int DayStartShiftMinutes { get; set; }
	}
}

namespace Oblatix.ManicTime.Common.Servers.Repositories
{
	public interface IPasswordEncryptor
	{
	}
}

namespace Oblatix.ManicTime.Plugins
{
	public interface ITimelineFactory
	{
		Timeline Create(string typeName, string sourceTypeName);
	}

	/// <summary>
	/// Creates the timeline class registered for a type name.
	/// </summary>
	public class TimelineFactory : ITimelineFactory
	{
		public Dictionary<string, Func<Timeline>> Types { get; } = new Dictionary<string, Func<Timeline>>();

		public Timeline Create(string typeName, string sourceTypeName) => Types[typeName]();
	}
}

namespace Oblatix.ManicTime.Plugins.Activities
{
	public class Activity
	{
		public string Name { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
		public Groups.Group Group { get; set; }
	}
}

namespace Oblatix.ManicTime.Plugins.Groups
{
	public class Group
	{
		public string Name { get; set; }
		public int Color { get; set; }
	}
}

namespace Oblatix.ManicTime.Plugins.Timelines
{
	public class Timeline
	{
		public string DisplayName { get; set; }
		public TimeSpan UpdateInterval { get; set; }
		public string SourceTypeName { get; set; }
		public string SourceAddress { get; set; }
	}
}

namespace Oblatix.ManicTime.Shared
{
	public static class Clock
	{
		public static DateTime Now() => DateTime.Now;
	}
}

namespace Oblatix.ManicTime.Shared.AppSettings
{
	public class GlobalAppSettings
	{
		/// <summary>
		/// The settings that the host holds now.
		/// </summary>
		public AppSettingsSnapshot Current { get; set; } = new AppSettingsSnapshot();

		public AppSettingsSnapshot GetSnapshot() => Current;
	}
}

namespace Oblatix.ManicTime.Shared.DayStartShift
{
	public static class DayStartShiftExtensions
	{
		public static TimeSpan GetDayStartShiftAsTimeSpan(this AppSettingsSnapshot settings) => TimeSpan.FromMinutes(settings.DayStartShiftMinutes);
	}
}

namespace Oblatix.ManicTime.Shared.Helpers
{
	public static class ColorHelper
	{
		public static int RgbValuesToColor(int r, int g, int b) => (r << 16) | (g << 8) | b;
	}

	public static class EnumerableHelper
	{
		public static void Each<T>(IEnumerable<T> items, Action<T> action)
		{
			foreach (T item in items)
				action(item);
		}
	}
}

namespace Oblatix.ManicTime.Shared.Logging
{
	public static class ApplicationLog
	{
		public static void WriteError(Exception exception) => Trace.TraceError(exception.ToString());
	}
}
