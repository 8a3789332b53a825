/*
 * Represents a link from a meta object property to another meta object, identified by class name
 * and object id, with a separate uid string. A link can be read from a stored row by id. Its
 * target is loaded lazily on first access. Any field edit marks the link changed. Assigning the
 * target or resetting the link also asks the owning meta object to reload the linked field.
 */
using System;
using Mediachase.Data.Provider;
using System.Diagnostics;
using Mediachase.BusinessFoundation.Data.Business;
using System.ComponentModel;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	public class MetaLink : IChangeTracking
	{
		MetaObjectProperty _owner = null;

		string _metaClassName = null;
		int? _metaObjectId = null;
		string _uid = null;

		bool _isTargetLoaded = false;
		MetaObject _target = null;

		internal MetaLink(MetaObjectProperty Owner)
		{
			_owner = Owner;
		}

		internal MetaLink(MetaObjectProperty Owner, int LinkId)
		{
			_owner = Owner;

			// Fields are copied directly rather than through the setters, so a freshly loaded link
			// does not report a change.
			mcmd_MetaLinkRow ml = new mcmd_MetaLinkRow(LinkId);
			
			_metaClassName = ml.MetaClassName;
			_metaObjectId = ml.MetaObjectId;
			_uid = ml.Uid;
		}

		public string Title
		{
			get 
			{
				int IdxForTitle = _owner.GetMetaType().LinkInformation.TitleIndex;
				// Title is the value of the owner's property named at TitleIndex in the linked
				// field list; an out-of-range index gives an empty string.
				if (IdxForTitle < 0 || IdxForTitle >= _owner.GetMetaType().LinkInformation.LinkedFieldList.Count)
					return String.Empty;

				return _owner.OwnerMetaObject.Properties[_owner.GetMetaType().LinkInformation.LinkedFieldList[IdxForTitle]].Value.ToString();
			}
		}

		public string Uid
		{
			get { return _uid; }
			set
			{
				if (_uid != value)
				{
					_uid = value;
					RaiseChanged();
				}
			}
		}

		public string MetaClassName
		{
			get { return _metaClassName; }
			set
			{
				if (_metaClassName != value)
				{
					_metaClassName = value;
					RaiseChanged();
				}
			}
		}

		public int? MetaObjectId
		{
			get { return _metaObjectId; }
			set
			{
				if (_metaObjectId != value)
				{
					_metaObjectId = value;
					RaiseChanged();
				}
			}
		}

		public bool IsEmpty
		{
			get
			{
				// A link holding only a Uid is not empty, yet HasTarget is false for it.
				return (MetaClassName == null && MetaObjectId == null && Uid == null);
			}
		}

		public bool IsTargetLoaded
		{
			get { return _isTargetLoaded; }
		}

		protected virtual void TryLoadTarget()
		{
			if (HasTarget)
			{
				Management.MetaClass mc = DataContext.Current.MetaModel.MetaClasses[_metaClassName];

				if (mc != null)
				{
					try
					{
						_target = MetaObjectActivator.CreateInstance(mc, (PrimaryKeyId)_metaObjectId.Value);
					}
					catch(Exception ex)
					{
						// On failure the error is only traced, and _target stays null.
						Trace.WriteLine(ex);
					}
				}
			}
		}

		public bool HasTarget
		{
			get { return (MetaClassName != null && MetaObjectId != null); }
		}

		public MetaObject Target
		{
			get
			{
				if (!_isTargetLoaded)
				{
					TryLoadTarget();
					// Set even when loading failed, so later reads return null without retrying
					// until Target is assigned.
					_isTargetLoaded = true;
				}

				return _target;
			}
			set
			{
				_target = value;
				_isTargetLoaded = true;
				if (_target != null)
				{
					MetaClassName = _target.GetMetaType().Name;
					MetaObjectId = (int?)_target.PrimaryKeyId;
				}
				else
				{
					MetaClassName = null;
					MetaObjectId = null;
				}

				ReloadLinkedMetaField();
			}
		}

		protected void RaiseChanged()
		{
			_isChanged = true;
		}

		bool _isChanged = false;

		public bool IsChanged
		{
			get { return _isChanged; }
		}

		public void AcceptChanges()
		{
			_isChanged = false;
		}

		public void Reset()
		{
			MetaClassName = null;
			MetaObjectId = null;
			Uid = null;

			ReloadLinkedMetaField();
		}

		public void ReloadLinkedMetaField()
		{
			// Marks the link changed even if no value differed.
			this.RaiseChanged();
			_owner.OwnerMetaObject.ReloadLinkedField(_owner);
		}
	}
}
