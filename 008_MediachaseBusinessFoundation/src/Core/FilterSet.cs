/*
 * Lists and loads named filter sets for a meta class from two sources: system sets read from XML
 * files under "Filters" that FileResolver returns for a Selector built from the class name and an
 * id, and per-user sets stored as mcweb_FilterSetRow rows whose XSFilters column holds a
 * serialized FilterElementCollection. FilterSetInfo describes one set, with IsSystem true for file
 * sets and false for rows. The user-aware overloads query rows by MetaClassName and UserId and
 * either append the file results or fall back to them. Save replaces a user's set by deleting any
 * row with the same class, user and id before writing the new one.
 */
using Mediachase.BusinessFoundation.Core.Database;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Mediachase.BusinessFoundation.Core
{
    /// <summary>
    /// Both GetInfoList overloads produce these; Id is the file-name suffix for system sets and the
    /// row Id for user sets.
    /// </summary>
    public class FilterSetInfo
    {
        string _className;
        string _id;
        string _name;
        bool _isSystem;

        /// <summary>
        /// Leaves ClassName, Id and Name null and IsSystem false until the setters run.
        /// </summary>
        public FilterSetInfo() { }

        public FilterSetInfo(string className, string id, string name, bool isSystem)
        {
            if (className == null)
                throw new ArgumentNullException("className");
            if (id == null)
                throw new ArgumentNullException("id");
            if (name == null)
                throw new ArgumentNullException("name");

            this.ClassName = className;
            this.Id = id;
            this.Name = name;
            this.IsSystem = isSystem;
        }

        /// <summary>
        /// Name of the meta class
        /// </summary>
        public string ClassName
        {
            get
            {
                return _className;
            }
            set
            {
                _className = value;
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public bool IsSystem
        {
            get
            {
                return _isSystem;
            }
            set
            {
                _isSystem = value;
            }
        }
    }

    public static class FilterSet
    {
        #region GetAllSingleSelector
        /// <summary>
        /// Passes "@" as the id; GetInfoList and InfoIsSystem use this overload to enumerate the
        /// class's system filter files.
        /// </summary>
        static FileDescriptor[] GetFilesSingleSelector(string className)
        {
            return GetFilesSingleSelector(className, "@");
        }

        static FileDescriptor[] GetFilesSingleSelector(string className, string id)
        {
            if (className == null)
                throw new ArgumentNullException("className");

            if (id == null)
                throw new ArgumentNullException("id");

            Selector selector = new Selector(className, id);

            // Only *.xml files under "Filters" are considered; the order of the result matters to
            // GetFilters, which reads just the first entry.
            return FileResolver.GetFiles("Filters", "*.xml", selector);
        }
        #endregion

        /// <summary>
        /// Gets info list of the system filter sets of the class.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns></returns>
        public static FilterSetInfo[] GetInfoList(string className)
        {
            if (className == null)
                throw new ArgumentNullException("className");

            // Scan file templates
            List<FilterSetInfo> result = new List<FilterSetInfo>();

            // Each returned file is parsed in full; a file without a
            // Filters/FilterElementCollection node is skipped rather than failing the call.
            foreach (FileDescriptor file in GetFilesSingleSelector(className))
            {
                XmlDocument xdoc = new XmlDocument();
                // A null XmlResolver stops the loader from fetching external DTDs or entities that
                // the file refers to.
                xdoc.XmlResolver = null;
                xdoc.Load(file.FilePath);
                XmlNode filterNode = xdoc.SelectSingleNode("Filters/FilterElementCollection");
                if (filterNode != null)
                {
                    // The id is the text after the last dot of the file name, e.g. "Task.Open"
                    // gives "Open"; with no dot, LastIndexOf returns -1 and the whole name becomes
                    // the id.
                    string id = file.FileNameWithoutExtension.Substring(file.FileNameWithoutExtension.LastIndexOf('.') + 1);
                    // A collection node with no name attribute makes Attributes["name"] null, so
                    // this line throws for that file.
                    string Name = filterNode.Attributes["name"].Value;
                    result.Add(new FilterSetInfo(className, id, Name, true));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Gets the filters.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public static FilterElementCollection GetFilters(string className, string id)
        {
            if (className == null)
                throw new ArgumentNullException("className");
            if (id == null)
                throw new ArgumentNullException("id");

            // Stays null when no file matches, and that null is what the caller receives.
            FilterElementCollection filters = null;

            FileDescriptor[] files = GetFilesSingleSelector(className, id);

            if (files.Length > 0)
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                // Only the first matching file is read; any further matches are ignored.
                xdoc.Load(files[0].FilePath);
                string type = "ArrayOfFilterElement";
                XmlNode prologue = xdoc.SelectSingleNode("Filters/FilterElementCollection");
                // The element is renamed so the XML carries the root name ArrayOfFilterElement for
                // the deserializer; Replace works on the whole string, so every occurrence
                // changes, closing tag included, and a file with no such node leaves prologue null
                // and this line throws.
                string xml = prologue.OuterXml.Replace("FilterElementCollection", type);
                filters = McXmlSerializer.GetObject<FilterElementCollection>(xml);
            }

            return filters;
        }


        #region Profile Filter Set

        /// <summary>
        /// Returns the system sets first, then the user's rows with IsSystem false; a row whose id
        /// equals a system id yields two entries with that id.
        /// </summary>
        public static FilterSetInfo[] GetInfoList(string className, int userId)
        {
            if (className == null)
                throw new ArgumentNullException("className");

            List<FilterSetInfo> ret = new List<FilterSetInfo>();
            ret.AddRange(GetInfoList(className));

            List<FilterElement> filters = new List<FilterElement>();
            filters.Add(FilterElement.EqualElement("MetaClassName", className));
            filters.Add(FilterElement.EqualElement("UserId", userId));

            // Rows are selected by equality on both MetaClassName and UserId.
            foreach (mcweb_FilterSetRow row in mcweb_FilterSetRow.List(filters.ToArray()))
            {
                ret.Add(new FilterSetInfo(className, row.Id, row.Name, false));
            }

            return ret.ToArray();
        }

        /// <summary>
        /// A user's saved set takes precedence: the row with matching class, user and id is
        /// deserialized from XSFilters, and only when none exists does the lookup fall back to the
        /// system file with that id, which may return null.
        /// </summary>
        public static FilterElementCollection GetFilters(string className, string id, int userId)
        {
            if (className == null)
                throw new ArgumentNullException("className");
            if (id == null)
                throw new ArgumentNullException("id");

            List<FilterElement> filters = new List<FilterElement>();
            filters.Add(FilterElement.EqualElement("MetaClassName", className));
            filters.Add(FilterElement.EqualElement("UserId", userId));
            filters.Add(FilterElement.EqualElement("Id", id));

            mcweb_FilterSetRow[] rows = mcweb_FilterSetRow.List(filters.ToArray());

            // If more than one row matches, only the first is deserialized.
            if (rows.Length > 0)
                return McXmlSerializer.GetObject<FilterElementCollection>(rows[0].XSFilters);

            //try get by system filter
            return GetFilters(className, id);
        }

        /// <summary>
        /// Creates a set under a fresh id, a GUID in "N" format (32 hex digits, no hyphens), and
        /// returns that id for later GetFilters or Delete calls.
        /// </summary>
        public static string Save(string className, int userId, string name, FilterElementCollection filters)
        {
            string id = Guid.NewGuid().ToString("N");
            Save(className, userId, id, name, filters);
            return id;
        }

        public static void Save(string className, int userId, string id, string name, FilterElementCollection filters)
        {
            if (className == null) throw new ArgumentNullException("className");
            if (id == null) throw new ArgumentNullException("id");
            if (name == null) throw new ArgumentNullException("name");
            if (filters == null) throw new ArgumentNullException("filters");

            // Delete and the write both run inside this scope, and Commit is reached only after
            // row.Update returns; an exception skips Commit before the scope is disposed.
            using (SqlTransactionScope ssc = SqlContext.Current.BeginTransaction())
            {
                // Removing any existing row first makes saving under an existing id replace that
                // set instead of adding a second row.
                Delete(className, userId, id);

                mcweb_FilterSetRow row = new mcweb_FilterSetRow();
                row.UserId = userId;
                row.MetaClassName = className;
                row.Name = name;
                row.Id = id;
                // Stored as the serialized XML string, the same form GetFilters reads back from
                // XSFilters.
                row.XSFilters = McXmlSerializer.GetString<FilterElementCollection>(filters);
                row.Update();

                ssc.Commit();
            }
        }

        /// <summary>
        /// Removes every row matching class, user and id; when nothing matches the loop simply does
        /// nothing, and system file sets are never touched.
        /// </summary>
        public static void Delete(string className, int userId, string id)
        {
            if (className == null)
                throw new ArgumentNullException("className");
            if (id == null)
                throw new ArgumentNullException("id");

            List<FilterElement> filters = new List<FilterElement>();
            filters.Add(FilterElement.EqualElement("MetaClassName", className));
            filters.Add(FilterElement.EqualElement("UserId", userId));
            filters.Add(FilterElement.EqualElement("Id", id));

            foreach (mcweb_FilterSetRow row in mcweb_FilterSetRow.List(filters.ToArray()))
            {
                row.Delete();
            }
        }

        /// <summary>
        /// Removes all of the user's rows for the class, leaving system file sets in place.
        /// </summary>
        public static void DeleteAll(string className, int userId)
        {
            if (className == null)
                throw new ArgumentNullException("className");

            List<FilterElement> filters = new List<FilterElement>();
            filters.Add(FilterElement.EqualElement("MetaClassName", className));
            filters.Add(FilterElement.EqualElement("UserId", userId));

            foreach (mcweb_FilterSetRow row in mcweb_FilterSetRow.List(filters.ToArray()))
            {
                row.Delete();
            }
        }
        #endregion

        /// <summary>
        /// Rescans and parses the class's filter files on each call and compares ids against them
        /// only; user row ids are not consulted, so a user set never counts as system here.
        /// </summary>
        public static bool InfoIsSystem(string className, string id)
        {
            if (className == null)
                throw new ArgumentNullException("className");

            foreach (FilterSetInfo si in GetInfoList(className))
            {
                if (si.Id == id)
                    return true;
            }
            return false;
        }

    }
}
