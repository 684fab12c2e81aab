using System;
using System.Collections.Generic;
using System.Linq;
using ClientPlugins.Timelines.OutlookCalendar;
using ClientPlugins.Timelines.OutlookCalendar.Wizard;
using Microsoft.Office.Interop.Outlook;
using Oblatix.ManicTime.Client.Views;
using Oblatix.ManicTime.Common.Core;
using Oblatix.ManicTime.Plugins;
using Oblatix.ManicTime.Plugins.Activities;
using Oblatix.ManicTime.Plugins.Groups;
using Oblatix.ManicTime.Shared.AppSettings;
using Xunit;

public class OutlookCalendarTests
{
	readonly MAPIFolder calendar = new MAPIFolder("Calendar", OlItemType.olAppointmentItem);

	/// <summary>
	/// xUnit makes a new instance per test. Clearing the static profile keeps one test's stores out
	/// of the next.
	/// </summary>
	public OutlookCalendarTests()
	{
		Application.Profile.Stores.Clear();
		Application.Profile.Stores.Add(new Store(new MAPIFolder("Mailbox", OlItemType.olMailItem, calendar, new MAPIFolder("Inbox", OlItemType.olMailItem))));
	}

	AddOutlookCalendarSourceTimelineViewModel LoadPage(Oblatix.ManicTime.Plugins.Timelines.Timeline edited)
	{
		var page = new AddOutlookCalendarSourceTimelineViewModel(new TimelineFactory(), new TimelineEntityFactory(), new GlobalAppSettings())
		{
			State = new TimelineEditorWizardState { EditedTimeline = edited }
		};
		page.OnViewLoaded(false);
		return page;
	}

	[Fact]
	public void ThePageListsTheProfilesCalendarsAndShowsTheEditedTimeline()
	{
		// With no edited timeline, the profile's only calendar folder is listed and checked.
		Assert.True(LoadPage(null).OutlookCalendars.Single().IsChecked);

		var team = new MAPIFolder("Team", OlItemType.olAppointmentItem);
		calendar.Folders.Add(new MAPIFolder("Birthdays", OlItemType.olAppointmentItem));
		Application.Profile.Stores.Add(new Store(new MAPIFolder("Archive", OlItemType.olMailItem, new MAPIFolder("Old", OlItemType.olMailItem, team))));
		var timeline = new OutlookCalendarTimeline
		{
			DisplayName = "Meetings",
			UpdateInterval = TimeSpan.FromMinutes(5),
			UseCategories = false,
			OutlookCalendars = new List<OutlookCalendar> { new OutlookCalendar { OutlookCalendarId = team.EntryID } }
		};

		var page = LoadPage(timeline);
		// Calendar folders are found at any depth in every store, in store order then depth-first.
		// Mail folders are skipped.
		Assert.Equal(new[] { "Calendar", "Birthdays", "Team" }, page.OutlookCalendars.Select(c => c.OutlookCalendarFolder.Name));
		// An edited timeline checks only its own calendars, matched by EntryID.
		Assert.Equal(new[] { "Team" }, page.OutlookCalendars.Where(c => c.IsChecked).Select(c => c.OutlookCalendarFolder.Name));
		Assert.True(page.MultipleCalendars);
		Assert.Equal("Meetings", page.Title);
		Assert.Equal("300", page.UpdateInterval);
		Assert.False(page.UseCategories);
	}

	[Fact]
	public void GetEventsGroupsTheShiftedDaysAppointmentsByCalendarOrCategory()
	{
		var day = new DateTime(2026, 12, 14);
		calendar.Items.Add(new AppointmentItem { Subject = "Before", Start = day.AddHours(1), End = day.AddHours(2), Categories = "Red" });
		calendar.Items.Add(new AppointmentItem { Subject = "Review", Start = day.AddHours(5), End = day.AddHours(6), Categories = "Red; Blue" });
		calendar.Items.Add(new AppointmentItem { Subject = "Late", Start = day.AddHours(27), End = day.AddHours(28) });
		calendar.Items.Add(new AppointmentItem { Subject = "After", Start = day.AddHours(28), End = day.AddHours(29) });
		var calendars = new List<OutlookCalendar> { new OutlookCalendar { Name = "Calendar", OutlookCalendarId = calendar.EntryID, Color = 42 } };

		// A 4-hour shift makes the day run from 04:00 to 04:00 the next day. "Before" (01:00)
		// falls outside, and so does "After", which starts at the end. "Late" (03:00 next day)
		// falls inside.
		List<Activity> Events(bool useCategories) => OutlookCalendarImporter.GetEvents(calendars, useCategories,
			() => new Group(), () => new Activity(), day, day.AddDays(1), TimeSpan.FromHours(4));

		var byCalendar = Events(false);
		Assert.Equal(new[] { "Review", "Late" }, byCalendar.Select(a => a.Name));
		// Activities keep the appointment's own times, unshifted.
		Assert.Equal(day.AddHours(27), byCalendar[1].StartTime);
		// One group per calendar, shared by its activities, with the calendar's name and color.
		Assert.Same(byCalendar[0].Group, byCalendar[1].Group);
		Assert.Equal("Calendar", byCalendar[0].Group.Name);
		Assert.Equal(42, byCalendar[0].Group.Color);

		var byCategory = Events(true);
		// By category, "Red; Blue" yields one activity per category. An appointment with no
		// categories falls back to the calendar's name.
		Assert.Equal(new[] { "Review/Red", "Review/Blue", "Late/Calendar" }, byCategory.Select(a => a.Name + "/" + a.Group.Name));
	}
}
