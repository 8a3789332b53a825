/*
 * Builds per-language MetaObject sets from the MetaData XML of an imported catalog entry or node,
 * and saves them in one batch. ReadEntryMetaData and ReadNodeMetaData load the stored objects for
 * the catalog languages. They then apply each MetaField's Data or FileData element to the object
 * of its language, creating objects for languages not yet stored. Finally they settle
 * Epi_IsPublished, Epi_StartPublish and Epi_StopPublish from the row's active flag and dates.
 * Values are converted by field type: files are read from the import folder, multi-value items are
 * matched against or added to the field's dictionary, and simple values are parsed in the
 * element's language. AcceptChanges hands the collected objects to the repository's UpdateBatch.
 */
namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using EPiServer.Security;
    using Mediachase.Commerce.Catalog.Dto;
    using Mediachase.Data.Provider;
    using Mediachase.MetaDataPlus;
    using Mediachase.MetaDataPlus.Configurator;
    using Mediachase.MetaDataPlus.Internal;

    /// <summary>
    /// Defines the <see cref="MetaDataReader" />.
    /// </summary>
    internal class MetaDataReader
    {
        /// <summary>
        /// Loads the stored meta objects per language, and saves the batch in AcceptChanges.
        /// </summary>
        private readonly CatalogMetaObjectRepository _catalogMetaObjectRepository;
        /// <summary>
        /// Supplies the user name stamped as creator and modifier on meta objects created during
        /// import.
        /// </summary>
        private readonly IPrincipalAccessor _principalAccessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaDataReader"/> class.
        /// </summary>
        /// <param name="catalogMetaObjectRepository">The catalogMetaObjectRepository<see cref="CatalogMetaObjectRepository"/>.</param>
        /// <param name="principalAccessor">The principalAccessor<see cref="IPrincipalAccessor"/>.</param>
        public MetaDataReader(CatalogMetaObjectRepository catalogMetaObjectRepository, IPrincipalAccessor principalAccessor)
        {
            _catalogMetaObjectRepository = catalogMetaObjectRepository;
            _principalAccessor = principalAccessor;
        }

        /// <summary>
        /// The ReadEntryMetaData.
        /// </summary>
        /// <param name="xMetaData">The xMetaData<see cref="XElement"/>.</param>
        /// <param name="row">The row<see cref="CatalogEntryDto.CatalogEntryRow"/>.</param>
        /// <param name="context">The context<see cref="CatalogImportContext"/>.</param>
        /// <returns>The <see cref="Dictionary{string, MetaObject}"/>.</returns>
        public virtual Dictionary<string, MetaObject> ReadEntryMetaData(XElement xMetaData, CatalogEntryDto.CatalogEntryRow row, CatalogImportContext context)
        {
            // The class is looked up by the Name attribute of the XML's MetaClass element, not
            // taken from the row.
            var metaClass = this.LoadMetaClassByName(xMetaData.Element("MetaClass").Get("Name"));
                        
            // When no meta class has that name, the entry starts with no stored objects instead of
            // loading by class id.
            var metaObjects = metaClass != null ? this.LoadMetaObjects(context.CatalogLanguages, row.CatalogEntryId, metaClass.Id) : new Dictionary<string, MetaObject>();
            // Fills metaObjects in place and returns the languages whose XML carried a publish
            // field, so the next step knows where not to apply the row's values.
            var languagesWithImportedPublishStatus = this.ReadMetaFields(metaObjects, xMetaData.Elements("MetaFields"), row.CatalogEntryId, metaClass, context.SourceDirectory);

            // Must run after ReadMetaFields, since it needs both the language set and any objects
            // that step created.
            this.UpdateMetaObjectPublishProperties(metaObjects, languagesWithImportedPublishStatus, context.Overwrite, row.IsActive, row.StartDate, row.EndDate);

            return metaObjects;
        }

        /// <summary>
        /// The ReadNodeMetaData.
        /// </summary>
        /// <param name="xMetaData">The xMetaData<see cref="XElement"/>.</param>
        /// <param name="row">The row<see cref="CatalogNodeDto.CatalogNodeRow"/>.</param>
        /// <param name="context">The context<see cref="CatalogImportContext"/>.</param>
        /// <returns>The <see cref="Dictionary{string, MetaObject}"/>.</returns>
        public virtual Dictionary<string, MetaObject> ReadNodeMetaData(XElement xMetaData, CatalogNodeDto.CatalogNodeRow row, CatalogImportContext context)
        {
            // The named class is used only for its field definitions when reading values; stored
            // objects are loaded by the row's own MetaClassId.
            var metaClass = this.LoadMetaClassByName(xMetaData.Element("MetaClass").Get("Name"));
            // A missing result from the repository arrives here as an empty dictionary, so
            // languages can be added to it.
            var metaObjects = this.LoadMetaObjects(context.CatalogLanguages, row.CatalogNodeId, row.MetaClassId);
            var languagesWithImportedPublishStatus = this.ReadMetaFields(metaObjects, xMetaData.Elements("MetaFields"), row.CatalogNodeId, metaClass, context.SourceDirectory);

            this.UpdateMetaObjectPublishProperties(metaObjects, languagesWithImportedPublishStatus, context.Overwrite, row.IsActive, row.StartDate, row.EndDate);

            return metaObjects;
        }

        /// <summary>
        /// The AcceptChanges.
        /// </summary>
        /// <param name="metaObjects">The metaObjects<see cref="Dictionary{string, MetaObject}"/>.</param>
        public virtual void AcceptChanges(Dictionary<string, IList<MetaObject>> metaObjects)
        {
            // Copies into a dictionary with IEnumerable values, because a Dictionary of IList
            // values can't be passed where one of IEnumerable values is expected.
            var objects = new Dictionary<string, IEnumerable<MetaObject>>();

            foreach (var metaObject in metaObjects)
            {
                objects.Add(metaObject.Key, metaObject.Value);
            }

            _catalogMetaObjectRepository.UpdateBatch(objects, true);
        }

        /// <summary>
        /// The UpdateMetaObjectPublishProperties.
        /// </summary>
        /// <param name="metaObjects">The metaObjects<see cref="Dictionary{string, MetaObject}"/>.</param>
        /// <param name="languagesWithImportedPublishStatus">The languagesWithImportedPublishStatus<see cref="HashSet{string}"/>.</param>
        /// <param name="overwrite">The overwrite<see cref="bool"/>.</param>
        /// <param name="isActive">The isActive<see cref="bool"/>.</param>
        /// <param name="startDate">The startDate<see cref="DateTime"/>.</param>
        /// <param name="endDate">The endDate<see cref="DateTime"/>.</param>
        private void UpdateMetaObjectPublishProperties(Dictionary<string, MetaObject> metaObjects, HashSet<string> languagesWithImportedPublishStatus,
            bool overwrite, bool isActive, DateTime startDate, DateTime endDate)
        {
            foreach (var lang in metaObjects.Keys)
            {
                var metaObject = metaObjects[lang];

                // There are three cases per language. If the XML set any publish field, only the
                // fields still null get defaults: unpublished, the row start date and the row end
                // date. Otherwise, with overwrite, all three come from the row. Otherwise the
                // stored values stay. Example: XML sets only Epi_IsPublished=true for "en", so
                // "en" stays published, its start and stop take the row dates if null, and the
                // row's IsActive is ignored.
                if (languagesWithImportedPublishStatus.Contains(lang))
                {
                    metaObject["Epi_IsPublished"] = metaObject["Epi_IsPublished"] ?? false;
                    metaObject["Epi_StartPublish"] = metaObject["Epi_StartPublish"] ?? startDate;
                    metaObject["Epi_StopPublish"] = metaObject["Epi_StopPublish"] ?? endDate;
                }
                else if (overwrite)
                {
                    metaObject["Epi_IsPublished"] = isActive;
                    metaObject["Epi_StartPublish"] = startDate;
                    metaObject["Epi_StopPublish"] = endDate;
                }
            }
        }

        /// <summary>
        /// The LoadMetaClassIdByName.
        /// </summary>
        /// <param name="name">The name<see cref="string"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public virtual int LoadMetaClassIdByName(string name)
        {
            var metaClass = LoadMetaClassByName(name);
            // -1 signals that no meta class has that name.
            return metaClass?.Id ?? -1;
        }

        /// <summary>
        /// The LoadMetaClassByName.
        /// </summary>
        /// <param name="name">The name<see cref="string"/>.</param>
        /// <returns>The <see cref="MetaClass"/>.</returns>
        public virtual MetaClass LoadMetaClassByName(string name)
        {
            // Uses the shared CatalogContext.MetaDataContext, not a per-language clone as value
            // parsing does.
            return MetaClass.Load(CatalogContext.MetaDataContext, name);
        }

        /// <summary>
        /// The LoadMetaObjects.
        /// </summary>
        /// <param name="catalogLanguages">The catalogLanguages<see cref="IEnumerable{string}"/>.</param>
        /// <param name="objectId">The objectId<see cref="int"/>.</param>
        /// <param name="metaClassId">The metaClassId<see cref="int"/>.</param>
        /// <returns>The <see cref="Dictionary{string, MetaObject}"/>.</returns>
        public virtual Dictionary<string, MetaObject> LoadMetaObjects(IEnumerable<string> catalogLanguages, int objectId, int metaClassId)
        {
            return _catalogMetaObjectRepository.Load(objectId, metaClassId, catalogLanguages) ?? new Dictionary<string, MetaObject>();
        }

        /// <summary>
        /// The ReadMetaFields.
        /// </summary>
        /// <param name="metaObjects">The metaObjects<see cref="Dictionary{string, MetaObject}"/>.</param>
        /// <param name="xMetaFields">The xMetaFields<see cref="IEnumerable{XElement}"/>.</param>
        /// <param name="objectId">The objectId<see cref="int"/>.</param>
        /// <param name="metaClass">The metaClass<see cref="MetaClass"/>.</param>
        /// <param name="baseFilePath">The baseFilePath<see cref="string"/>.</param>
        /// <returns>The <see cref="HashSet{string}"/>.</returns>
        private HashSet<string> ReadMetaFields(Dictionary<string, MetaObject> metaObjects, IEnumerable<XElement> xMetaFields, int objectId, MetaClass metaClass, string baseFilePath)
        {
            // Collects each language for which any of the three publish fields was imported.
            var languagesWithImportedPublishStatus = new HashSet<string>();
            // MetaField elements without a Data or FileData child are dropped here, so they leave
            // stored values untouched.
            var fieldsWithValues = from xFields in xMetaFields.Elements("MetaField")
                                   where xFields.Element("Data") != null || xFields.Element("FileData") != null
                                   select xFields;
            foreach (var xField in fieldsWithValues)
            {
                string metaFieldName = xField.Get("Name");
                string metaFieldType = xField.Get("Type");
                // Field names are matched case-sensitively against the class's fields; a name the
                // class lacks is skipped without error.
                MetaField metaField = metaClass.MetaFields.FirstOrDefault(x => x.Name.Equals(metaFieldName));
                if (metaField == null)
                {
                    continue;
                }
                // One field can hold several Data or FileData children, one per language, and each
                // is applied to its own language's object.
                var xData = xField.Elements().Where(x => x.Name == "Data" || x.Name == "FileData");
                foreach (var x in xData)
                {
                    var language = x.GetAttribute("language");
                    // A value without a language attribute has no object to go to and is ignored.
                    if (language == null)
                    {
                        continue;
                    }
                    // A language present in the XML but not loaded gets a new object for this id.
                    // It is stamped with the current principal's name, or an empty string when
                    // there is no identity.
                    if (!metaObjects.ContainsKey(language))
                    {
                        string principalName = _principalAccessor.Principal.Identity != null ? _principalAccessor.Principal.Identity.Name : string.Empty;
                        metaObjects[language] = new MetaObject(metaClass, objectId)
                        {
                            CreatorId = principalName,
                            ModifierId = principalName
                        };
                    }
                    AssignMetaFieldValue(metaObjects[language], x, metaField, metaFieldName, metaFieldType, baseFilePath);
                    // The language is recorded even when the value turns out empty, because only
                    // the field name is checked.
                    if (!languagesWithImportedPublishStatus.Contains(language) && IsPublishStatusField(metaFieldName))
                    {
                        languagesWithImportedPublishStatus.Add(language);
                    }
                }
            }

            return languagesWithImportedPublishStatus;
        }

        /// <summary>
        /// The CreateMetaDataContext.
        /// </summary>
        /// <param name="language">The language<see cref="string"/>.</param>
        /// <returns>The <see cref="MetaDataContext"/>.</returns>
        private MetaDataContext CreateMetaDataContext(string language)
        {
            // The language is set on the clone, so the shared CatalogContext.MetaDataContext keeps
            // its own settings.
            var clone = CatalogContext.MetaDataContext.Clone();
            clone.UseCurrentThreadCulture = false;
            clone.Language = language;
            return clone;
        }

        /// <summary>
        /// The AssignMetaFieldValue.
        /// </summary>
        /// <param name="metaObject">The metaObject<see cref="MetaObject"/>.</param>
        /// <param name="xData">The xData<see cref="XElement"/>.</param>
        /// <param name="field">The field<see cref="MetaField"/>.</param>
        /// <param name="fieldName">The fieldName<see cref="string"/>.</param>
        /// <param name="fieldType">The fieldType<see cref="string"/>.</param>
        /// <param name="baseFilePath">The baseFilePath<see cref="string"/>.</param>
        private void AssignMetaFieldValue(MetaObject metaObject, XElement xData, MetaField field, string fieldName, string fieldType, string baseFilePath)
        {
            // The Type attribute must name a MetaDataType member exactly; otherwise Enum.Parse
            // throws and reading this object stops.
            var dataType = (MetaDataType)Enum.Parse(typeof(MetaDataType), fieldType);
            // Stays true only when the XML gave no usable value; together with AllowNulls it
            // decides whether the field is cleared at the end.
            bool valueIsEmpty = true;

            switch(dataType)
            {
                case MetaDataType.File:
                case MetaDataType.ImageFile:
                    // File fields never count as empty, so a zero-length file leaves the stored
                    // value in place rather than clearing it.
                    valueIsEmpty = false;
                    var metaFile = HandleFile(xData, baseFilePath);
                    if(metaFile != null)
                    {
                        metaObject[fieldName] = metaFile;
                    }
                    break;
                case MetaDataType.DictionaryMultiValue:
                case MetaDataType.EnumMultiValue:
                    // A self-closing element such as <Data/> counts as empty and can clear the
                    // field.
                    if (!xData.IsEmpty)
                    {
                        // Any Item element is enough to count as non-empty, even if none resolves
                        // to a dictionary item; the stored value is then kept.
                        if(xData.Elements("Item").Any())
                        {
                            valueIsEmpty = false;
                        }
                        var items = HandleMultiValue(metaObject, xData, field, fieldName);
                        // An empty result writes nothing, leaving the earlier value.
                        if (items.Any())
                        {
                            metaObject[fieldName] = items;
                        }
                    }
                    break;
                case MetaDataType.StringDictionary:
                    if (!xData.IsEmpty)
                    {
                        var dictionary = HandleDictionary(xData);
                        // Here emptiness follows the parsed dictionary, so an element with no Item
                        // children counts as empty.
                        if (dictionary.Count > 0)
                        {
                            valueIsEmpty = false;
                            metaObject[fieldName] = dictionary;
                        }
                    }
                    break;
                default:
                    // A missing or empty value attribute counts as empty, and no parse is
                    // attempted.
                    if (!string.IsNullOrEmpty(xData.GetAttribute("value")))
                    {
                        valueIsEmpty = false;
                        metaObject[fieldName] = HandleSimpleValue(field, xData);
                    }
                    break;
            }

            // Example: a field with AllowNulls and <Data language="en" value=""/> ends as null for
            // "en"; without AllowNulls the stored value stays.
            if (valueIsEmpty && field.AllowNulls)
            {
                metaObject[fieldName] = null;
            }
        }

        /// <summary>
        /// The HandleSimpleValue.
        /// </summary>
        /// <param name="field">The field<see cref="MetaField"/>.</param>
        /// <param name="xData">The xData<see cref="XElement"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        private object HandleSimpleValue(MetaField field, XElement xData)
        {
            // Parsing happens in a context set to the element's own language, so each language's
            // value is read for that language.
            var metaDataContext = CreateMetaDataContext(xData.GetAttribute("language"));
            return MetaDataTypes.ParseSimpleMetaFieldValue(metaDataContext, field, xData.GetAttribute("value"));
        }

        /// <summary>
        /// The HandleDictionary.
        /// </summary>
        /// <param name="xData">The xData<see cref="XElement"/>.</param>
        /// <returns>The <see cref="MetaStringDictionary"/>.</returns>
        private MetaStringDictionary HandleDictionary(XElement xData)
        {
            var dictionary = new MetaStringDictionary();
            // Each Item adds its key and value attributes as one pair.
            foreach (var xItem in xData.Elements("Item"))
            {
                dictionary.Add(
                    xItem.GetAttribute("key"),
                    xItem.GetAttribute("value"));
            }
            return dictionary;
        }

        /// <summary>
        /// The HandleFile.
        /// </summary>
        /// <param name="xData">The xData<see cref="XElement"/>.</param>
        /// <param name="baseFilePath">The baseFilePath<see cref="string"/>.</param>
        /// <returns>The <see cref="MetaFile"/>.</returns>
        private MetaFile HandleFile(XElement xData, string baseFilePath)
        {
            // DiskFileName is resolved inside the import folder first, so a name pointing outside
            // it throws before any file is opened; a missing file makes File.Open throw.
            using (var fs = File.Open(GetPathInBaseFolder(baseFilePath, xData.Get("DiskFileName")), FileMode.Open, FileAccess.Read))
            {
                // Length is cast to int, and the whole file is read into one buffer.
                var len = (int)fs.Length;
                var buffer = new byte[len];
                fs.Read(buffer, 0, len);

                // A zero-length file gives null, which AssignMetaFieldValue treats as nothing to
                // assign.
                return len == 0 ? null : new MetaFile
                {
                    Buffer = buffer,
                    ContentType = xData.Get("ContentType"),
                    Name = xData.Get("Name")
                };
            }
        }

        /// <summary>
        /// Resolves a file name against the import folder and ensures it stays inside that folder.
        /// </summary>
        /// <param name="baseFilePath">The baseFilePath<see cref="string"/>.</param>
        /// <param name="fileName">The fileName<see cref="string"/>.</param>
        /// <returns>The full path of the file.</returns>
        private static string GetPathInBaseFolder(string baseFilePath, string fileName)
        {
            // Combining with "." and taking the full path turns a relative or unnormalized folder
            // into an absolute one.
            var basePath = Path.GetFullPath(Path.Combine(baseFilePath, "."));
            // A trailing separator makes the prefix check match whole folder names. For a base of
            // C:\import, the file C:\import2\a.jpg would otherwise pass StartsWith.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            // GetFullPath collapses ".." segments, so "..\x.jpg" resolves above the folder and
            // fails the check; a rooted fileName replaces the base in Path.Combine and is caught
            // the same way.
            var fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
            {
                throw new InvalidOperationException($"The file '{fileName}' is outside the import folder.");
            }

            return fullPath;
        }

        /// <summary>
        /// The HandleMultiValue.
        /// </summary>
        /// <param name="metaObject">The metaObject<see cref="MetaObject"/>.</param>
        /// <param name="xData">The xData<see cref="XElement"/>.</param>
        /// <param name="field">The field<see cref="MetaField"/>.</param>
        /// <param name="fieldName">The fieldName<see cref="string"/>.</param>
        /// <returns>The <see cref="MetaDictionaryItem[]"/>.</returns>
        private MetaDictionaryItem[] HandleMultiValue(MetaObject metaObject, XElement xData, MetaField field, string fieldName)
        {
            // Dictionary items added below are created in the element's language.
            var fieldContext = CreateMetaDataContext(xData.GetAttribute("language"));
            var dictionaryItems = new List<MetaDictionaryItem>();
            foreach (var xItem in xData.Elements("Item"))
            {
                var value = xItem.GetAttribute("value");
                // Existing items match on Value ignoring case, so "red" reuses an item stored as
                // "Red" instead of adding a duplicate.
                var dictItem = field.Dictionary.Cast<MetaDictionaryItem>().FirstOrDefault(x => string.Compare(x.Value, value, StringComparison.OrdinalIgnoreCase) == 0);
                if (dictItem != null)
                {
                    dictionaryItems.Add(dictItem);
                    continue;
                }
                // Checked after the lookup, so an empty value can still match an existing item but
                // is never added as a new one.
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }

                // The value is passed as both of the first two arguments. A result of zero or less
                // gives no item id, and the value is skipped.
                var result = metaObject.MetaClass.MetaFields[fieldName].Dictionary.Add(value, value, null, null, fieldContext);
                if (result <= 0)
                {
                    continue;
                }

                // The item is read back by the returned id, so the array holds the stored
                // dictionary item.
                dictItem = metaObject.MetaClass.MetaFields[fieldName].Dictionary.GetItem(result);
                if (dictItem != null)
                {
                    dictionaryItems.Add(dictItem);
                }
            }
            // Example: a dictionary holding "Red" and Items "red", "Blue" and "" gives Red, plus a
            // newly added Blue if its add returns a positive id; "" is dropped.
            return dictionaryItems.ToArray();
        }

        /// <summary>
        /// The IsPublishStatusField.
        /// </summary>
        /// <param name="metaFieldName">The metaFieldName<see cref="string"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        private bool IsPublishStatusField(string metaFieldName)
        {
            // Names are compared exactly and case-sensitively.
            return metaFieldName == "Epi_IsPublished" || metaFieldName == "Epi_StartPublish" || metaFieldName == "Epi_StopPublish";
        }
    }
}
