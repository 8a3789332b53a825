using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.BusinessFoundation.Data.WebServices
{
	/// <summary>
	/// The key of an entity as the web service sends it: <see cref="WsGuidPrimaryKeyId"/> or
	/// <see cref="WsIntPrimaryKeyId"/>.
	/// </summary>
	[XmlType(BusinessManagerSoapExtensionReflector.PrimaryKeyId, Namespace = BusinessManagerService.NsMediachaseNet)]
	[XmlInclude(typeof(WsGuidPrimaryKeyId))]
	[XmlInclude(typeof(WsIntPrimaryKeyId))]
	public abstract class WsPrimaryKeyId
	{
		public static WsPrimaryKeyId Create(PrimaryKeyId primaryKeyId)
		{
			if (primaryKeyId.InnerType == PrimaryKeyIdValueType.Guid)
				return new WsGuidPrimaryKeyId { Value = (Guid)primaryKeyId };
			return new WsIntPrimaryKeyId { Value = (int)primaryKeyId };
		}

		public static PrimaryKeyId ConvertToPrimaryKeyId(WsPrimaryKeyId primaryKeyId)
		{
			if (primaryKeyId == null)
				throw new ArgumentNullException("primaryKeyId");

			WsGuidPrimaryKeyId guidKey = primaryKeyId as WsGuidPrimaryKeyId;
			if (guidKey != null)
				return new PrimaryKeyId(guidKey.Value);
			return new PrimaryKeyId(((WsIntPrimaryKeyId)primaryKeyId).Value);
		}
	}

	[XmlType("GuidPrimaryKeyId", Namespace = BusinessManagerService.NsMediachaseNet)]
	public class WsGuidPrimaryKeyId : WsPrimaryKeyId
	{
		public Guid Value { get; set; }
	}

	[XmlType("IntPrimaryKeyId", Namespace = BusinessManagerService.NsMediachaseNet)]
	public class WsIntPrimaryKeyId : WsPrimaryKeyId
	{
		public int Value { get; set; }
	}

	/// <summary>
	/// A name and value of an entity or a request parameter.
	/// </summary>
	[XmlType("EntityObjectProperty", Namespace = BusinessManagerService.NsMediachaseNet)]
	public class WsEntityObjectProperty
	{
		public string Name { get; set; }

		public object Value { get; set; }
	}

	/// <summary>
	/// An entity as the web service sends it. Entities are sent in the dynamic form (class name
	/// and a list of properties).
	/// </summary>
	[XmlType(BusinessManagerSoapExtensionReflector.EntityObject, Namespace = BusinessManagerService.NsMediachaseNet)]
	[XmlInclude(typeof(WsDynamicEntityObject))]
	public abstract class WsEntityObject
	{
		public WsPrimaryKeyId PrimaryKeyId { get; set; }

		/// <summary>
		/// Converts the entity; a null entity gives null.
		/// </summary>
		public static WsEntityObject Create(EntityObject entity, bool renderDynamicEntity)
		{
			if (entity == null)
				return null;

			WsDynamicEntityObject result = new WsDynamicEntityObject();
			result.MetaClassName = entity.MetaClassName;
			if (entity.PrimaryKeyId.HasValue)
				result.PrimaryKeyId = WsPrimaryKeyId.Create(entity.PrimaryKeyId.Value);

			List<WsEntityObjectProperty> properties = new List<WsEntityObjectProperty>();
			foreach (EntityObjectProperty property in entity.Properties)
			{
				properties.Add(new WsEntityObjectProperty { Name = property.Name, Value = property.Value });
			}
			result.Properties = properties.ToArray();
			return result;
		}

		/// <summary>
		/// Converts back to an entity.
		/// </summary>
		public static EntityObject ConvertToEntity(WsEntityObject entity)
		{
			if (entity == null)
				throw new ArgumentNullException("entity");

			WsDynamicEntityObject dynamicEntity = entity as WsDynamicEntityObject;
			if (dynamicEntity == null)
				throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Entity type '{0}' is not supported.", entity.GetType()));

			EntityObject result = new EntityObject(dynamicEntity.MetaClassName);
			if (entity.PrimaryKeyId != null)
				result.PrimaryKeyId = WsPrimaryKeyId.ConvertToPrimaryKeyId(entity.PrimaryKeyId);
			if (dynamicEntity.Properties != null)
			{
				foreach (WsEntityObjectProperty property in dynamicEntity.Properties)
					result[property.Name] = property.Value;
			}
			return result;
		}
	}

	[XmlType(BusinessManagerSoapExtensionReflector.DynamicEntityObject, Namespace = BusinessManagerService.NsMediachaseNet)]
	public class WsDynamicEntityObject : WsEntityObject
	{
		public string MetaClassName { get; set; }

		public WsEntityObjectProperty[] Properties { get; set; }
	}

	/// <summary>
	/// A list of entities.
	/// </summary>
	public class WsEntityObjectList : List<WsEntityObject>
	{
	}

	/// <summary>
	/// A request as the web service receives it.
	/// </summary>
	[XmlType("Request", Namespace = BusinessManagerService.NsMediachaseNet)]
	public class WsRequest
	{
		public string Method { get; set; }

		public WsEntityObject Target { get; set; }

		[XmlArrayItem("RequestParameter")]
		public WsEntityObjectProperty[] Parameters { get; set; }

		/// <summary>
		/// Converts to a <see cref="Request"/>.
		/// </summary>
		public static Request ConvertToRequest(WsRequest request)
		{
			if (request == null)
				throw new ArgumentNullException("request");

			Request result = new Request(request.Method, request.Target == null ? null : WsEntityObject.ConvertToEntity(request.Target));
			if (request.Parameters != null)
			{
				foreach (WsEntityObjectProperty parameter in request.Parameters)
					result.Parameters.Add(new RequestParameter(parameter.Name, parameter.Value));
			}
			return result;
		}
	}

	/// <summary>
	/// A response as the web service sends it: the key of a created entity, a loaded or
	/// initialized entity, or listed entities.
	/// </summary>
	public class WsResponse
	{
		public WsPrimaryKeyId PrimaryKeyId { get; set; }

		public WsEntityObject EntityObject { get; set; }

		public WsEntityObject[] EntityObjects { get; set; }

		/// <summary>
		/// Converts the response.
		/// </summary>
		public static WsResponse Create(Response response)
		{
			if (response == null)
				throw new ArgumentNullException("response");

			WsResponse result = new WsResponse();
			if (response is CreateResponse)
				result.PrimaryKeyId = WsPrimaryKeyId.Create(((CreateResponse)response).PrimaryKeyId);
			else if (response is LoadResponse)
				result.EntityObject = WsEntityObject.Create(((LoadResponse)response).EntityObject, true);
			else if (response is InitializeEntityResponse)
				result.EntityObject = WsEntityObject.Create(((InitializeEntityResponse)response).EntityObject, true);
			else if (response is ListResponse && ((ListResponse)response).EntityObjects != null)
			{
				List<WsEntityObject> list = new List<WsEntityObject>();
				foreach (EntityObject entity in ((ListResponse)response).EntityObjects)
					list.Add(WsEntityObject.Create(entity, true));
				result.EntityObjects = list.ToArray();
			}
			return result;
		}
	}

	/// <summary>
	/// The meta class name a web method is called with, with its rendering option: "Name" or
	/// "Name?RenderDynamicEntity=true".
	/// </summary>
	public class WsMetaClassParameteres
	{
		public string Name { get; private set; }

		public bool RenderDynamicEntity { get; private set; }

		public static WsMetaClassParameteres Parse(string metaClassName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			WsMetaClassParameteres result = new WsMetaClassParameteres();
			int pos = metaClassName.IndexOf('?');
			result.Name = pos < 0 ? metaClassName : metaClassName.Substring(0, pos);
			if (pos >= 0)
			{
				foreach (string pair in metaClassName.Substring(pos + 1).Split('&'))
				{
					string[] parts = pair.Split('=');
					if (parts.Length == 2 && string.Equals(parts[0], "RenderDynamicEntity", StringComparison.OrdinalIgnoreCase))
						result.RenderDynamicEntity = bool.Parse(parts[1]);
				}
			}
			return result;
		}
	}
}
