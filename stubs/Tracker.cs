// Stand-in for the tracker, the host application that loads the document plug-ins: only the
// types and members that the plug-ins call, plus a registry that keeps what they register.
using System;
using System.Collections.Generic;
using System.Linq;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;

namespace Finkit.ManicTime.Shared.Plugins
{
	public interface IServiceRegistry
	{
		void RegisterInstance<T>(T instance);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PluginAttribute : Attribute
	{
	}

	/// <summary>
	/// Keeps every registered instance under the type it was registered as.
	/// </summary>
	public class ServiceRegistry : IServiceRegistry
	{
		private readonly List<KeyValuePair<Type, object>> registered = new List<KeyValuePair<Type, object>>();

		public void RegisterInstance<T>(T instance)
		{
			registered.Add(new KeyValuePair<Type, object>(typeof(T), instance));
		}

		public IEnumerable<T> GetAll<T>()
		{
			return registered.Where(r => r.Key == typeof(T)).Select(r => (T)r.Value);
		}
	}
}

namespace Finkit.ManicTime.Common.Win32
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// Reads a property late-bound; null for a null object.
		/// </summary>
		public static object GetPropertyValue(this object target, string propertyName)
		{
			return target?.GetType().GetProperty(propertyName).GetValue(target);
		}
	}
}

namespace Finkit.ManicTime.Common.Win32.COM
{
	public static class RunDocument
	{
		/// <summary>
		/// This machine has no COM running object table, so nothing is ever found.
		/// </summary>
		public static object GetRunningObjectByProcessName(string processName)
		{
			return null;
		}
	}
}

namespace ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking
{
	public interface IDocumentRetreiver
	{
		DocumentInfo GetDocument(ApplicationInfo application);
	}

	public enum DocumentCacheOption
	{
		ValueChanged,
		ExpireWhenDocumentNoLongerExists
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class DocumentRetreiverAttribute : Attribute
	{
		public DocumentCacheOption DocumentCacheOption { get; set; }
	}

	public class ActiveProcess
	{
		public string Name { get; set; }
		public string ProductName { get; set; }
		public int? MajorVersion { get; set; }
	}

	public class ApplicationInfo
	{
		public string Filename { get; set; }
		public ActiveProcess Process { get; set; }
		public IntPtr WindowHandle { get; set; }
	}

	public class DocumentInfo
	{
		public string DocumentIdentifier { get; set; }
		public string Document { get; set; }
		public string Project { get; set; }
		public string Title { get; set; }
		public string Domain { get; set; }
		public string Url { get; set; }
	}

	public enum ApplicationStatus
	{
		Normal,
		NotResponding
	}

	public interface IApplicationStatusProvider
	{
		ApplicationStatus? GetApplicationStatus(ActiveProcess process, IntPtr windowHandle);
	}
}

namespace ManicTime.Client.Tracker.Win.EventTracking.Publishers.ApplicationTracking.Handlers.DocumentTracking
{
	public abstract class DocumentRetreiverBase : IDocumentRetreiver
	{
		public DocumentInfo GetDocument(ApplicationInfo application)
		{
			return CheckForProcess(application) ? GetDocumentInfo(application) : null;
		}

		protected abstract bool CheckForProcess(ApplicationInfo application);

		protected abstract DocumentInfo GetDocumentInfo(ApplicationInfo application);
	}
}
