/*
 * Reports the file that is active in a running Inventor instance as the current document for
 * application tracking. CheckForProcess limits the retriever to processes whose executable file
 * name is Inventor.exe, and GetDocumentInfo then asks the running application object for its
 * active document over COM and reads its full name. The full path becomes the identifier and the
 * name without extension the shown document. Every result carries the same fixed project label.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using ManicTime.Client.Tracker.Win.EventTracking.Publishers.ApplicationTracking.Handlers.DocumentTracking;
using Finkit.ManicTime.Common.Win32;
using Finkit.ManicTime.Common.Win32.COM;

namespace Plugins.AutoDeskInventor
{
    /// <summary>
    /// The cache option lets a cached result expire once the document it names no longer exists.
    /// </summary>
    [DocumentRetreiver(DocumentCacheOption = DocumentCacheOption.ExpireWhenDocumentNoLongerExists)]
    public class InventorRetriever : DocumentRetreiverBase
    {
        private const uint RpcServerCallRetryLater = 2147549450u;

        private readonly Dictionary<string, DocumentInfo> openDocuments = new Dictionary<string, DocumentInfo>();

        protected override bool CheckForProcess(ApplicationInfo application)
        {
            var applicationFilename = System.IO.Path.GetFileName(application.Filename);
            // Only the file name part is compared, ignoring case, so INVENTOR.EXE in any folder
            // matches.
            return string.Equals(applicationFilename, "Inventor.exe", StringComparison.OrdinalIgnoreCase);
        }

        protected override DocumentInfo GetDocumentInfo(ApplicationInfo application)
        {
            return GetOpenDocument();
        }

        private DocumentInfo GetOpenDocument()
        {
            object autodeskInventorAppObject = null;
            object activeDocument = null;

            try
            {
                // Find autodesk.Inventor.app process.
                autodeskInventorAppObject = RunDocument.GetRunningObjectByProcessName("Inventor");
                {
                    // Get the document that is active in the running instance.
                    activeDocument = autodeskInventorAppObject.GetPropertyValue("ActiveDocument");

                    // The cast assumes the property holds a string; a null value casts to null and
                    // takes the early return below.
                    var fullPath = (string)activeDocument.GetPropertyValue("FullDocumentName");

                    if (string.IsNullOrEmpty(fullPath))
                    {
                        // Without a path there is no identifier to report, so no document is
                        // returned.
                        return null;
                    }

                    // For a path ending in Bracket.ipt this gives Bracket, while the full path
                    // stays the identifier.
                    var filename = System.IO.Path.GetFileNameWithoutExtension(fullPath);

                    var documentInfo = new DocumentInfo();
                    documentInfo.DocumentIdentifier = fullPath;
                    documentInfo.Document = filename;
                    documentInfo.Project = "Autodesk Inventor";
                    return documentInfo;
                }
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so the active
                // document and the running application object are always released.
                if (activeDocument != null)
                {
                    Marshal.ReleaseComObject(activeDocument);
                }
                if (autodeskInventorAppObject != null)
                {
                    Marshal.ReleaseComObject(autodeskInventorAppObject);
                }
            }
        }

    }
}
