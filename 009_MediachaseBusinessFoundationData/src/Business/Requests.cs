using System;

namespace Mediachase.BusinessFoundation.Data.Business
{
	/// <summary>
	/// Request that creates a new object from the target entity.
	/// </summary>
	[Serializable]
	public class CreateRequest : Request
	{
		public CreateRequest(EntityObject target)
			: base(RequestMethod.Create, target)
		{
		}
	}

	/// <summary>
	/// Response to a <see cref="CreateRequest"/> with the key of the new object.
	/// </summary>
	[Serializable]
	public class CreateResponse : Response
	{
		public CreateResponse(PrimaryKeyId primaryKeyId)
		{
			this.PrimaryKeyId = primaryKeyId;
		}

		public PrimaryKeyId PrimaryKeyId { get; set; }
	}

	/// <summary>
	/// Request that saves the properties of the target entity to its stored object.
	/// </summary>
	[Serializable]
	public class UpdateRequest : Request
	{
		public UpdateRequest(EntityObject target)
			: base(RequestMethod.Update, target)
		{
		}
	}

	/// <summary>
	/// Request that deletes the stored object of the target entity.
	/// </summary>
	[Serializable]
	public class DeleteRequest : Request
	{
		public DeleteRequest(EntityObject target)
			: base(RequestMethod.Delete, target)
		{
		}

		public DeleteRequest(string metaClassName, PrimaryKeyId primaryKeyId)
			: this(new EntityObject(metaClassName, primaryKeyId))
		{
		}
	}

	/// <summary>
	/// Request that loads the object with the target's class and key.
	/// </summary>
	[Serializable]
	public class LoadRequest : Request
	{
		public LoadRequest(EntityObject target)
			: base(RequestMethod.Load, target)
		{
		}
	}

	/// <summary>
	/// Response to a <see cref="LoadRequest"/> with the loaded entity.
	/// </summary>
	[Serializable]
	public class LoadResponse : Response
	{
		public LoadResponse(EntityObject entityObject)
		{
			this.EntityObject = entityObject;
		}

		public EntityObject EntityObject { get; set; }
	}

	/// <summary>
	/// Request that lists the objects of a meta class, with filters, sorting and paging.
	/// </summary>
	[Serializable]
	public class ListRequest : Request
	{
		public ListRequest(string metaClassName, FilterElement[] filters)
			: this(metaClassName, filters, null, null, null)
		{
		}

		public ListRequest(string metaClassName, SortingElement[] sorting)
			: this(metaClassName, null, sorting, null, null)
		{
		}

		public ListRequest(string metaClassName, FilterElement[] filters, SortingElement[] sorting)
			: this(metaClassName, filters, sorting, null, null)
		{
		}

		public ListRequest(string metaClassName, FilterElement[] filters, SortingElement[] sorting, int? start, int? count)
			: base(RequestMethod.List, new EntityObject(metaClassName))
		{
			this.Filters = filters ?? new FilterElement[] { };
			this.Sorting = sorting ?? new SortingElement[] { };
			this.Start = start;
			this.Count = count;
		}

		public FilterElement[] Filters { get; set; }

		public SortingElement[] Sorting { get; set; }

		public int? Start { get; set; }

		public int? Count { get; set; }
	}

	/// <summary>
	/// Response to a <see cref="ListRequest"/> with the listed entities.
	/// </summary>
	[Serializable]
	public class ListResponse : Response
	{
		public ListResponse(EntityObject[] entityObjects)
		{
			this.EntityObjects = entityObjects;
		}

		public EntityObject[] EntityObjects { get; set; }
	}

	/// <summary>
	/// Request for a new entity of a meta class filled with the fields' default values.
	/// </summary>
	[Serializable]
	public class InitializeEntityRequest : Request
	{
		public InitializeEntityRequest(string metaClassName)
			: base(RequestMethod.InitializeEntity, new EntityObject(metaClassName))
		{
		}
	}

	/// <summary>
	/// Response to an <see cref="InitializeEntityRequest"/> with the new entity.
	/// </summary>
	[Serializable]
	public class InitializeEntityResponse : Response
	{
		public InitializeEntityResponse(EntityObject entityObject)
		{
			this.EntityObject = entityObject;
		}

		public EntityObject EntityObject { get; set; }
	}
}
