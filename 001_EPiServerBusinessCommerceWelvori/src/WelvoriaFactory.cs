/*
 * Keeps one process-wide settings object backed by a Dynamic Data Store. The first read of
 * Instance builds the factory under a lock. Building it updates an old store definition, then
 * loads the first stored settings record, or a new default if there is none. Callers change
 * Setting in place and call Save, which writes it back and then raises the static Changed event.
 */
using System;
using System.ComponentModel;
using System.Linq;
using EPiServer.Data.Dynamic;

namespace EPiServer.Business.Commerce.Welvoria
{
	public class WelvoriaFactory
	{
        private const string EventChanged = "Changed";
        private static EventHandlerList _eventList = new EventHandlerList();

        private static readonly object _syncRoot = new object();

        private static WelvoriaFactory _instance;


        private WelvoriaSettings _setting;

		public WelvoriaSettings Setting
		{
			get { return _setting; }
		}

		public static WelvoriaFactory Instance
        {
            get
            {
                // Double-checked locking: the outer check avoids taking the lock once the instance
                // exists, and the inner check stops two threads that both saw null from each
                // building a factory.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new WelvoriaFactory();
                        }
                    }
                }
                return _instance;
            }
        }

        private WelvoriaFactory()
        {
	        Initialize();
        }

		private static DynamicDataStore GetStore()
		{
			// Returns the existing store for the settings type, or creates it on first use.
			return DynamicDataStoreFactory.Instance.GetStore(typeof(WelvoriaSettings)) ?? DynamicDataStoreFactory.Instance.CreateStore(typeof(WelvoriaSettings));
		}

		private void Initialize()
		{
			UpdateToLatestVersion();

			var store = GetStore();
			// Only the first stored record is used; an empty store gives default settings that
			// stay unsaved until Save.
			_setting = store.LoadAll<WelvoriaSettings>().FirstOrDefault() ?? new WelvoriaSettings();
            store.Dispose();
		}

		private static void UpdateToLatestVersion()
		{
			var storeInfo = StoreDefinition.Get(typeof(WelvoriaSettings).FullName);
			// A definition below version 2 is remapped to the current type and committed before
			// loading; a missing definition is skipped.
			if (storeInfo != null && storeInfo.Version < 2)
			{
				storeInfo.Remap(typeof(WelvoriaSettings));
				storeInfo.CommitChanges();
			}
		}

        public void Save()
        {
            var store = GetStore();
            store.Save(_setting);
			// Raised only after store.Save returns, so a save that throws raises no event.
			OnChanged(EventArgs.Empty);
            store.Dispose();
        }

        public static event EventHandler Changed
        {
            add
            {
                _eventList.AddHandler(EventChanged, value);
            }
            remove
            {
                _eventList.RemoveHandler(EventChanged, value);
            }
        }

        protected virtual void OnChanged(EventArgs e)
        {
            // Null when no handler is subscribed under the key.
            var handler = _eventList[EventChanged] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
