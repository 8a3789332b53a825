/*
 * Adds hand-built XML schema types for entities, primary keys and requests to the WSDL that
 * ASP.NET web services generate for the "BusinessManagerSoap" binding, and rewrites some operation
 * messages to use them. The framework calls ReflectMethod once for each reflected method. This
 * reflector counts those calls on its own instance. On the first call it writes the shared types
 * into the schema for the service namespace. When the count reaches the total from
 * GetTotalMethodCount, it replaces the wrapper elements of selected operations. Entity types are
 * also generated per meta class from DataContext.Current, so the description follows the meta
 * model at the moment it is generated.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Meta.Schema;
using System.Reflection;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Mediachase.BusinessFoundation.Data.WebServices
{

    /// <summary>
    /// Keeps its progress in two counters on the instance. The first-call and last-call steps
    /// therefore work only while one instance sees every method of the binding in sequence.
    /// </summary>
    public class BusinessManagerSoapExtensionReflector : SoapExtensionReflector
    {
        #region Public members

        /// <summary>
        /// These strings are used as schema type names, and PrimaryKeyId and EntityObject are also
        /// used as element names. Renaming one changes every qualified name built from it,
        /// including those in ModifySchemaObject.
        /// </summary>
        public const string DynamicEntityObject = "DynamicEntityObject";
        public const string EntityObject = "EntityObject";
        public const string PrimaryKeyId = "PrimaryKeyId";

        #endregion

        #region Private members
        /// <summary>
        /// Gets or sets the processed method count.
        /// </summary>
        /// <value>The processed method count.</value>
        private int ProcessedMethodCount { get; set; }

        /// <summary>
        /// Gets or sets the total method count.
        /// </summary>
        /// <value>The total method count.</value>
        private int TotalMethodCount { get; set; }
        #endregion

        #region Public constructor
        public BusinessManagerSoapExtensionReflector()
        {
            // -1 marks the total as not yet computed. A real count is never negative, so
            // ReflectMethod can tell the two cases apart and compute the total lazily, once.
            this.TotalMethodCount = -1;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Gets the total method count.
        /// </summary>
        /// <returns></returns>
        private int GetTotalMethodCount()
        {
            // Counts the web methods expected to reach the counter in ReflectMethod, so that the
            // last call can be recognised. The result is 0 when the service type has no qualifying
            // methods.
            int retVal = 0;

            // GetMethods() with no flags returns public instance and static methods, inherited
            // ones included. The false argument to GetCustomAttributes means only attributes
            // declared on the method itself are seen.
            foreach (MethodInfo method in this.ReflectionContext.ServiceType.GetMethods())
            {
                if (method.GetCustomAttributes(typeof(WebMethodAttribute), false).Length > 0)
                {
                    object[] attArr = method.GetCustomAttributes(typeof(SoapDocumentMethodAttribute), false);
                    // A method whose SoapDocumentMethodAttribute names a non-empty Binding is left
                    // out of the total. A null or empty Binding, or no attribute at all, counts
                    // the method. Example: three web methods, one with Binding set to another
                    // name, give a total of 2.
                    if (attArr.Length > 0)
                    {
                        SoapDocumentMethodAttribute attribute = (SoapDocumentMethodAttribute)attArr[0];
                        if (attribute.Binding == null || attribute.Binding == "")
                            retVal++;
                    }
                    else
                        retVal++;
                }
            }

            return retVal;
        }
        #endregion

        #region ReflectMethod =============================================================================
        /// <summary>
        /// Writes the initial schema objects on the first method and modifies the schema after the last method.
        /// </summary>
        public override void ReflectMethod()
        {
            // Methods reflected for any other binding return here before the counter moves, so
            // they never shift the first and last positions.
            if (this.ReflectionContext.Binding.Name != "BusinessManagerSoap")
            {
                return;
            }

            // The total is computed once per instance and then reused for every later call.
            if (this.TotalMethodCount == -1)
            {
                this.TotalMethodCount = GetTotalMethodCount();
            }

            // The counter is 1-based after this increment: the first relevant call sees 1 and the
            // last sees TotalMethodCount.
            this.ProcessedMethodCount++;

            // The XmlSchemas indexer picks the schema by target namespace. Every type added here
            // and every qualified name built below uses this same namespace.
            XmlSchema schema = this.ReflectionContext.ServiceDescription.Types.Schemas["http://mediachase.net/"];

            // The first call writes the shared types and returns, so the rewrite below can only
            // happen on a later call. It therefore needs at least two counted methods.
            if (this.ProcessedMethodCount == 1)
            {
                this.WriteInitialSchemaObject(schema);
                return;
            }

            // The rewrite waits for the last method so that every operation wrapper element it
            // edits is already in the schema. The total must match the methods reflected under
            // this binding, or the rewrite runs early or not at all.
            if (this.ProcessedMethodCount == this.TotalMethodCount)
            {
                this.ModifySchemaObject(schema);
            }
        }
        #endregion

        #region ModifySchemaObject
        /// <summary>
        /// Modifies the schema object.
        /// </summary>
        /// <param name="schema">The schema.</param>
        private void ModifySchemaObject(XmlSchema schema)
        {
            // The loop walks backward so that RemoveAt(i) shifts only items already visited. A
            // forward loop would skip the item that follows each removal.
            for (int i = schema.Items.Count - 1; i >= 0; i--)
            {
                object item = schema.Items[i];
                if (item is XmlSchemaComplexType)
                {
                    XmlSchemaComplexType complexType = (XmlSchemaComplexType)item;

                    // Every complex type with this name is removed. After the rewrite,
                    // ListResponse points at ArrayOfEntityObject, written on the first call,
                    // instead.
                    if (complexType.Name == "ArrayOfWsEntityObject")
                    {
                        schema.Items.RemoveAt(i);
                    }
                }
                else if (item is XmlSchemaElement)
                {
                    XmlSchemaElement element = (XmlSchemaElement)item;
                    // Each matched wrapper element gets a fresh anonymous complex type, replacing
                    // the content generated from the method signature. Elements with other names
                    // keep their generated content untouched.
                    switch (element.Name)
                    {
                        case "Execute":
                            #region Execute
                            {
                                // Execute takes one optional request element typed by the Request
                                // type from GenerateDefaultRequestResponse. That type bundles a
                                // method name, a target entity and parameters.
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                el1.MinOccurs = 0;
                                el1.MaxOccurs = 1;
                                el1.Name = "request";
                                el1.SchemaTypeName = new XmlQualifiedName("Request", "http://mediachase.net/");
                                seq1.Items.Add(el1);
                            }
                            #endregion
                            break;
                        case "Create":
                            #region Create
                            {
                                // target is typed by the abstract EntityObject, so an instance
                                // must name a concrete derived type through xsi:type. Examples are
                                // DynamicEntityObject or one of the generated per-class Entity
                                // types.
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                el1.MinOccurs = 0;
                                el1.MaxOccurs = 1;
                                el1.Name = "target";
                                el1.SchemaTypeName = new XmlQualifiedName(EntityObject, "http://mediachase.net/");
                                seq1.Items.Add(el1);
                            }
                            #endregion
                            break;
                        case "CreateResponse":
                            #region CreateResponse
                            {
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                // CreateResult is required (MinOccurs 1), unlike the other
                                // rewritten elements. So every CreateResponse carries exactly one
                                // PrimaryKeyId.
                                el1.MinOccurs = 1;
                                el1.MaxOccurs = 1;
                                el1.Name = "CreateResult";
                                el1.SchemaTypeName = new XmlQualifiedName(PrimaryKeyId, "http://mediachase.net/");
                                seq1.Items.Add(el1);
                            }
                            #endregion
                            break;
                        case "Update":
                            #region Update
                            {
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                el1.MinOccurs = 0;
                                el1.MaxOccurs = 1;
                                el1.Name = "target";
                                el1.SchemaTypeName = new XmlQualifiedName(EntityObject, "http://mediachase.net/");
                                seq1.Items.Add(el1);
                            }
                            #endregion
                            break;
                        case "Delete":
                            #region Delete
                            {
                                // Delete gets two optional children: a meta class name as
                                // xs:string and a PrimaryKeyId. The key's concrete form is
                                // GuidPrimaryKeyId or IntPrimaryKeyId from GeneratePrimaryKey.
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                el1.MinOccurs = 0;
                                el1.MaxOccurs = 1;
                                el1.Name = "metaClassName";
                                el1.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
                                seq1.Items.Add(el1);

                                XmlSchemaElement el2 = new XmlSchemaElement();
                                el2.MinOccurs = 0;
                                el2.MaxOccurs = 1;
                                el2.Name = "primaryKeyId";
                                el2.SchemaTypeName = new XmlQualifiedName(PrimaryKeyId, "http://mediachase.net/");
                                seq1.Items.Add(el2);
                            }
                            #endregion
                            break;
                        case "Load":
                            #region Load
                            {
                                // Load uses the same two-element shape as Delete. Its response
                                // below returns the entity as an EntityObject.
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                el1.MinOccurs = 0;
                                el1.MaxOccurs = 1;
                                el1.Name = "metaClassName";
                                el1.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
                                seq1.Items.Add(el1);

                                XmlSchemaElement el2 = new XmlSchemaElement();
                                el2.MinOccurs = 0;
                                el2.MaxOccurs = 1;
                                el2.Name = "primaryKeyId";
                                el2.SchemaTypeName = new XmlQualifiedName(PrimaryKeyId, "http://mediachase.net/");
                                seq1.Items.Add(el2);
                            }
                            #endregion
                            break;
                        case "LoadResponse":
                            #region LoadResponse
                            {
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                el1.MinOccurs = 0;
                                el1.MaxOccurs = 1;
                                el1.Name = "LoadResult";
                                el1.SchemaTypeName = new XmlQualifiedName(EntityObject, "http://mediachase.net/");
                                seq1.Items.Add(el1);
                            }
                            #endregion
                            break;
                        case "InitializeEntity":
                            #region InitializeEntity
                            {
                                // InitializeEntity takes only the meta class name.
                                // InitializeEntityResponse below returns an EntityObject.
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                el1.MinOccurs = 0;
                                el1.MaxOccurs = 1;
                                el1.Name = "metaClassName";
                                el1.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
                                seq1.Items.Add(el1);
                            }
                            #endregion
                            break;
                        case "InitializeEntityResponse":
                            #region InitializeEntityResponse
                            {
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                el1.MinOccurs = 0;
                                el1.MaxOccurs = 1;
                                el1.Name = "InitializeEntityResult";
                                el1.SchemaTypeName = new XmlQualifiedName(EntityObject, "http://mediachase.net/");
                                seq1.Items.Add(el1);
                            }
                            #endregion
                            break;
                        case "ListResponse":
                            #region ListResponse
                            {
                                // ListResult references ArrayOfEntityObject, an unbounded list of
                                // nillable EntityObject items written by GenerateDefaultEntity.
                                XmlSchemaComplexType ct1 = new XmlSchemaComplexType();

                                element.SchemaType = ct1;

                                XmlSchemaSequence seq1 = new XmlSchemaSequence();
                                ct1.Particle = seq1;

                                XmlSchemaElement el1 = new XmlSchemaElement();
                                el1.MinOccurs = 0;
                                el1.MaxOccurs = 1;
                                el1.Name = "ListResult";
                                el1.SchemaTypeName = new XmlQualifiedName("ArrayOfEntityObject", "http://mediachase.net/");
                                seq1.Items.Add(el1);
                            }
                            #endregion
                            break;
                    }
                }
            }
        }
        #endregion

        #region WriteInitialSchemaObject
        /// <summary>
        /// Writes the initial schema object.
        /// </summary>
        /// <param name="schema">The schema.</param>
        private void WriteInitialSchemaObject(XmlSchema schema)
        {
            // Each of the four generators appends its own types to schema.Items. They refer to one
            // another only by qualified name, so none of them uses objects created by another.
            this.GeneratePrimaryKey(schema);
            this.GenerateDefaultEntity(schema);
            this.GenerateArrayOfInt(schema);
            this.GenerateDefaultRequestResponse(schema);
        }

        /// <summary>
        /// Generates the default entity.
        /// </summary>
        /// <param name="schema">The schema.</param>
        private void GenerateDefaultEntity(XmlSchema schema)
        {
            // ArrayOfEntityObjectProperty holds any number of nillable EntityObjectProperty items,
            // since a MaxOccurs of decimal.MaxValue is written as unbounded. Each item is a
            // Name/Value pair.
            XmlSchemaComplexType ctE = new XmlSchemaComplexType();
            ctE.Name = "ArrayOfEntityObjectProperty";
            schema.Items.Add(ctE);

            XmlSchemaSequence seqE = new XmlSchemaSequence();
            ctE.Particle = seqE;

            XmlSchemaElement el00000 = new XmlSchemaElement();
            el00000.MinOccurs = 0;
            el00000.MaxOccurs = decimal.MaxValue;
            el00000.Name = "EntityObjectProperty";
            el00000.IsNillable = true;
            el00000.SchemaTypeName = new XmlQualifiedName("EntityObjectProperty", "http://mediachase.net/");
            seqE.Items.Add(el00000);

            XmlSchemaComplexType ctE1 = new XmlSchemaComplexType();
            ctE1.Name = "EntityObjectProperty";
            schema.Items.Add(ctE1);

            XmlSchemaSequence seqE1 = new XmlSchemaSequence();
            ctE1.Particle = seqE1;

            XmlSchemaElement el1 = new XmlSchemaElement();
            el1.MinOccurs = 0;
            el1.MaxOccurs = 1;
            el1.Name = "Name";
            el1.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
            seqE1.Items.Add(el1);

            // Value gets no SchemaTypeName, so under XSD rules its type defaults to anyType and it
            // may hold any content.
            XmlSchemaElement el2 = new XmlSchemaElement();
            el2.MinOccurs = 0;
            el2.MaxOccurs = 1;
            el2.Name = "Value";
            seqE1.Items.Add(el2);

            // EntityObject is abstract and declares only the required PrimaryKeyId element.
            // DynamicEntityObject and every per-class type extend it, so all of them inherit the
            // key.
            XmlSchemaComplexType ct = new XmlSchemaComplexType();
            ct.Name = EntityObject;
            ct.IsAbstract = true;
            schema.Items.Add(ct);

            XmlSchemaSequence seq = new XmlSchemaSequence();
            ct.Particle = seq;

            XmlSchemaElement el3 = new XmlSchemaElement();
            el3.MinOccurs = 1;
            el3.MaxOccurs = 1;
            el3.Name = PrimaryKeyId;
            el3.SchemaTypeName = new XmlQualifiedName(PrimaryKeyId, "http://mediachase.net/");
            seq.Items.Add(el3);

            // DynamicEntityObject carries the meta class name as a string and its values as a
            // generic property list. The per-class types below instead declare one element per
            // field.
            XmlSchemaComplexType ct1 = new XmlSchemaComplexType();
            ct1.Name = DynamicEntityObject;
            schema.Items.Add(ct1);

            XmlSchemaComplexContent complexContent1 = new XmlSchemaComplexContent();
            complexContent1.IsMixed = false;
            ct1.ContentModel = complexContent1;

            XmlSchemaComplexContentExtension extension = new XmlSchemaComplexContentExtension();
            extension.BaseTypeName = new XmlQualifiedName(EntityObject, "http://mediachase.net/");
            complexContent1.Content = extension;

            XmlSchemaSequence seq1 = new XmlSchemaSequence();
            extension.Particle = seq1;

            XmlSchemaElement el = new XmlSchemaElement();
            el.MinOccurs = 0;
            el.MaxOccurs = 1;
            el.Name = "MetaClassName";
            el.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
            seq1.Items.Add(el);

            XmlSchemaElement el4 = new XmlSchemaElement();
            el4.MinOccurs = 0;
            el4.MaxOccurs = 1;
            el4.Name = "Properties";
            el4.SchemaTypeName = new XmlQualifiedName("ArrayOfEntityObjectProperty", "http://mediachase.net/");
            seq1.Items.Add(el4);

            // ArrayOfEntityObject is an unbounded sequence of nillable EntityObject elements. The
            // rewritten ListResponse refers to it.
            XmlSchemaComplexType ctArrayOfEntityObject = new XmlSchemaComplexType();
            ctArrayOfEntityObject.Name = "ArrayOfEntityObject";
            schema.Items.Add(ctArrayOfEntityObject);

            XmlSchemaSequence seqArrayOfEntityObject = new XmlSchemaSequence();
            ctArrayOfEntityObject.Particle = seqArrayOfEntityObject;

            XmlSchemaElement elArrayOfEntityObject = new XmlSchemaElement();
            elArrayOfEntityObject.MinOccurs = 0;
            elArrayOfEntityObject.MaxOccurs = decimal.MaxValue;
            elArrayOfEntityObject.Name = EntityObject;
            elArrayOfEntityObject.IsNillable = true;
            elArrayOfEntityObject.SchemaTypeName = new XmlQualifiedName(EntityObject, "http://mediachase.net/");
            seqArrayOfEntityObject.Items.Add(elArrayOfEntityObject);

            // One type is generated for each meta class in the current data context, so the
            // description depends on the model at the time it is generated.
            // create default entitys
            foreach (MetaClass metaClass in GetAvailableMetaClass())
            {
                XmlSchemaComplexType ct2 = new XmlSchemaComplexType();
                // Example: a meta class named Contact yields a complex type ContactEntity that
                // extends EntityObject.
                ct2.Name = String.Format(CultureInfo.InvariantCulture, "{0}Entity", metaClass.Name);
                schema.Items.Add(ct2);

                XmlSchemaComplexContent complexContent = new XmlSchemaComplexContent();
                complexContent.IsMixed = false;
                ct2.ContentModel = complexContent;

                XmlSchemaComplexContentExtension extension2 = new XmlSchemaComplexContentExtension();
                extension2.BaseTypeName = new XmlQualifiedName(EntityObject, "http://mediachase.net/");
                complexContent.Content = extension2;

                XmlSchemaSequence seq2 = new XmlSchemaSequence();
                extension2.Particle = seq2;

                XmlSchemaElement el01 = new XmlSchemaElement();
                el01.MinOccurs = 0;
                el01.MaxOccurs = 1;
                el01.Name = "MetaClassName";
                // The class's own name is set as the schema default of MetaClassName. Under XSD
                // rules, a default applies when the element appears with empty content.
                el01.DefaultValue = metaClass.Name;
                el01.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
                seq2.Items.Add(el01);

                foreach (MetaField metaField in metaClass.Fields)
                {
                    // Primary key fields are skipped because the PrimaryKeyId element inherited
                    // from EntityObject already carries the key. Fields with an IsAggregation
                    // attribute and fields that CheckIsRetrievable rejects are skipped as well, so
                    // none of them appears as an element.
                    if (metaField.InPrimaryKey)
                        continue;

                    if (metaField.Attributes.ContainsKey("IsAggregation"))
                        continue;

                    if (SchemaAttribute.CheckIsRetrievable(metaField) == false)
                        continue;

                    XmlSchemaElement element = new XmlSchemaElement();
                    element.MinOccurs = 0;
                    element.MaxOccurs = 1;
                    // Each remaining field becomes an optional element named exactly as the field.
                    // Its schema type comes from PropertyValueUtil.GetXmlQualifiedName.
                    element.Name = metaField.Name;

                    element.SchemaTypeName = PropertyValueUtil.GetXmlQualifiedName(metaField);

                    seq2.Items.Add(element);
                }
                // Every per-class sequence ends with ExtendedProperties. It uses the same
                // name/value list type as DynamicEntityObject.Properties.
                XmlSchemaElement elExtendedProperties = new XmlSchemaElement();
                elExtendedProperties.MinOccurs = 0;
                elExtendedProperties.MaxOccurs = 1;
                elExtendedProperties.Name = "ExtendedProperties";
                elExtendedProperties.SchemaTypeName = new XmlQualifiedName("ArrayOfEntityObjectProperty", "http://mediachase.net/");
                seq2.Items.Add(elExtendedProperties);
            }
        }

        /// <summary>
        /// Gets all meta class.
        /// </summary>
        /// <returns></returns>
        private MetaClassCollection GetAvailableMetaClass()
        {
            // Reads the meta classes of DataContext.Current, so generating the description relies
            // on a current data context being set.
            return (DataContext.Current.MetaModel.MetaClasses);
        }

        /// <summary>
        /// Generates the primary key.
        /// </summary>
        /// <param name="schema">The schema.</param>
        private void GeneratePrimaryKey(XmlSchema schema)
        {
            // PrimaryKeyId is abstract, so a key must be sent as one of the two concrete
            // extensions below. Each has a single required Value element.
            XmlSchemaComplexType ctE1 = new XmlSchemaComplexType();
            ctE1.Name = PrimaryKeyId;
            ctE1.IsAbstract = true;
            schema.Items.Add(ctE1);

            #region GuidPrimaryKey
            XmlSchemaComplexType ct1 = new XmlSchemaComplexType();
            ct1.Name = "GuidPrimaryKeyId";
            schema.Items.Add(ct1);

            XmlSchemaComplexContent complexContent1 = new XmlSchemaComplexContent();
            complexContent1.IsMixed = false;
            ct1.ContentModel = complexContent1;

            XmlSchemaComplexContentExtension extension = new XmlSchemaComplexContentExtension();
            extension.BaseTypeName = new XmlQualifiedName(PrimaryKeyId, "http://mediachase.net/");
            complexContent1.Content = extension;

            XmlSchemaSequence seq1 = new XmlSchemaSequence();
            extension.Particle = seq1;

            XmlSchemaElement el = new XmlSchemaElement();
            el.MinOccurs = 1;
            el.MaxOccurs = 1;
            el.Name = "Value";
            // Guid keys use the guid type from the namespace ASP.NET uses for its WSDL helper
            // types, because XSD has no built-in guid type.
            el.SchemaTypeName = new XmlQualifiedName("guid", "http://microsoft.com/wsdl/types/");
            seq1.Items.Add(el);
            #endregion

            #region IntPrimaryKeyId
            XmlSchemaComplexType ct2 = new XmlSchemaComplexType();
            ct2.Name = "IntPrimaryKeyId";
            schema.Items.Add(ct2);

            XmlSchemaComplexContent complexContent = new XmlSchemaComplexContent();
            complexContent.IsMixed = false;
            ct2.ContentModel = complexContent;

            XmlSchemaComplexContentExtension extension2 = new XmlSchemaComplexContentExtension();
            extension2.BaseTypeName = new XmlQualifiedName(PrimaryKeyId, "http://mediachase.net/");
            complexContent.Content = extension2;

            XmlSchemaSequence seq2 = new XmlSchemaSequence();
            extension2.Particle = seq2;

            XmlSchemaElement el2 = new XmlSchemaElement();
            el2.MinOccurs = 1;
            el2.MaxOccurs = 1;
            el2.Name = "Value";
            // Int keys use the built-in xs:int type.
            el2.SchemaTypeName = new XmlQualifiedName("int", "http://www.w3.org/2001/XMLSchema");
            seq2.Items.Add(el2);


            #endregion
        }

        /// <summary>
        /// Generates the array int.
        /// </summary>
        /// <param name="schema">The schema.</param>
        private void GenerateArrayOfInt(XmlSchema schema)
        {
            // ArrayOfInt is an unbounded sequence of elements named int, and they are not
            // nillable.
            XmlSchemaComplexType ctE = new XmlSchemaComplexType();
            ctE.Name = "ArrayOfInt";
            schema.Items.Add(ctE);

            XmlSchemaSequence seqE = new XmlSchemaSequence();
            ctE.Particle = seqE;

            XmlSchemaElement el00000 = new XmlSchemaElement();
            el00000.MinOccurs = 0;
            el00000.MaxOccurs = decimal.MaxValue;
            el00000.Name = "int";
            el00000.SchemaTypeName = new XmlQualifiedName("int", "http://www.w3.org/2001/XMLSchema");
            seqE.Items.Add(el00000);
        }

        /// <summary>
        /// Generates the default request responce.
        /// </summary>
        /// <param name="schema">The schema.</param>
        private void GenerateDefaultRequestResponse(XmlSchema schema)
        {
            // ArrayOfRequestParameter and RequestParameter have the same shape as the entity
            // property list: a repeating, nillable Name/Value pair whose Value is left untyped.
            XmlSchemaComplexType ctE = new XmlSchemaComplexType();
            ctE.Name = "ArrayOfRequestParameter";
            schema.Items.Add(ctE);

            XmlSchemaSequence seqE = new XmlSchemaSequence();
            ctE.Particle = seqE;

            XmlSchemaElement el00000 = new XmlSchemaElement();
            el00000.MinOccurs = 0;
            el00000.MaxOccurs = decimal.MaxValue;
            el00000.Name = "RequestParameter";
            el00000.IsNillable = true;
            el00000.SchemaTypeName = new XmlQualifiedName("RequestParameter", "http://mediachase.net/");
            seqE.Items.Add(el00000);

            XmlSchemaComplexType ctE1 = new XmlSchemaComplexType();
            ctE1.Name = "RequestParameter";
            schema.Items.Add(ctE1);

            XmlSchemaSequence seqE1 = new XmlSchemaSequence();
            ctE1.Particle = seqE1;

            XmlSchemaElement el1 = new XmlSchemaElement();
            el1.MinOccurs = 0;
            el1.MaxOccurs = 1;
            el1.Name = "Name";
            el1.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
            seqE1.Items.Add(el1);

            XmlSchemaElement el2 = new XmlSchemaElement();
            el2.MinOccurs = 0;
            el2.MaxOccurs = 1;
            el2.Name = "Value";
            seqE1.Items.Add(el2);

            // Request is the type the rewritten Execute element refers to. It requires only
            // Method; Target, which may be any concrete EntityObject, and Parameters are optional.
            XmlSchemaComplexType ct = new XmlSchemaComplexType();
            ct.Name = "Request";
            schema.Items.Add(ct);

            XmlSchemaSequence seq = new XmlSchemaSequence();
            ct.Particle = seq;

            XmlSchemaElement el3 = new XmlSchemaElement();
            el3.MinOccurs = 1;
            el3.MaxOccurs = 1;
            el3.Name = "Method";
            el3.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
            seq.Items.Add(el3);

            XmlSchemaElement el5 = new XmlSchemaElement();
            el5.MinOccurs = 0;
            el5.MaxOccurs = 1;
            el5.Name = "Target";
            el5.SchemaTypeName = new XmlQualifiedName(EntityObject, "http://mediachase.net/");
            seq.Items.Add(el5);

            XmlSchemaElement el6 = new XmlSchemaElement();
            el6.MinOccurs = 0;
            el6.MaxOccurs = 1;
            el6.Name = "Parameters";
            el6.SchemaTypeName = new XmlQualifiedName("ArrayOfRequestParameter", "http://mediachase.net/");
            seq.Items.Add(el6);
        }
        #endregion
    }
}
