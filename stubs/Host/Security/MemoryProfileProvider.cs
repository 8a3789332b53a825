// Stands in for the site's profile provider (ASP.NET's SQL profile provider over tables that the database stand-in does
// not have): each user's profile values, visitors' under their anonymous id, are kept in memory while the site runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Web.Profile;

namespace EPiServer.Security
{
    public class MemoryProfileProvider : ProfileProvider
    {
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, object>> Profiles =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        public override string ApplicationName { get; set; }

        public override void Initialize(string name, NameValueCollection config)
        {
            ApplicationName = config?["applicationName"] ?? "/";
            config?.Remove("applicationName");
            base.Initialize(name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            ConcurrentDictionary<string, object> values;
            Profiles.TryGetValue(Key(context), out values);
            var result = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                var value = new SettingsPropertyValue(property);
                object stored;
                if (values != null && values.TryGetValue(property.Name, out stored))
                {
                    value.PropertyValue = stored;
                    value.IsDirty = false;
                }
                result.Add(value);
            }
            return result;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            var values = Profiles.GetOrAdd(Key(context), _ => new ConcurrentDictionary<string, object>());
            foreach (SettingsPropertyValue value in collection)
            {
                if (value.IsDirty)
                {
                    values[value.Name] = value.PropertyValue;
                }
            }
        }

        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            var result = new ProfileInfoCollection();
            foreach (var key in Profiles.Keys.Where(k => k.StartsWith(ApplicationName + "|", StringComparison.OrdinalIgnoreCase)))
            {
                string userName = key.Substring(ApplicationName.Length + 1);
                if (string.Equals(userName, usernameToMatch, StringComparison.OrdinalIgnoreCase))
                {
                    result.Add(new ProfileInfo(userName, false, DateTime.UtcNow, DateTime.UtcNow, 0));
                }
            }
            totalRecords = result.Count;
            return result;
        }

        public override int DeleteProfiles(string[] usernames)
        {
            ConcurrentDictionary<string, object> removed;
            return usernames.Count(userName => Profiles.TryRemove(ApplicationName + "|" + userName, out removed));
        }

        public override int DeleteProfiles(ProfileInfoCollection profiles)
        {
            return DeleteProfiles(profiles.Cast<ProfileInfo>().Select(p => p.UserName).ToArray());
        }

        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate)
        {
            throw new NotSupportedException();
        }

        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate)
        {
            throw new NotSupportedException();
        }

        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords)
        {
            throw new NotSupportedException();
        }

        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
        {
            throw new NotSupportedException();
        }

        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
        {
            throw new NotSupportedException();
        }

        private string Key(SettingsContext context)
        {
            return ApplicationName + "|" + (string)context["UserName"];
        }
    }
}
