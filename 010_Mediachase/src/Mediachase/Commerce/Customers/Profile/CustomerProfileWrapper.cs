using System;
using System.Configuration;
using System.Web.Profile;

namespace Mediachase.Commerce.Customers.Profile
{
	/// <summary>
	/// In general this wrapper class can be used if Application profile needs to be overwritten.
	/// Then just pass system profile wrapper (HttpContext.Current.Profile) to the constructor, then
	/// Application profile properties will be used in case there is just a same properties exists in application profile.
	/// If <see cref="CustomerProfileWrapper"/> doesn't have a property with filled constructor (with wrapped profile object),
	/// related ProfileBase property will be used (like GetProfileGroup is used).
	/// </summary>
	public class CustomerProfileWrapper : ProfileBase
	{
		#region Public Variables
		/// <summary>
		/// Base name of the page settings key.
		/// </summary>
		public static readonly string PageSettingsBaseKey = "PageSettings_";
		/// <summary>
		/// Base name of the template settings key.
		/// </summary>
		public static readonly string TemplateSettingsBaseKey = "TemplateSettings_";
		/// <summary>
		/// Base name of the grid settings key.
		/// </summary>
		public static readonly string GridSettingsBaseKey = "GridSettings_";
		/// <summary>
		/// Gets the grid page size base key.
		/// </summary>
		/// <value>The grid page size base key.</value>
		public static readonly string GridPageSizeBaseKey = "GridPageSize_";
		#endregion

		/// <summary>
		/// Null when no profile context was passed; every member then falls through to the base
		/// ProfileBase.
		/// </summary>
		private readonly ProfileBase _wrappedProfile;

		#region Constructor
		/// <summary>
		/// Each name must match a profile property defined in configuration, because base[...]
		/// throws SettingsPropertyNotFoundException for an unknown name.
		/// </summary>
		private static readonly string _PreferredShippingAddressProperty = "PreferredShippingAddress";
		private static readonly string _PreferredBillingAddressProperty = "PreferredBillingAddress";
		private static readonly string _FirstNameProperty = "FirstName";
		private static readonly string _LastNameProperty = "LastName";
		private static readonly string _FullNameProperty = "FullName";
		private static readonly string _LastVisitedProperty = "LastVisited";
		private static readonly string _EmailProperty = "Email";
		private static readonly string _ConsoleUILanguageProperty = "ConsoleUILanguage";
		private static readonly string _StateProperty = "State";
		private static readonly string _PageSettingsProperty = "PageSettings";

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomerProfileWrapper"/> class.
		/// </summary>
		public CustomerProfileWrapper()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomerProfileWrapper"/> class.
		/// </summary>
		/// <param name="wrappedProfile">The wrapped profile.</param>
		public CustomerProfileWrapper(ProfileBase wrappedProfile) : 
			base()
		{
			// Without a wrapped profile, base.Initialize is never called, so the base gets no user
			// name and no authentication flag from here.
			this._wrappedProfile = wrappedProfile;
			if (_wrappedProfile != null)	// it is possible that we do not have profile context (when membership share same data source for all sites)
				base.Initialize(wrappedProfile.UserName, !wrappedProfile.IsAnonymous);
		}

		/// <summary>
		/// True only when a CustomerProfile is wrapped. The typed properties, Save, PropertyValues,
		/// Context and Providers delegate only in that case and otherwise use the base profile.
		/// </summary>
		private bool WrappedNotNullAndCalretec()
		{
            return (_wrappedProfile != null && _wrappedProfile is CustomerProfile);
		}
		#endregion

		#region All wrapper properties

		#region Common Properties

