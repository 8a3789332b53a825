using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.BusinessFoundation.Data.WebServices
{
	/// <summary>
	/// WEB service that provides interface to perform BusinessManager operations remotely.
	/// </summary>
	[
	WebService(
		// IMPORTANT : Any changes to the following lines should be reviewed & carefully
		//             tested due they take part in the WEB service contract.
		Name = WebServiceName,
		Namespace = WebServiceNamespace
	)]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[ToolboxItem(false)]
	public class BusinessManagerService : WebService
	{
		#region Constants
		/// <summary>
		/// These namespace values form part of the published WSDL contract; changing them breaks
		/// existing client proxies.
		/// </summary>
		public const string NsMediachaseNet					= "http://mediachase.net/";
		public const string NsXMLSchema						= "http://www.w3.org/2001/XMLSchema";
		public const string NsXMLSchemaInstance				= "http://www.w3.org/2001/XMLSchema-instance";
		public const string NsMicrosoftCom					= "http://microsoft.com/wsdl/types/";

		/// <summary>
		/// WebServiceName and WebServiceNamespace feed the WebService attribute, so editing them
		/// changes the service contract seen by clients.
		/// </summary>
		public const string WebServiceName					= "BusinessManager";
		public const string WebServiceNamespace				= NsMediachaseNet;
		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// Initializes a new instance of <see cref="BusinessManagerService"/> class.
		/// </summary>
		public BusinessManagerService() {}
		#endregion

		#region Methods
		/// <summary>
		/// Initializes the entity.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <returns></returns>
		[WebMethod]
		public WsEntityObject InitializeEntity(string metaClassName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			WsMetaClassParameteres parameters = WsMetaClassParameteres.Parse(metaClassName);

			// The meta class name passed to BusinessManager is the parsed Name, not the raw
			// string, so any rendering options encoded in metaClassName are stripped before the
			// lookup.
			return WsEntityObject.Create(BusinessManager.InitializeEntity(parameters.Name), parameters.RenderDynamicEntity);
		}

		/// <summary>
		/// Executes a batch of operations.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns></returns>
		[WebMethod]
		public WsResponse Execute(WsRequest request)
		{
			// The request is converted to the internal Request type before execution;
			// BusinessManager sees no WsRequest types.
			Response response = BusinessManager.Execute(WsRequest.ConvertToRequest(request));

			// A null Response from BusinessManager is returned to the client as a null result
			// rather than as an empty WsResponse.
			if (response == null)
				return null;

			return WsResponse.Create(response);
		}

		/// <summary>
		/// Creates the entity.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <returns>Created primary key id.</returns>
		[WebMethod]
		public WsPrimaryKeyId Create(WsEntityObject target)
		{
			// A null target returns a null key instead of throwing, unlike Update, which rejects
			// null with ArgumentNullException.
			if (target == null)
				return null;

			return WsPrimaryKeyId.Create(BusinessManager.Create(WsEntityObject.ConvertToEntity(target)));
		}

		/// <summary>
		/// Updates the specified entity.
		/// </summary>
		/// <param name="target">The target.</param>
		[WebMethod]
		public void Update(WsEntityObject target)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			BusinessManager.Update(WsEntityObject.ConvertToEntity(target));
		}

		/// <summary>
		/// Deletes the entity.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="primaryKeyId">The entity primary key.</param>
		[WebMethod]
		public void Delete(string metaClassName, WsPrimaryKeyId primaryKeyId)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (primaryKeyId == null)
				throw new ArgumentNullException("primaryKeyId");

			PrimaryKeyId pkid = WsPrimaryKeyId.ConvertToPrimaryKeyId(primaryKeyId);

			// Unlike Load and List, Delete passes metaClassName to BusinessManager unparsed, so it
			// must already be a plain class name.
			BusinessManager.Delete(metaClassName, pkid);
		}

		/// <summary>
		/// Loads the entity.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="primaryKeyId">The entity primary key.</param>
		/// <returns>Loaded entity</returns>
		[WebMethod]
		public WsEntityObject Load(string metaClassName, WsPrimaryKeyId primaryKeyId)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (primaryKeyId == null)
				throw new ArgumentNullException("primaryKeyId");

			WsMetaClassParameteres parameters = WsMetaClassParameteres.Parse(metaClassName);
			PrimaryKeyId pkid = WsPrimaryKeyId.ConvertToPrimaryKeyId(primaryKeyId);

			return WsEntityObject.Create(BusinessManager.Load(parameters.Name, pkid), parameters.RenderDynamicEntity);
		}

		/// <summary>
		/// Gets the list of entities for the specified <see cref="EntityObject"/>.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="filters">The filters.</param>
		/// <param name="elements">The sorting.</param>
		/// <returns>Array of <see cref="EntityObject"/>.</returns>
		[WebMethod]
		public WsEntityObjectList List(string metaClassName, FilterElement[] filters, SortingElement[] elements)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			// Parsing runs once for the whole call; every listed entity is rendered with the same
			// RenderDynamicEntity setting.
			WsMetaClassParameteres parameters = WsMetaClassParameteres.Parse(metaClassName);

			EntityObject[] entityObjects = BusinessManager.List(parameters.Name, filters, elements);
			WsEntityObjectList retVal = new WsEntityObjectList();

			// entityObjects is iterated without a null check, so List relies on
			// BusinessManager.List returning an array, possibly empty, which yields an empty list.
			foreach (EntityObject eo in entityObjects)
			{
				WsEntityObject target = WsEntityObject.Create(eo, parameters.RenderDynamicEntity);
				retVal.Add(target);
			}

			return retVal;
		}
		#endregion
	}
}
