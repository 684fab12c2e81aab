using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Oblatix.ManicTime.Plugins.Activities;
using Oblatix.ManicTime.Plugins.Groups;

namespace ClientPlugins.Timelines.OutlookCalendar
{
	public static class OutlookCalendarImporter
	{
		/// <summary>
		/// Every folder of the profile, in every store and at any depth, that holds appointments.
		/// </summary>
		public static List<OutlookCalendarFolder> GetAllCalendarFolders()
		{
			var folders = new List<OutlookCalendarFolder>();
			foreach (Store store in new Application().GetNamespace("MAPI").Stores)
				AddCalendarFolders(store.GetRootFolder(), folders);
			return folders;
		}

		private static void AddCalendarFolders(MAPIFolder folder, List<OutlookCalendarFolder> folders)
		{
			if (folder.DefaultItemType == OlItemType.olAppointmentItem)
				folders.Add(new OutlookCalendarFolder { Id = folder.EntryID, Name = folder.Name });

			foreach (MAPIFolder child in folder.Folders)
				AddCalendarFolders(child, folders);
		}

		/// <summary>
		/// The appointments that overlap [from, to), both moved by the day start shift, as
		/// activities. They are grouped by calendar or, with useCategories, by each of their
		/// categories; an appointment without a category stays in its calendar's group. Groups are
		/// shared by name.
		/// </summary>
		public static List<Activity> GetEvents(List<OutlookCalendar> calendars, bool useCategories,
			Func<Group> createGroup, Func<Activity> createActivity, DateTime from, DateTime to, TimeSpan dayStartShift)
		{
			DateTime start = from + dayStartShift;
			DateTime end = to + dayStartShift;
			NameSpace session = new Application().GetNamespace("MAPI");
			var groups = new Dictionary<string, Group>();
			var activities = new List<Activity>();

			foreach (OutlookCalendar calendar in calendars)
			{
				foreach (object item in session.GetFolderFromID(calendar.OutlookCalendarId).Items)
				{
					if (!(item is AppointmentItem appointment) || appointment.Start >= end || appointment.End <= start)
						continue;

					string[] groupNames = useCategories
						? (appointment.Categories ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToArray()
						: new string[0];
					if (groupNames.Length == 0)
						groupNames = new[] { calendar.Name };

					foreach (string groupName in groupNames)
					{
						if (!groups.TryGetValue(groupName, out Group group))
						{
							group = createGroup();
							group.Name = groupName;
							group.Color = calendar.Color;
							groups.Add(groupName, group);
						}

						Activity activity = createActivity();
						activity.Name = appointment.Subject;
						activity.StartTime = appointment.Start;
						activity.EndTime = appointment.End;
						activity.Group = group;
						activities.Add(activity);
					}
				}
			}

			return activities;
		}
	}
}
