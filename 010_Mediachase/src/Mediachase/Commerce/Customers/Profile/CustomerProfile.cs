using System;
using System.Web.Profile;

namespace Mediachase.Commerce.Customers.Profile
{
	/// <summary>
	/// The profile of a commerce customer: the profile properties defined in configuration, read and written by name.
	/// <see cref="CustomerProfileWrapper"/> forwards to it when it wraps one.
	/// </summary>
	public class CustomerProfile : ProfileBase
	{
		public string PreferredShippingAddress
		{
			get { return (string)base["PreferredShippingAddress"]; }
			set { base["PreferredShippingAddress"] = value; }
		}

		public string PreferredBillingAddress
		{
			get { return (string)base["PreferredBillingAddress"]; }
			set { base["PreferredBillingAddress"] = value; }
		}

		public string FirstName
		{
			get { return (string)base["FirstName"]; }
			set { base["FirstName"] = value; }
		}

		public string LastName
		{
			get { return (string)base["LastName"]; }
			set { base["LastName"] = value; }
		}

		public string FullName
		{
			get { return (string)base["FullName"]; }
			set { base["FullName"] = value; }
		}

		public DateTime LastVisited
		{
			get { return (DateTime)base["LastVisited"]; }
			set { base["LastVisited"] = value; }
		}

		public string Email
		{
			get { return (string)base["Email"]; }
			set { base["Email"] = value; }
		}

		public string ConsoleUILanguage
		{
			get { return (string)base["ConsoleUILanguage"]; }
			set { base["ConsoleUILanguage"] = value; }
		}

		public int State
		{
			get { return (int)base["State"]; }
			set { base["State"] = value; }
		}

		/// <summary>
		/// Gets or sets the page settings; the first read of a profile that has none stores new, empty ones.
		/// </summary>
		public CMPageSettings PageSettings
		{
			get
			{
				if (base["PageSettings"] == null)
					base["PageSettings"] = new CMPageSettings();
				return (CMPageSettings)base["PageSettings"];
			}
			set { base["PageSettings"] = value; }
		}
	}
}
