/*
 * Creates or upgrades the customer metadata schema in the business-foundation meta model when the
 * host runs its initialization plugins, with a static lock so only one run works on the schema at
 * a time. Execute first asks whether any of five registered meta classes is missing; if so and
 * AutoInstall is on, it builds the tracking modules, enums, classes, cross references and field
 * descriptions in one pass, then optionally the demo contacts. When all five exist, a series of
 * Check methods each inspect one field or class, and with AutoInstall on the matching Install or
 * Update method adds only that piece. Several checks remember in static fields when they have
 * found nothing to do, so later runs skip the meta model lookup.
 */
using System;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Common;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.Commerce.Core.RecentReferenceHistory;
using Mediachase.Commerce.Internal;
using Mediachase.Commerce.Orders;
using Mediachase.Data.Provider;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Customers.Plugins
{
	/// <summary>
	/// AutoInstallMetaDataModule
	/// </summary>
	[ServiceConfiguration(typeof(IInitializationPlugin))]
	internal class AutoInstallMetaDataModule : IInitializationPlugin
	{
		/// <summary>
		/// Resolved lazily through the service locator on first access to Service, so nothing is
		/// looked up at type load.
		/// </summary>
		private static readonly Injected<IConnectionStringHandler> _connectionStringHandler;
		private static readonly Injected<IOptions<CustomerOptions>> _customerOptions;
		public const string MetaFieldDescriptionAttr = "Description";

		/// <summary>
		/// Cache filled by MetaDataConnectionString; null means not yet read. The Check methods
		/// only test it for emptiness.
		/// </summary>
		private static string _connectionString = null;
		/// <summary>
		/// Starts true and becomes false once CheckNeedInstall sees all registered classes present;
		/// after that CheckNeedInstall returns false without reading the meta model.
		/// </summary>
		private static bool _mdNeedInstall = true;
		/// <summary>
		/// Becomes false once Contact is known to have UserId, either by CheckNeedUpgradeContact
		/// finding it or by InstallUserId creating it.
		/// </summary>
		private static bool _mdNeedContactUpgrade = true;
		/// <summary>
		/// Instance field, unlike the other cached answers, so a new plugin instance checks the
		/// Address fields again even after an earlier instance found them widened.
		/// </summary>
		private bool _mdNeedAddressUpgrade = true;

		/// <summary>
		/// Static, so the lock serializes Execute across every instance of the plugin, not just
		/// calls on one object.
		/// </summary>
		private static readonly object _lockObject = new object();

		/// <summary>
		/// CheckNeedInstall reports a full install as needed if any one of these is absent.
		/// ContactNote is not listed; it is added later by the upgrade branch when missing.
		/// </summary>
		private static readonly string[] RegisteredMcNames = new string[] { "Contact", "CreditCard", "Address", "Organization", "RecentReferenceHistory" };
		private static readonly MapUserKey _mapUserKey = new MapUserKey();

		/// <summary>
		/// Reads the Commerce connection string once through the injected handler and keeps it in
		/// the static cache for every later call.
		/// </summary>
		private string MetaDataConnectionString
		{
			get
			{
				if (_connectionString == null)
				{
					_connectionString = _connectionStringHandler.Service.Commerce.ConnectionString;
				}

				return _connectionString;
			}
		}

		/// <summary>
		/// Runs the install or upgrade work; every step below reads and writes
		/// DataContext.Current.MetaModel, so a data context must be current when the host calls
		/// this.
		/// </summary>
		public void Execute(BusinessContext context)
		{
			// Worked case: with one class missing and AutoInstall false, the first test fails, the
			// else-if re-evaluates CheckNeedInstall as true, and nothing runs at all.
			lock (_lockObject)
			{
				// Full install only when at least one registered class is missing and AutoInstall
				// is on; when all registered classes exist, the upgrade branch adds only the pieces
				// an older schema lacks.
				if (CheckNeedInstall(this.MetaDataConnectionString) && _customerOptions.Service.Value.AutoInstall)
				{
					// Creates all five customer classes and their references in one call; the demo
					// step below depends on the Contact class it creates.
					InstallCustomersMetaData();

					// DemoInstall only matters in the full-install branch; an already installed
					// schema never gets demo contacts from this method.
					if (_customerOptions.Service.Value.DemoInstall)
						InstallCustomersDemoData();
				}
				else if (!CheckNeedInstall(this.MetaDataConnectionString))
				{
					// Prevent this installation when custoemr module install first time there is not access to mataclass manager.
					if (CheckNeedUpgradeContact(this.MetaDataConnectionString))
					{
						// The Check call runs even with AutoInstall off, so its result is cached
						// only when UserId already exists; a missing field is simply reported
						// again on the next run.
						if (_customerOptions.Service.Value.AutoInstall)
						{
							InstallUserId(this.MetaDataConnectionString);
						}
					}

					// prevent this installation when custoemr module install first time.
					if (CheckNeedUpgradeOrganization(this.MetaDataConnectionString))
					{
						if (_customerOptions.Service.Value.AutoInstall)
						{
							// Adds the OrgCustomerGroup enum field to an Organization class that
							// lacks it.
							UpdateOrganization(this.MetaDataConnectionString);
						}
					}

					// This check has no cached answer and no connection-string test, so it reads
					// the Contact fields on every run.
					if (CheckNeedUpgradeContactPassword())
					{
						if (_customerOptions.Service.Value.AutoInstall)
						{
							// Adds a Password text field to Contact, which lets older schemas
							// match what the full install creates.
							InstallPassword();
						}
					}

					// prevent this installation when custoemr module install first time.
					if (CheckNeedUpgradeContactConsentData())
					{
						if (_customerOptions.Service.Value.AutoInstall)
						{
							// Creates both consent fields, AcceptMarketingEmail and
							// ConsentUpdated.
							InstallConsentData();
						}
					}	

					// prevent this installation when custoemr module install first time.
					if (CheckNeedAddContactNote(this.MetaDataConnectionString))
					{
						if (_customerOptions.Service.Value.AutoInstall)
						{
							// ContactNote is created inside its own edit scope, unlike the UserId,
							// Password and consent upgrades, which save through a field builder
							// alone.
							using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
							{
								var manager = DataContext.Current.MetaModel;
								// Passing the change-tracking manifest activates tracking on the
								// new class the same way as on the classes from the full install.
								ModuleManifest changeTrackingManifest = ChangeTrackingManager.CreateModuleManifest();

								// Only ContactNote's own fields are created here; the Contact
								// reference that the full install adds to ContactNote is not
								// created in this branch.
								var metaClass = CreateContactNoteMetaClass(manager, changeTrackingManifest);

								foreach (MetaField mf in metaClass.Fields)
								{
									// Gives each new field its localized description key before
									// the scope is saved, so the class and its descriptions are
									// committed together.
									AddMetaFieldDescription(mf);
								}
			
								scope.SaveChanges();
							}
						}
					}

					// prevent this installation when custoemr module install first time.
					if (CheckNeedUpgradeAddress(this.MetaDataConnectionString))
					{
						if (_customerOptions.Service.Value.AutoInstall)
						{
							// Sets the Address Email and Name maximum lengths to 256 and 128.
							UpdateAddressMetaFields(this.MetaDataConnectionString);
						}
					}
				}
			}
		}

		#region IInitializationPlugin Members

		/// <summary>
		/// Constant ordering value reported to the plugin host.
		/// </summary>
		public int SortOrder
		{
			get { return 10; }
		}

		#endregion

		/// <summary>
		/// Returns true unless Address.Email already has MaxLength 256 or Address.Name has 128;
		/// either one alone counts as upgraded. Example: Email 100 and Name 128 gives false, and
		/// the instance field is cleared so later calls return false at once.
		/// </summary>
		private bool CheckNeedUpgradeAddress(string connectionString)
		{
			bool ret = _mdNeedAddressUpgrade;
			// With an empty connection string the lookup is skipped and the stored answer is
			// returned as is.
			if (ret && !string.IsNullOrEmpty(connectionString))
			{
				// Reached from Execute only after CheckNeedInstall found all registered classes,
				// so the Address lookup finds a class.
				MetaFieldCollection addressMfc = DataContext.Current.MetaModel.MetaClasses["Address"].Fields;
				if ((addressMfc.Contains("Email") && Convert.ToInt32(addressMfc["Email"].Attributes["MaxLength"]) == 256) ||
					(addressMfc.Contains("Name") && Convert.ToInt32(addressMfc["Name"].Attributes["MaxLength"]) == 128)
					)
				{
					ret = false;
					_mdNeedAddressUpgrade = false;
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns true when any registered class is missing. The result is stored back, so once it
		/// is false it stays false; while it is true, every call looks again.
		/// </summary>
		private static bool CheckNeedInstall(string connectionString)
		{
			bool ret = _mdNeedInstall;
			if (ret && !string.IsNullOrEmpty(connectionString))
			{
				// Any stops at the first missing name; e.g. if only CreditCard is absent, the
				// lookups for Address, Organization and RecentReferenceHistory are skipped.
				ret = RegisteredMcNames.Any(x => DataContext.Current.MetaModel.MetaClasses[x] == null);
				_mdNeedInstall = ret;
			}
			return ret;
		}

		/// <summary>
		/// Returns true while Contact lacks UserId; when the field is found the stored answer
		/// becomes false and later calls return false without a lookup.
		/// </summary>
		private static bool CheckNeedUpgradeContact(string connectionString)
		{
			bool ret = _mdNeedContactUpgrade;
			if (ret && !string.IsNullOrEmpty(connectionString))
			{
				MetaFieldCollection mfc = DataContext.Current.MetaModel.MetaClasses["Contact"].Fields;
				if (mfc.Contains("UserId"))
				{
					ret = false;
				}

				_mdNeedContactUpgrade = ret;
			}
			return ret;
		}

		/// <summary>
		/// True exactly when Contact has no Password field.
		/// </summary>
		private static bool CheckNeedUpgradeContactPassword()
		{
			MetaFieldCollection mfc = DataContext.Current.MetaModel.MetaClasses["Contact"].Fields;
			return !(mfc.Contains("Password"));
		}

		/// <summary>
		/// True when either consent field is absent; e.g. AcceptMarketingEmail present but
		/// ConsentUpdated missing still gives true.
		/// </summary>
		private static bool CheckNeedUpgradeContactConsentData()
		{
			MetaFieldCollection mfc = DataContext.Current.MetaModel.MetaClasses["Contact"].Fields;
			return !(mfc.Contains("AcceptMarketingEmail") && mfc.Contains("ConsentUpdated"));
		}

		/// <summary>
		/// Returns false for an empty connection string; otherwise true when Organization lacks
		/// OrgCustomerGroup. Nothing is cached, so each run reads the fields again.
		/// </summary>
		private static bool CheckNeedUpgradeOrganization(string connectionString)
		{
			bool retVal = false;

			if (!string.IsNullOrEmpty(connectionString))
			{
				MetaFieldCollection mfc = DataContext.Current.MetaModel.MetaClasses["Organization"].Fields;
				retVal = !(mfc.Contains("OrgCustomerGroup"));
			}

			return retVal;
		}

		/// <summary>
		/// Returns false for an empty connection string; otherwise true when no ContactNote class
		/// exists in the meta model.
		/// </summary>
		private static bool CheckNeedAddContactNote(string connectionString)
		{
			bool retVal = false;

			if (!string.IsNullOrEmpty(connectionString))
			{
				retVal = (DataContext.Current.MetaModel.MetaClasses["ContactNote"] == null);
			}

			return retVal;
		}

		#region MetaData for Customers
		/// <summary>
		/// Installs the customers meta data.
		/// </summary>
		private static void InstallCustomersMetaData()
		{
			// ChangeTrackingManifest Install
			using (MetaClassManagerEditScope c = DataContext.Current.MetaModel.BeginEdit())
			{
				// First scope installs only the modules; the classes are created in a second scope
				// so they can be activated against an installed change-tracking module.
				var manager = DataContext.Current.MetaModel;

				var changeTrackingManifest = ChangeTrackingManager.CreateModuleManifest();
				ModuleManifest recentReferenceManifest = RecentReferenceManager.CreateModuleManifest();

				// Recent reference install is nested here, so it is attempted only in the same
				// pass that installs change tracking; if change tracking already exists, neither
				// is touched.
				if (!ModuleManager.IsModuleInstalled(changeTrackingManifest))
				{
					// Maps the change-tracking columns to global meta info labels and stores
					// creator and modifier ids as guids.
					AttributeCollection options = new AttributeCollection();
					options.Add("CreatorId", "{GlobalMetaInfo:Creator}");
					options.Add("Created", "{GlobalMetaInfo:Created}");
					options.Add("Modified", "{GlobalMetaInfo:Modified}");
					options.Add("ModifierId", "{GlobalMetaInfo:Modifier}");
					options.Add("UserType", "guid");
					ModuleManager.Install(changeTrackingManifest, options);

					// unfortunatelly if entry doesn't exist RecentReference cannot be installed
					if (!ModuleManager.IsModuleInstalled(recentReferenceManifest))
					{
						// The manifest is appended only when the module list is empty, so an
						// already populated list is left as it is.
						if (ModuleManager.Modules.Count == 0)
							ModuleManager.Modules.Add(changeTrackingManifest);

						ModuleManager.Install(recentReferenceManifest);
					}

					// Saving sits inside the if, so when the modules were already installed this
					// scope is disposed without saving anything.
					c.SaveChanges();
				}
			}

			// This classe data
			using (MetaClassManagerEditScope c = DataContext.Current.MetaModel.BeginEdit())
			{
				var manager = DataContext.Current.MetaModel;

				var changeTrackingManifest = ChangeTrackingManager.CreateModuleManifest();
				var recentReferenceManifest = RecentReferenceManager.CreateModuleManifest();

				// Enums are created before any class because the enum fields below refer to them
				// by name, e.g. OrganizationType and ContactGroup.
				EntityObjectHelper.ManagedEnumToMetaEnum(typeof(Organization.eOrganizationType), "OrganizationType");

				// BusinessCategory
				MetaFieldType metaEnumBusinessCategory = MetaEnum.Create("BusinessCategory", "BusinessCategory", false);
				// Each item's id equals its order number, running 1 to 19.
				MetaEnum.AddItem(metaEnumBusinessCategory, 1, "Arts & Entertainment", 1);
				MetaEnum.AddItem(metaEnumBusinessCategory, 2, "Automotive", 2);
				MetaEnum.AddItem(metaEnumBusinessCategory, 3, "Business & Professional Services", 3);
				MetaEnum.AddItem(metaEnumBusinessCategory, 4, "Clothing & Accessories", 4);
				MetaEnum.AddItem(metaEnumBusinessCategory, 5, "Community & Government", 5);
				MetaEnum.AddItem(metaEnumBusinessCategory, 6, "Computers & Electronics", 6);
				MetaEnum.AddItem(metaEnumBusinessCategory, 7, "Construction & Contractors", 7);
				MetaEnum.AddItem(metaEnumBusinessCategory, 8, "Education", 8);
				MetaEnum.AddItem(metaEnumBusinessCategory, 9, "Food & Dining", 9);
				MetaEnum.AddItem(metaEnumBusinessCategory, 10, "Health & Medicine", 10);
				MetaEnum.AddItem(metaEnumBusinessCategory, 11, "Home & Garden", 11);
				MetaEnum.AddItem(metaEnumBusinessCategory, 12, "Industry & Agriculture", 12);
				MetaEnum.AddItem(metaEnumBusinessCategory, 13, "Legal & Financial", 13);
				MetaEnum.AddItem(metaEnumBusinessCategory, 14, "Media & Communications", 14);
				MetaEnum.AddItem(metaEnumBusinessCategory, 15, "Personal Care & Services", 15);
				MetaEnum.AddItem(metaEnumBusinessCategory, 16, "Real Estate", 16);
				MetaEnum.AddItem(metaEnumBusinessCategory, 17, "Shopping", 17);
				MetaEnum.AddItem(metaEnumBusinessCategory, 18, "Sports & Recreation", 18);
				MetaEnum.AddItem(metaEnumBusinessCategory, 19, "Travel & Transportation", 19);

				// AddressType becomes a multi-select enum, so one address can carry several type
				// values.
				EntityObjectHelper.ManagedEnumToMultiSelectMetaEnum(typeof(CustomerAddressTypeEnum), "AddressType");
				EntityObjectHelper.ManagedEnumToMetaEnum(typeof(CustomerContact.eContactGroup), "ContactGroup");
				EntityObjectHelper.ManagedEnumToMetaEnum(typeof(CreditCard.eCreditCardType), "CreditCardType");

				// Identity primary key; activating change tracking right after creation gives the
				// class the creator, created, modifier and modified fields set up above.
				MetaClass contactClass = manager.CreateMetaClass("Contact", "{Customer:ContactList}", "{Customer:ContactList}", "cls_Contact", PrimaryKeyIdValueType.Identity);
				ModuleManager.Activate(contactClass, changeTrackingManifest);

				// Create fields
				using (MetaFieldBuilder fieldBuilder = new MetaFieldBuilder(contactClass))
				{
					contactClass.TitleFieldName = "FullName";
					fieldBuilder.CreateText("FullName", "{Customer:Contact_mf_FullName}", false, 200, false, false);
					fieldBuilder.CreateText("LastName", "{Customer:Contact_mf_LastName}", false, 64, false, false);
					fieldBuilder.CreateText("FirstName", "{Customer:Contact_mf_FirstName}", false, 64, false, false);
					fieldBuilder.CreateText("MiddleName", "{Customer:Contact_mf_MiddleName}", true, 64, false, false);
					fieldBuilder.CreateText("Password", "{Customer:Contact_mf_Password}", true, 256, false, false);
					fieldBuilder.CreateEmail("Email", "{Customer:Contact_mf_Email}", false, 254, false, false);
					fieldBuilder.CreateDateTime("BirthDate", "{Customer:Contact_mf_BirthDate}", true, false, false);
					fieldBuilder.CreateDateTime("LastOrder", "{Customer:Contact_mf_LastOrder}", true, false, false);
					// Uses the ContactGroup enum created a few lines above; the same enum backs
					// Organization.OrgCustomerGroup.
					fieldBuilder.CreateEnumField("CustomerGroup", "{Customer:Contact_mf_CustomerGroup}", "ContactGroup", true, String.Empty, true, false);
					fieldBuilder.CreateText("Code", "{Customer:Contact_mf_Code}", true, 100, false, false);
					// Same arguments as InstallUserId, so a fresh install and an upgraded schema
					// end up with the same UserId field.
					fieldBuilder.CreateText("UserId", "{Customer:Contact_mf_UserId}", false, 512, true, false);
					fieldBuilder.CreateText("PreferredLanguage", "{Customer:Contact_mf_PreferredLanguage}", true, 100, false, false);
					fieldBuilder.CreateText("PreferredCurrency", "{Customer:Contact_mf_PreferredCurrency}", true, 100, false, false);
					fieldBuilder.CreateText("RegistrationSource", "{Customer:Contact_mf_RegistrationSource}", true, 100, false, false);
					fieldBuilder.CreateCheckBoxBoolean("AcceptMarketingEmail", "{Customer:Contact_mf_AcceptMarketingEmail}", true, false, "AcceptMarketingEmail", false);
					fieldBuilder.CreateDateTime("ConsentUpdated", "{Customer:Contact_mf_ConsentUpdated}", true, false, false);
					// Gives the generated primary key field a localized label; the key field
					// exists only after CreateMetaClass, so this cannot come earlier.
					contactClass.Fields[MetaClassManager.GetPrimaryKeyName(contactClass.Name)].FriendlyName = "{GlobalMetaInfo:PrimaryKeyId}";

					// Field creation is committed by the builder before permissions are added to
					// the class.
					fieldBuilder.SaveChanges();
				}

				contactClass.AddPermissions();

				// Organization
				MetaClass organizationClass = manager.CreateMetaClass("Organization", "{Customer:Organization_mc}", "{Customer:Organizations}", "cls_Organization", PrimaryKeyIdValueType.Identity);
				ModuleManager.Activate(organizationClass, changeTrackingManifest);

				// Create fields
				using (MetaFieldBuilder fieldBuilder = new MetaFieldBuilder(organizationClass))
				{
					organizationClass.TitleFieldName = "Name";
					fieldBuilder.CreateText("Name", "{Customer:Organization_mf_Name}", false, 100, false, false);
					fieldBuilder.CreateLongText(MetaFieldDescriptionAttr, "{Customer:Organization_mf_Description}", true, false);
					// Points at Contact, so Contact has to be created before Organization.
					fieldBuilder.CreateReference("PrimaryContact", "{Customer:Organization_mf_PrimaryContact}", true, "Contact", false);
					fieldBuilder.CreateEnumField("OrganizationType", "{Customer:Organization_mf_OrganizationType}", "OrganizationType", true, string.Empty, true, false);
					// Same definition that UpdateOrganization adds to older schemas.
					fieldBuilder.CreateEnumField("OrgCustomerGroup", "{Customer:Organization_mf_OrgCustomerGroup}", "ContactGroup", true, String.Empty, true, false);
					fieldBuilder.CreateEnumField("BusinessCategory", "{Customer:Organization_mf_BusinessCategory}", "BusinessCategory", true, String.Empty, true, false);
					organizationClass.Fields[MetaClassManager.GetPrimaryKeyName(organizationClass.Name)].FriendlyName = "{GlobalMetaInfo:PrimaryKeyId}";

					fieldBuilder.SaveChanges();
				}

				organizationClass.AddPermissions();

				// Address
				MetaClass addressClass = manager.CreateMetaClass("Address", "{Customer:Address_mc}", "{Customer:Addresses}", "cls_Address", PrimaryKeyIdValueType.Identity);
				ModuleManager.Activate(addressClass, changeTrackingManifest);

				// Create fields
				using (MetaFieldBuilder fieldBuilder = new MetaFieldBuilder(addressClass))
				{
					addressClass.TitleFieldName = "Name";
					// Name 128 and Email 256 below are the lengths CheckNeedUpgradeAddress looks
					// for, so a freshly installed Address is never widened again.
					fieldBuilder.CreateText("Name", "{Customer:Address_mf_Name}", false, 128, false, false);
					fieldBuilder.CreateText("LastName", "{Customer:Address_mf_LastName}", true, 64, false, false);
					fieldBuilder.CreateText("FirstName", "{Customer:Address_mf_FirstName}", true, 64, false, false);
					fieldBuilder.CreateText("OrganizationName", "{Customer:Address_mf_OrganizationName}", true, 64, false, false);
					fieldBuilder.CreateText("Line1", "{Customer:Address_mf_Line1}", true, 80, false, false);
					fieldBuilder.CreateText("Line2", "{Customer:Address_mf_Line2}", true, 80, false, false);
					fieldBuilder.CreateText("City", "{Customer:Address_mf_City}", true, 64, false, false);
					fieldBuilder.CreateText("State", "{Customer:Address_mf_State}", true, 64, false, false);
					fieldBuilder.CreateText("CountryCode", "{Customer:Address_mf_CountryCode}", true, 50, false, false);
					fieldBuilder.CreateText("CountryName", "{Customer:Address_mf_CountryName}", true, 50, false, false);
					fieldBuilder.CreateText("PostalCode", "{Customer:Address_mf_PostalCode}", true, 20, false, false);
					fieldBuilder.CreateText("RegionCode", "{Customer:Address_mf_RegionCode}", true, 50, false, false);
					fieldBuilder.CreateText("RegionName", "{Customer:Address_mf_RegionName}", true, 64, false, false);
					fieldBuilder.CreateText("DaytimePhoneNumber", "{Customer:Address_mf_DaytimePhoneNumber}", true, 32, false, false);
					fieldBuilder.CreateText("EveningPhoneNumber", "{Customer:Address_mf_EveningPhoneNumber}", true, 32, false, false);
					fieldBuilder.CreateEmail("Email", "{Customer:Address_mf_Email}", true, 256, false, false);
					fieldBuilder.CreateCheckBoxBoolean("IsDefault", "{Customer:Address_mf_IsDefault}", false, false, "IsDefault", false);
					// Required field backed by the multi-select AddressType enum.
					fieldBuilder.CreateEnumField("AddressType", "{Customer:Address_mf_AddressType}", "AddressType", false, string.Empty, false, false);
					addressClass.Fields[MetaClassManager.GetPrimaryKeyName(addressClass.Name)].FriendlyName = "{GlobalMetaInfo:PrimaryKeyId}";

					fieldBuilder.SaveChanges();
				}

				addressClass.AddPermissions();


				// Credit Card
				MetaClass creditCardClass = manager.CreateMetaClass("CreditCard", "{Customer:CreditCard_mc}", "{Customer:CreditCards_mc}", "cls_CreditCard", PrimaryKeyIdValueType.Identity);
				ModuleManager.Activate(creditCardClass, changeTrackingManifest);

				// Create fields
				using (MetaFieldBuilder fieldBuilder = new MetaFieldBuilder(creditCardClass))
				{
					creditCardClass.TitleFieldName = "CreditCardNumber";
					// CreditCardNumber is the title field and is required, as are CardType and
					// LastFourDigits; the expiration fields are optional integers with no default.
					fieldBuilder.CreateText("CreditCardNumber", "{Customer:CreditCard_mf_CreditCardNumber}", false, 512, false, false);
					fieldBuilder.CreateEnumField("CardType", "{Customer:CreditCard_mf_CardType}", "CreditCardType", false, String.Empty, true, false);
					fieldBuilder.CreateText("LastFourDigits", "{Customer:CreditCard_mf_LastFourDigits}", false, 4, false, false);
					fieldBuilder.CreateText("SecurityCode", "{Customer:CreditCard_mf_SecurityCode}", true, 255, false, false);
					fieldBuilder.CreateInteger("ExpirationYear", "{Customer:CreditCard_mf_ExpirationYear}", true, null, false);
					fieldBuilder.CreateInteger("ExpirationMonth", "{Customer:CreditCard_mf_ExpirationMonth}", true, null, false);
					creditCardClass.Fields[MetaClassManager.GetPrimaryKeyName(creditCardClass.Name)].FriendlyName = "{GlobalMetaInfo:PrimaryKeyId}";

					fieldBuilder.SaveChanges();
				}

				creditCardClass.AddPermissions();
				#endregion

				#region MetaData Relations For Customers
				//---------- create reference
				// Organization
				using (var fb = new MetaFieldBuilder(manager.MetaClasses[organizationClass.Name]))
				{
					// References are added only after all four classes exist because they point at
					// each other, e.g. Address to Contact and Contact to Address; Parent makes
					// organizations a self-referencing hierarchy.
					fb.CreateReference("Parent", "{Customer:Parent}", true, organizationClass.Name, false);
				}

				// CreditCard
				using (var fb = new MetaFieldBuilder(manager.MetaClasses[creditCardClass.Name]))
				{
					fb.CreateReference("Contact", "{Customer:CreditCard_mf_Contact}", true, contactClass.Name, false);
					fb.CreateReference("Organization", "{Customer:CreditCard_mf_Organization}", true, organizationClass.Name, false);
					fb.CreateReference("Address", "{Customer:CreditCard_mf_Address}", true, addressClass.Name, false);
				}

				// Address
				using (var fb = new MetaFieldBuilder(manager.MetaClasses[addressClass.Name]))
				{
					fb.CreateReference("Contact", "{Customer:Address_mf_Contact}", true, contactClass.Name, false);
					fb.CreateReference("Organization", "{Customer:Address_mf_Organization}", true, organizationClass.Name, false);
				}

				// Contact
				using (var fb = new MetaFieldBuilder(manager.MetaClasses[contactClass.Name]))
				{
					fb.CreateReference("Owner", "{Customer:Contact_mf_Owner}", true, organizationClass.Name, false);
					fb.CreateReference("PreferredShippingAddress", "{Customer:Contact_mf_PreferredShippingAddress}", true, addressClass.Name, false);
					fb.CreateReference("PreferredBillingAddress", "{Customer:Contact_mf_PreferredBillingAddress}", true, addressClass.Name, false);
				}

				// Shared with the upgrade branch; here the full install also gives ContactNote a
				// Contact reference.
				var contactNoteClass = CreateContactNoteMetaClass(manager, changeTrackingManifest);

				// Contact Note
				using (var fb = new MetaFieldBuilder(contactNoteClass))
				{
					// Reuses the Address Contact label key for the ContactNote reference.
					fb.CreateReference("Contact", "{Customer:Address_mf_Contact}", true, contactClass.Name, false);
				}

				// ContactNote is included so its fields and its Contact reference also receive
				// description keys.
				var metaClassNames = new string[]
				{
					contactClass.Name, addressClass.Name, creditCardClass.Name, organizationClass.Name, contactNoteClass.Name
				};

				//---------- create metadata description
				foreach (var className in metaClassNames)
				{
					// Runs after all references exist, so reference fields such as Contact.Owner
					// get descriptions too.
					foreach (MetaField mf in manager.MetaClasses[className].Fields)
					{
						AddMetaFieldDescription(mf);
					}
				}

				// One save commits the classes, enums, references and descriptions created in this
				// scope.
				c.SaveChanges();
			}
		}
		#endregion

		/// <summary>
		/// Creates ContactNote with title, type and content fields and permissions, and activates
		/// change tracking on it. The caller owns the edit scope and must save it.
		/// </summary>
		private static MetaClass CreateContactNoteMetaClass(MetaClassManager manager, ModuleManifest changeTrackingManifest)
		{
			MetaClass contactNoteClass = manager.CreateMetaClass("ContactNote", "{Customer:ContactNote_mc}", "{Customer:ContactNotes}", "cls_ContactNote", PrimaryKeyIdValueType.Identity);
			ModuleManager.Activate(contactNoteClass, changeTrackingManifest);

			// Create fields
			using (MetaFieldBuilder fieldBuilder = new MetaFieldBuilder(contactNoteClass))
			{
				contactNoteClass.TitleFieldName = "NoteTitle";
				// NoteTitle and NoteType are required text of at most 50 characters; NoteContent
				// is required long text.
				fieldBuilder.CreateText("NoteTitle", "{Customer:NoteTitle}", false, 50, false, false);
				fieldBuilder.CreateText("NoteType", "{Customer:NoteType}", false, 50, false, false);
				fieldBuilder.CreateLongText("NoteContent", "{Customer:NoteContent}", false, false);
				contactNoteClass.Fields[MetaClassManager.GetPrimaryKeyName(contactNoteClass.Name)].FriendlyName = "{GlobalMetaInfo:PrimaryKeyId}";

				fieldBuilder.SaveChanges();
			}

			contactNoteClass.AddPermissions();

			return contactNoteClass;
		}

		/// <summary>
		/// Adds OrgCustomerGroup to Organization inside its own edit scope, committing the builder
		/// first and then the scope.
		/// </summary>
		private static void UpdateOrganization(string connectionString)
		{
			// Update organization
			using (MetaClassManagerEditScope c = DataContext.Current.MetaModel.BeginEdit())
			{
				using (var fieldBuilder = new MetaFieldBuilder(DataContext.Current.MetaModel.MetaClasses["Organization"]))
				{
					fieldBuilder.CreateEnumField("OrgCustomerGroup", "{Customer:Organization_mf_OrgCustomerGroup}", "ContactGroup", true, String.Empty, true, false);

					fieldBuilder.SaveChanges();
				}
				c.SaveChanges();
			}
		}

		/// <summary>
		/// Adds the required UserId field to Contact, then stores that the Contact upgrade is done
		/// so CheckNeedUpgradeContact returns false without a lookup.
		/// </summary>
		private static void InstallUserId(string connectionString)
		{
			using (MetaFieldBuilder builder = new MetaFieldBuilder(DataContext.Current.MetaModel.MetaClasses["Contact"]))
			{
				builder.CreateText("UserId", "{Customer:Contact_mf_UserId}", false, 512, true, false);
				builder.SaveChanges();
			}
			_mdNeedContactUpgrade = false;

		}

		/// <summary>
		/// Adds an optional Password text field to Contact. Nothing is cached, so
		/// CheckNeedUpgradeContactPassword keeps checking the field on each run.
		/// </summary>
		private static void InstallPassword()
		{
			using (MetaFieldBuilder builder = new MetaFieldBuilder(DataContext.Current.MetaModel.MetaClasses["Contact"]))
			{
				builder.CreateText("Password", "{Customer:Contact_mf_Password}", true, 512, false, false);
				builder.SaveChanges();
			}

		}

		/// <summary>
		/// Adds the optional marketing-consent checkbox and its date field to Contact in one
		/// builder save.
		/// </summary>
		private static void InstallConsentData()
		{
			using (MetaFieldBuilder builder = new MetaFieldBuilder(DataContext.Current.MetaModel.MetaClasses["Contact"]))
			{
				builder.CreateCheckBoxBoolean("AcceptMarketingEmail", "{Customer:Contact_mf_AcceptMarketingEmail}", true, false, "AcceptMarketingEmail", false);
				builder.CreateDateTime("ConsentUpdated", "{Customer:Contact_mf_ConsentUpdated}", true, false, false);
				builder.SaveChanges();
			}
		}

		#region Install demo demosite's customers
		/// <summary>
		/// Installs the customers demo data.
		/// </summary>
		private static void InstallCustomersDemoData()
		{
			// Creates five demo contacts in sequence; it runs only after InstallCustomersMetaData
			// has created the Contact class.
			CreateContact("Order", "Supervisor", "supervisor@unknowdomain.domain", "supervisor", OrderRoles.OrderSupervisorRole);
			CreateContact("Order", "Manager", "manager@unknowdomain.domain", "manager", OrderRoles.OrderManagerRole);
			CreateContact("Shipping", "Manager", "shipping@unknowdomain.domain", "shipping", OrderRoles.ShippingManagerRole);
			CreateContact("Receiving", "Manager", "receiving@unknowdomain.domain", "receiving", OrderRoles.ReceivingManagerRole);
			CreateContact("Admin", "", "admin@example.com", "admin@example.com", OrderRoles.OrderManagerRole);
		}

		#endregion

		/// <summary>
		/// Creates the contact.
		/// </summary>
		/// <param name="firstName">Name of the first.</param>
		/// <param name="lastName">Name of the last.</param>
		/// <param name="email">The email.</param>
		/// <param name="login">The login.</param>
		/// <param name="role">The role.</param>
		private static void CreateContact(string firstName, string lastName, string email, string login, string role)
		{
			// The contact is created from a principal whose identity name is the login and which
			// has no roles.
			CustomerContact contact = CustomerContact.CreateInstance(new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(login), null));
			// First and last name are joined with a space even when one is empty, so the admin
			// contact's full name is "Admin " with a trailing space.
			contact.FullName = firstName + " " + lastName;
			contact.FirstName = firstName;
			contact.LastName = lastName;
			contact.Email = email;
			contact.SaveChanges();
		}

		/// <summary>
		/// Adds a localized description key to the field; a null field is ignored.
		/// </summary>
		private static void AddMetaFieldDescription(MetaField mf)
		{
			if (mf != null)
			{
				// The key is built from the class and field names, e.g. Contact.Email gives
				// "{Customer:Contact_mf_Email_Description}".
				mf.Attributes.Add(MetaFieldDescriptionAttr,
					string.Format("{{Customer:{0}_mf_{1}_Description}}", mf.MetaClass.Name, mf.Name));
			}
		}

		/// <summary>
		/// Sets the Address Email and Name maximum lengths inside an edit scope; both fields must
		/// already exist, or the indexer lookups fail.
		/// </summary>
		private void UpdateAddressMetaFields(string connectionString)
		{
			using (MetaClassManagerEditScope c = DataContext.Current.MetaModel.BeginEdit())
			{
				var manager = DataContext.Current.MetaModel;

				MetaFieldCollection addressMfc = DataContext.Current.MetaModel.MetaClasses["Address"].Fields;
				addressMfc["Email"].Attributes["MaxLength"] = 256;
				addressMfc["Name"].Attributes["MaxLength"] = 128;
				c.SaveChanges();
			}
		}
	}
}
