/*
 * Wizard page model for choosing calendar folders from OutlookCalendarImporter and setting a
 * title, update interval and category option, then building or updating an OutlookCalendarTimeline
 * in the shared wizard State. OnViewLoaded loads the folders and, when a timeline is being edited,
 * ticks its stored calendars and restores its settings. CanMoveToNextPage runs
 * ValidateAndMoveToNextPage on the UI dispatcher. That method repairs the interval and calls
 * MoveToNextPage, which configures the timeline, imports one day of events and then adds or
 * updates it in State. This is the only page, so GetNextPage returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Oblatix.ManicTime.Client.Views;
using Oblatix.ManicTime.Common;
using Oblatix.ManicTime.Common.Core;
using Oblatix.ManicTime.Common.Localization;
using Oblatix.ManicTime.Common.Models;
using Oblatix.ManicTime.Plugins;
using Oblatix.ManicTime.Plugins.Activities;
using Oblatix.ManicTime.Plugins.Groups;
using Oblatix.ManicTime.Plugins.Timelines;
using Oblatix.ManicTime.Shared;
using Oblatix.ManicTime.Shared.AppSettings;
using Oblatix.ManicTime.Shared.DayStartShift;
using Oblatix.ManicTime.Shared.Helpers;

namespace ClientPlugins.Timelines.OutlookCalendar.Wizard
{
	public class AddOutlookCalendarSourceTimelineViewModel : WizardModel<TimelineEditorWizardState>
	{
		private readonly ITimelineFactory _timelineFactory;
		private readonly ITimelineEntityFactory _timelineEntityFactory;
		private readonly GlobalAppSettings _globalAppSettings;

		/// <summary>
		/// Interval in seconds, kept as text for the input box and parsed when the timeline is
		/// built.
		/// </summary>
		private string _updateInterval;

		public string UpdateInterval
		{
			get => _updateInterval;
			set
			{
				if (_updateInterval == value)
					return;

				_updateInterval = value;
				OnPropertyChanged(nameof(UpdateInterval));
			}
		}

		private string _title;

		public string Title
		{
			get => _title;
			set
			{
				if (_title == value)
					return;

				_title = value;
				OnPropertyChanged(nameof(Title));
			}
		}

		private List<OutlookCalendarModelItem> _outlookCalendars;

		public List<OutlookCalendarModelItem> OutlookCalendars
		{
			get => _outlookCalendars;
			set
			{
				if (_outlookCalendars == value)
					return;

				_outlookCalendars = value;
				OnPropertyChanged(nameof(OutlookCalendars));
			}
		}

		private bool _connectionStatusVisible;

		public bool ConnectionStatusVisible
		{
			get => _connectionStatusVisible;
			set
			{
				if (_connectionStatusVisible == value)
					return;

				_connectionStatusVisible = value;
				OnPropertyChanged(nameof(ConnectionStatusVisible));
			}
		}

		private Exception _error;

		public Exception Error
		{
			get { return _error; }
			set
			{
				if (_error == value)
					return;

				_error = value;
				OnPropertyChanged(nameof(Error));
			}
		}

		/// <summary>
		/// Computed from OutlookCalendars and raises no change notification of its own, so
		/// OnViewLoaded raises it after replacing the list.
		/// </summary>
		public bool MultipleCalendars => OutlookCalendars != null && OutlookCalendars.Count > 1;

		private bool _useCategories;

		public bool UseCategories
		{
			get => _useCategories;
			set
			{
				if (_useCategories == value)
					return;

				_useCategories = value;
				OnPropertyChanged(nameof(UseCategories));
			}
		}

		public AddOutlookCalendarSourceTimelineViewModel(
			ITimelineFactory timelineFactory, ITimelineEntityFactory timelineEntityFactory,
			GlobalAppSettings globalAppSettings)
		{
			_timelineFactory = timelineFactory;
			_timelineEntityFactory = timelineEntityFactory;
			_globalAppSettings = globalAppSettings;
			Name = Translation.Current[Translations.Settings];
			Title = Translation.Current[Translations.Settings];
			UpdateInterval = "60";

			HelpTopic = WebTopics.HelpAddOutlookTimeline;
			UseCategories = true;
		}

		public override void OnViewLoaded(bool isReloaded)
		{
			base.OnViewLoaded(isReloaded);

			OutlookCalendars = OutlookCalendarImporter.GetAllCalendarFolders().Select(x => new OutlookCalendarModelItem { OutlookCalendarFolder = x })
				.ToList();
			// A lone folder is ticked automatically, so one calendar needs no selection.
			if (OutlookCalendars.Count() == 1)
			{
				foreach (OutlookCalendarModelItem item in OutlookCalendars)
					item.IsChecked = true;
			}

			if (State.EditedTimeline != null)
			{
				// Folders are matched to the stored calendars by folder Id; the cast requires the
				// edited timeline to be an OutlookCalendarTimeline.
				EnumerableHelper.Each(OutlookCalendars.Where(IsCalendarInEditedTimeline), item => item.IsChecked = true);

				Title = string.IsNullOrEmpty(State.EditedTimeline.DisplayName) ? Translation.Current[Translations.Settings] : State.EditedTimeline.DisplayName;
				// TotalSeconds is a double, so 90 seconds becomes "90"; a fractional value fails
				// int.TryParse later and is reset to "60".
				UpdateInterval = State.EditedTimeline.UpdateInterval.TotalSeconds.ToString();
				UseCategories = ((OutlookCalendarTimeline)State.EditedTimeline).UseCategories;
			}

			OnPropertyChanged(nameof(MultipleCalendars));
		}

		public override Task<bool> CanMoveToNextPage()
		{
			// Validation sets bound properties, so Dispatcher.Invoke runs it on the UI thread and
			// the task completes with its bool result.
			return Task.Run(() => Application.Current.Dispatcher.Invoke(ValidateAndMoveToNextPage));
		}

		private bool IsCalendarInEditedTimeline(OutlookCalendarModelItem arg)
		{
			return ((OutlookCalendarTimeline)State.EditedTimeline).OutlookCalendars.Any(x => x.OutlookCalendarId == arg.OutlookCalendarFolder.Id);
		}

		/// <summary>
		/// A calendar already stored in the edited timeline keeps its colour, and any other gets
		/// RGB(70, 180, 240); two stored entries with the same Id make SingleOrDefault throw, which
		/// MoveToNextPage catches into Error.
		/// </summary>
		private int GetTimelineColorScheme(string timelineId)
		{
			bool isEditMode = State.EditedTimeline != null;

			var oldEvent = isEditMode
				? ((OutlookCalendarTimeline)State.EditedTimeline).OutlookCalendars.SingleOrDefault(x => x.OutlookCalendarId == timelineId)
				: null;

			return oldEvent != null
				? oldEvent.Color
				: ColorHelper.RgbValuesToColor(70, 180, 240);
		}

		private bool ValidateAndMoveToNextPage()
		{
			// Empty or non-numeric text such as "abc" becomes "60", so the int.Parse in
			// MoveToNextPage gets an integer.
			if (string.IsNullOrEmpty(UpdateInterval) || !int.TryParse(UpdateInterval, out _))
				UpdateInterval = "60";

			if (MoveToNextPage())
				return true;

			// Error is set only when an exception was caught; with no calendar ticked it stays
			// unchanged.
			ConnectionStatusVisible = true;
			return false;
		}

		private bool MoveToNextPage()
		{
			try
			{
				bool isEditMode = State.EditedTimeline != null;

				List<OutlookCalendar> outlookCalendars =
					OutlookCalendars
						.Where(x => x.IsChecked)
						.Select(
							c => new OutlookCalendar
							{
								Name = c.OutlookCalendarFolder.Name,
								OutlookCalendarId = c.OutlookCalendarFolder.Id,
								Color = GetTimelineColorScheme(c.OutlookCalendarFolder.Id),
							}).ToList();

				// With no ticked calendars the page stays put without recording an Error.
				if (outlookCalendars.Count == 0)
					return false;

				OutlookCalendarTimeline timeline;
				if (!isEditMode)
				{
					// A new timeline is created only outside edit mode; in edit mode the existing
					// object is changed in place.
					timeline = (OutlookCalendarTimeline)_timelineFactory.Create(OutlookCalendarTimeline.TypeId, OutlookCalendarTimeline.TypeId);
					timeline.SourceTypeName = OutlookCalendarTimeline.TypeId;
				}
				else
					timeline = (OutlookCalendarTimeline)State.EditedTimeline;

				timeline.DisplayName = !string.IsNullOrEmpty(Title) ? Title : Translation.Current[Translations.NewTimelineDefaultTitle];
				timeline.UpdateInterval =
					TimeSpan.FromSeconds(string.IsNullOrEmpty(UpdateInterval) ? 60 : int.Parse(UpdateInterval));
				timeline.OutlookCalendars = outlookCalendars;
				timeline.UseCategories = UseCategories;
				timeline.SourceAddress = "";

				// Imports events from today's midnight to tomorrow's midnight, adjusted by the
				// day-start shift. The result is not used here. If it throws, the catch skips
				// adding or updating, but an edited timeline already holds the new settings.
				OutlookCalendarImporter.GetEvents(
					outlookCalendars, UseCategories, () => _timelineEntityFactory.Create<Group>(timeline), () => _timelineEntityFactory.Create<Activity>(timeline),
					Clock.Now().Date, Clock.Now().AddDays(1).Date, _globalAppSettings.GetSnapshot().GetDayStartShiftAsTimeSpan());

				// The first wizard pass adds the timeline and an edit replaces the existing one.
				if (State.EditedTimeline == null)
					State.AddTimeline(timeline);
				else
					State.UpdateTimeline(timeline);

				return true;
			}
			catch (Exception e)
			{
				// The exception is kept for the view to show, and the page reports failure.
				Error = e;
			}

			return false;
		}

		public override WizardModel<TimelineEditorWizardState> GetNextPage()
		{
			return null;
		}

		public override bool IsLastPage => true;
	}
}
