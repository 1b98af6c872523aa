// Stand-in for the DevExpress MVVM library: the service container, written from GaldeDex's callers.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    public interface IServiceContainer
    {
        void RegisterService(object service);
        void RegisterService(string key, object service);
        void UnregisterService(object service);
        T GetService<T>() where T : class;
        T GetService<T>(string key) where T : class;
    }

    /// <summary>
    /// Services by optional key. A view model's container falls back to its parent view model's
    /// container and finally to Default.
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        public static IServiceContainer Default { get; } = new ServiceContainer(null);

        private readonly object owner;
        private readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        public ServiceContainer(object owner)
        {
            this.owner = owner;
        }

        public void RegisterService(object service)
        {
            RegisterService(null, service);
        }

        public void RegisterService(string key, object service)
        {
            if (string.IsNullOrEmpty(key)) key = null;
            lock (entries)
            {
                entries.RemoveAll(e => e.Value == service || (key != null && e.Key == key));
                entries.Add(new KeyValuePair<string, object>(key, service));
            }
        }

        public void UnregisterService(object service)
        {
            lock (entries) entries.RemoveAll(e => e.Value == service);
        }

        public T GetService<T>() where T : class
        {
            return GetService<T>(null);
        }

        public T GetService<T>(string key) where T : class
        {
            // Each container once, should view models name each other as parents.
            var seen = new HashSet<ServiceContainer>();
            for (ServiceContainer container = this; container != null && seen.Add(container); container = container.Parent)
            {
                T found = container.FindLocal<T>(string.IsNullOrEmpty(key) ? null : key);
                if (found != null) return found;
            }
            return null;
        }

        private T FindLocal<T>(string key) where T : class
        {
            lock (entries)
            {
                if (key != null)
                    return entries.Where(e => e.Key == key).Select(e => e.Value as T).FirstOrDefault(s => s != null);
                // Unkeyed lookups prefer services registered without a key.
                return entries.Where(e => e.Key == null).Select(e => e.Value as T).FirstOrDefault(s => s != null)
                    ?? entries.Select(e => e.Value as T).FirstOrDefault(s => s != null);
            }
        }

        private ServiceContainer Parent
        {
            get
            {
                if (owner == null) return null;
                var parent = ((owner as ISupportParentViewModel)?.ParentViewModel as ISupportServices)?.ServiceContainer as ServiceContainer;
                return parent ?? Default as ServiceContainer;
            }
        }
    }
}
