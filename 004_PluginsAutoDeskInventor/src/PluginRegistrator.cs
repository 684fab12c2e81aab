/*
 * Registers a single InventorRetriever instance as the document retriever service when the plugin
 * is loaded.
 */
using Finkit.ManicTime.Shared.Plugins;

namespace Plugins.AutoDeskInventor
{
    [PluginAttribute]
    public class PluginRegistrator
    {
        public PluginRegistrator(IServiceRegistry serviceRegistry)
        {
            serviceRegistry.RegisterInstance<ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking.IDocumentRetreiver>(new InventorRetriever());
        }
    }
}