		/// <summary>
		/// Gets or sets the preferred shipping address.
		/// </summary>
		/// <value>The preferred shipping address.</value>
		public string PreferredShippingAddress
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).PreferredShippingAddress;
				else
				{
					// The empty string is written back, not just returned, so after the first get
					// the property never reads as null. The other string getters follow the same
					// rule.
					if (base[_PreferredShippingAddressProperty] == null)
						base[_PreferredShippingAddressProperty] = string.Empty;
					return base[_PreferredShippingAddressProperty].ToString();
				}
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).PreferredShippingAddress = value;
				else
					base[_PreferredShippingAddressProperty] = value;
			}
		}

		/// <summary>
		/// Gets or sets the preferred billing address.
		/// </summary>
		/// <value>The preferred billing address.</value>
		public string PreferredBillingAddress
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).PreferredBillingAddress;
				else
				{
					if (base[_PreferredBillingAddressProperty] == null)
						base[_PreferredBillingAddressProperty] = string.Empty;
					return base[_PreferredBillingAddressProperty].ToString();
				}
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).PreferredBillingAddress = value;
				else
					base[_PreferredBillingAddressProperty] = value;
			}
		}


		/// <summary>
		/// Gets or sets the first name.
		/// </summary>
		/// <value>The first name.</value>
		public string FirstName
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).FirstName;
				else
				{
					if (base[_FirstNameProperty] == null)
						base[_FirstNameProperty] = string.Empty;
					return base[_FirstNameProperty].ToString();
				}
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).FirstName = value;
				else
					base[_FirstNameProperty] = value;
			}
		}


		/// <summary>
		/// Gets or sets the last name.
		/// </summary>
		/// <value>The last name.</value>
		public string LastName
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).LastName;
				else
				{
					if (base[_LastNameProperty] == null)
						base[_LastNameProperty] = string.Empty;
					return base[_LastNameProperty].ToString();
				}
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).LastName = value;
				else
					base[_LastNameProperty] = value;
			}
		}


		/// <summary>
		/// Gets or sets the full name.
		/// </summary>
		/// <value>The full name.</value>
		public string FullName
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).FullName;
				else
				{
					if (base[_FullNameProperty] == null)
						base[_FullNameProperty] = string.Empty;
					return base[_FullNameProperty].ToString();
				}
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).FullName = value;
				else
					base[_FullNameProperty] = value;
			}
		}

		
		/// <summary>
		/// Gets or sets the last visited.
		/// </summary>
		/// <value>The last visited.</value>
		public DateTime LastVisited
		{
			get
			{
				// There is no empty fallback here. A null stored value makes the unboxing cast to
				// DateTime throw NullReferenceException.
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).LastVisited;
				else
					return (DateTime)base[_LastVisitedProperty];
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).LastVisited = value;
				else
					base[_LastVisitedProperty] = value;
			}
		}

		
		/// <summary>
		/// Gets or sets the email.
		/// </summary>
		/// <value>The email.</value>
		public string Email
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).Email;
				else
				{
					if (base[_EmailProperty] == null)
						base[_EmailProperty] = string.Empty;
					return base[_EmailProperty].ToString();
				}
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).Email = value;
				else
					base[_EmailProperty] = value;
			}
		}


		/// <summary>
		/// Gets or sets the console UI language.
		/// </summary>
		/// <value>The console UI language.</value>
		public string ConsoleUILanguage
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).ConsoleUILanguage;
				else
				{
					if (base[_ConsoleUILanguageProperty] == null)
						base[_ConsoleUILanguageProperty] = string.Empty;
					return base[_ConsoleUILanguageProperty].ToString();
				}
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).ConsoleUILanguage = value;
				else
					base[_ConsoleUILanguageProperty] = value;
			}
		}

		
		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		[SettingsAllowAnonymous(false)]
		public int State
		{
			get
			{
				// As with LastVisited, a null stored value makes the cast to int throw
				// NullReferenceException.
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).State;
				else
					return (int)base[_StateProperty];
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).State = value;
				else
					base[_StateProperty] = value;
			}
		}

		
		/// <summary>
		/// Gets or sets the page settings.
		/// </summary>
		/// <value>The page settings object.</value>
		public CMPageSettings PageSettings
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return (_wrappedProfile as CustomerProfile).PageSettings;
				else
				{
					// A default is created and stored on the first read, so later reads return the
					// same instance and changes made to it stay in the profile.
					if (base[_PageSettingsProperty] == null)
					{
						base[_PageSettingsProperty] = new CMPageSettings();
						return (CMPageSettings)base[_PageSettingsProperty];
					}
					else
						return (CMPageSettings)base[_PageSettingsProperty];
				}
			}
			set
			{
				if (WrappedNotNullAndCalretec())
					(_wrappedProfile as CustomerProfile).PageSettings = value;
				else
					base[_PageSettingsProperty] = value;
			}
		}

		#endregion

		#region Default Overrides

		
		/// <summary>
		/// Gets or sets the <see cref="System.Object"/> with the specified property name.
		/// </summary>
		public override object this[string propertyName]
		{
			get
			{
				// A name that the profile defines no property for (such as a grid's page size or
				// sorting, per view, module and user) is kept in the page settings.
				if (ProfileBase.Properties[propertyName] == null)
					return PageSettings[propertyName];
				// Unlike the typed properties, the indexer delegates to any wrapped profile, not
				// only to a CustomerProfile.
				if (_wrappedProfile == null)
					return base[propertyName];
				else
					return _wrappedProfile[propertyName];
			}
			set
			{
				if (ProfileBase.Properties[propertyName] == null)
				{
					CMPageSettings settings = PageSettings;
					settings[propertyName] = value;
					// Set again, so that the profile saves the changed settings.
					PageSettings = settings;
				}
				else if (_wrappedProfile == null)
					base[propertyName] = value;
				else
					_wrappedProfile[propertyName] = value;
			}
		}

		/// <summary>
		/// Saves this instance.
		/// </summary>
		public override void Save()
		{
			// A wrapped profile of any other type is not saved here; base.Save runs instead.
			if (WrappedNotNullAndCalretec())
				_wrappedProfile.Save();
			else
				base.Save();
		}

		
		/// <summary>
		/// Gets the property values.
		/// </summary>
		/// <value>The property values.</value>
		public override SettingsPropertyValueCollection PropertyValues
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return _wrappedProfile.PropertyValues;
				else
					return base.PropertyValues;
			}
		}

		
		/// <summary>
		/// Gets the context.
		/// </summary>
		/// <value>The context.</value>
		public override SettingsContext Context
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return _wrappedProfile.Context;
				else
					return base.Context;
			}
		}

		
		/// <summary>
		/// Gets the providers.
		/// </summary>
		/// <value>The providers.</value>
		public override SettingsProviderCollection Providers
		{
			get
			{
				if (WrappedNotNullAndCalretec())
					return _wrappedProfile.Providers;
				else
					return base.Providers;
			}
		}
		#endregion


		#endregion
	}
}
