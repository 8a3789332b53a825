using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Business
{
	/// <summary>
	/// The request handler used when none is configured for a meta class and method. It carries out
	/// InitializeEntity, Create, Update, Delete, Load and List on meta objects and copies their
	/// properties to and from entities. Each method has Pre and Post hooks run in the same stage.
	/// </summary>
	public class EntityObjectDefaultRequestHandler : BaseRequestHandler
	{
		#region Stages
		protected override void PreExecuteInsideTransaction(BusinessContext context)
		{
			switch (context.GetMethod())
			{
				case RequestMethod.InitializeEntity: PreInitializeEntity(context); break;
				case RequestMethod.Create: PreCreate(context); break;
				case RequestMethod.Update: PreUpdate(context); break;
				case RequestMethod.Delete: PreDelete(context); break;
				case RequestMethod.Load: PreLoad(context); break;
				case RequestMethod.List: PreList(context); break;
			}
		}

		protected override void Execute(BusinessContext context)
		{
			switch (context.GetMethod())
			{
				case RequestMethod.InitializeEntity: InitializeEntity(context); break;
				case RequestMethod.Create: Create(context); break;
				case RequestMethod.Update: Update(context); break;
				case RequestMethod.Delete: Delete(context); break;
				case RequestMethod.Load: Load(context); break;
				case RequestMethod.List: List(context); break;
				default:
					throw new NotSupportedException("Request method '" + context.GetMethod() + "' is not supported.");
			}
		}

		protected override void PostExecuteInsideTransaction(BusinessContext context)
		{
			switch (context.GetMethod())
			{
				case RequestMethod.InitializeEntity: PostInitializeEntity(context); break;
				case RequestMethod.Create: PostCreate(context); break;
				case RequestMethod.Update: PostUpdate(context); break;
				case RequestMethod.Delete: PostDelete(context); break;
				case RequestMethod.Load: PostLoad(context); break;
				case RequestMethod.List: PostList(context); break;
			}
		}
		#endregion

		#region Hooks
		protected virtual void PreInitializeEntity(BusinessContext context) { }
		protected virtual void PostInitializeEntity(BusinessContext context) { }
		protected virtual void PreCreate(BusinessContext context) { }
		protected virtual void PostCreate(BusinessContext context) { }
		protected virtual void PreUpdate(BusinessContext context) { }
		protected virtual void PostUpdate(BusinessContext context) { }
		protected virtual void PreDelete(BusinessContext context) { }
		protected virtual void PostDelete(BusinessContext context) { }
		protected virtual void PreLoad(BusinessContext context) { }
		protected virtual void PostLoad(BusinessContext context) { }
		protected virtual void PreList(BusinessContext context) { }
		protected virtual void PostList(BusinessContext context) { }
		#endregion

		#region Operations
		/// <summary>
		/// Creates the entity object for the meta class; derived handlers return their own types.
		/// </summary>
		protected virtual EntityObject CreateEntityObject(string metaClassName, PrimaryKeyId? primaryKeyId)
		{
			EntityObject entity = new EntityObject(metaClassName);
			entity.PrimaryKeyId = primaryKeyId;
			return entity;
		}

		protected virtual void InitializeEntity(BusinessContext context)
		{
			string metaClassName = context.GetTargetMetaClassName();
			MetaObject metaObject = MetaObjectActivator.CreateInstance(metaClassName);
			EntityObject entity = CreateEntityObject(metaClassName, null);
			CopyToEntity(metaObject, entity);
			context.SetResponse(new InitializeEntityResponse(entity));
		}

		protected virtual void Create(BusinessContext context)
		{
			EntityObject target = context.Request.Target;
			MetaObject metaObject = MetaObjectActivator.CreateInstance(target.MetaClassName);
			CopyToMetaObject(target, metaObject);
			metaObject.Save();
			context.SetResponse(new CreateResponse(metaObject.PrimaryKeyId.Value));
		}

		protected virtual void Update(BusinessContext context)
		{
			EntityObject target = context.Request.Target;
			if (!target.PrimaryKeyId.HasValue)
				throw new ArgumentException("The target has no primary key.", "context");

			MetaObject metaObject = MetaObjectActivator.CreateInstance(target.MetaClassName, target.PrimaryKeyId.Value);
			CopyToMetaObject(target, metaObject);
			metaObject.Save();
			context.SetResponse(new Response());
		}

		protected virtual void Delete(BusinessContext context)
		{
			EntityObject target = context.Request.Target;
			if (!target.PrimaryKeyId.HasValue)
				throw new ArgumentException("The target has no primary key.", "context");

			MetaObject metaObject = MetaObjectActivator.CreateInstance(target.MetaClassName, target.PrimaryKeyId.Value);
			metaObject.Delete();
			context.SetResponse(new Response());
		}

		protected virtual void Load(BusinessContext context)
		{
			EntityObject target = context.Request.Target;
			if (!target.PrimaryKeyId.HasValue)
				throw new ArgumentException("The target has no primary key.", "context");

			MetaObject metaObject = MetaObjectActivator.CreateInstance(target.MetaClassName, target.PrimaryKeyId.Value);
			EntityObject entity = CreateEntityObject(target.MetaClassName, target.PrimaryKeyId);
			CopyToEntity(metaObject, entity);
			context.SetResponse(new LoadResponse(entity));
		}

		protected virtual void List(BusinessContext context)
		{
			ListRequest request = (ListRequest)context.Request;
			MetaClass metaClass = DataContext.Current.GetMetaClass(request.Target.MetaClassName);

			MetaObject[] metaObjects;
			if (request.Start.HasValue || request.Count.HasValue)
				metaObjects = MetaObject.List(metaClass, new FilterElementCollection(request.Filters), new SortingElementCollection(request.Sorting),
					request.Start ?? 0, request.Count ?? int.MaxValue);
			else
				metaObjects = MetaObject.List(metaClass, new FilterElementCollection(request.Filters), new SortingElementCollection(request.Sorting));

			List<EntityObject> entities = new List<EntityObject>(metaObjects.Length);
			foreach (MetaObject metaObject in metaObjects)
			{
				EntityObject entity = CreateEntityObject(metaClass.Name, metaObject.PrimaryKeyId);
				CopyToEntity(metaObject, entity);
				entities.Add(entity);
			}
			context.SetResponse(new ListResponse(entities.ToArray()));
		}
		#endregion

		#region Related
		/// <summary>
		/// Lists the entities of the meta class whose reference field holds the given primary key.
		/// </summary>
		public static EntityObject[] GetRelatedEntities(PrimaryKeyId primaryKeyId, string metaClassName, string fieldName)
		{
			return BusinessManager.List(metaClassName, new FilterElement[] { FilterElement.EqualElement(fieldName, primaryKeyId) });
		}
		#endregion

		#region Copy
		/// <summary>
		/// Copies every property value of the meta object to the entity.
		/// </summary>
		protected virtual void CopyToEntity(MetaObject metaObject, EntityObject entity)
		{
			entity.PrimaryKeyId = metaObject.PrimaryKeyId;
			foreach (MetaObjectProperty property in metaObject.Properties)
			{
				entity[property.Name] = property.Value;
			}
		}

		/// <summary>
		/// Copies the entity's values of writable properties to the meta object; properties the meta
		/// class lacks are skipped.
		/// </summary>
		protected virtual void CopyToMetaObject(EntityObject entity, MetaObject metaObject)
		{
			foreach (EntityObjectProperty property in entity.Properties)
			{
				MetaObjectProperty target = metaObject.Properties[property.Name];
				// An entity carries every field of its class; a field it left unset (null) that may
				// not be null keeps the meta object's own value, its default or the stored one.
				if (target != null && !target.IsReadOnly && (property.Value != null || target.GetMetaType().IsNullable))
					target.Value = property.Value;
			}
		}
		#endregion
	}
}
