// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): Outlook and its interop
// assembly can't be had here. The profile's stores, folders and appointments are held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlItemType
	{
		olMailItem = 0,
		olAppointmentItem = 1
	}

	public class Application
	{
		/// <summary>
		/// The one profile that every Application opens.
		/// </summary>
		public static NameSpace Profile { get; } = new NameSpace();

		/// <summary>
		/// The type argument is ignored here, while Outlook accepts only "MAPI".
		/// </summary>
		public NameSpace GetNamespace(string type) => Profile;
	}

	public class NameSpace
	{
		public List<Store> Stores { get; } = new List<Store>();

		public MAPIFolder GetFolderFromID(string entryId)
		{
			return Stores.Select(s => s.GetRootFolder().Find(entryId)).FirstOrDefault(f => f != null)
				?? throw new COMException("The folder " + entryId + " was not found.");
		}
	}

	public class Store
	{
		private readonly MAPIFolder root;

		public Store(MAPIFolder root)
		{
			this.root = root;
		}

		public MAPIFolder GetRootFolder() => root;
	}

	public class MAPIFolder
	{
		public MAPIFolder(string name, OlItemType defaultItemType, params MAPIFolder[] folders)
		{
			Name = name;
			DefaultItemType = defaultItemType;
			Folders = folders.ToList();
		}

		public string EntryID { get; } = Guid.NewGuid().ToString("N");
		public string Name { get; }
		public OlItemType DefaultItemType { get; }
		public List<MAPIFolder> Folders { get; }
		public List<object> Items { get; } = new List<object>();

		internal MAPIFolder Find(string entryId)
		{
			return EntryID == entryId ? this : Folders.Select(f => f.Find(entryId)).FirstOrDefault(f => f != null);
		}
	}

	public class AppointmentItem
	{
		public string Subject { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public string Categories { get; set; }
	}
}
