/*
 * Holds a postal and contact address for checkout. It can be copied from a customer address,
 * turned into an order address, checked field by field or written out as JSON. The copying
 * constructor and ToOrderAddress map this type's names to the commerce ones: Title to Name,
 * Company to OrganizationName, PhoneNumber to DaytimePhoneNumber, Town to City and County to
 * State. ValidationResults rebuilds its list on every read by finding the required properties by
 * name through reflection. IsValid reads that list again each time, so each call repeats the
 * country lookup.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class Address
    {
        public Guid AddressId { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Company { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public string PostalCode { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        public bool IsDefaultBillingAddress { get; set; }
        public bool IsDefaultShippingAddress { get; set; }

        public Address() { }

        /// <summary>
        /// A null address leaves every property at its default, with an empty AddressId and both
        /// default flags false. A non-null address never sets the default flags either.
        /// </summary>
        public Address(Mediachase.Commerce.Customers.CustomerAddress address)
        {
            if (address == null)
            {
                return;
            }

            // The id goes through its string form, which must parse as a GUID or the Guid
            // constructor throws.
            AddressId = new Guid(address.AddressId.ToString());
            Title = address.Name;
            FirstName = address.FirstName;
            LastName = address.LastName;
            Company = address.OrganizationName;
            Email = address.Email;
            PhoneNumber = address.DaytimePhoneNumber;
            CountryCode = address.CountryCode;
            CountryName = address.CountryName;
            PostalCode = address.PostalCode;
            Line1 = address.Line1;
            Line2 = address.Line2;
            Town = address.City;
            County = address.State;
        }

        /// <summary>
        /// Company, AddressId and the two default flags have no counterpart on the order address
        /// and are not carried over.
        /// </summary>
        public Mediachase.Commerce.Orders.OrderAddress ToOrderAddress()
        {
            return new Mediachase.Commerce.Orders.OrderAddress
                       {
                           Name = Title,
                           Email = Email,
                           Line1 = Line1,
                           Line2 = Line2,
                           City = Town,
                           FirstName = FirstName,
                           LastName = LastName,
                           CountryName = CountryName,
                           State = County,
                           DaytimePhoneNumber = PhoneNumber,
                           PostalCode = PostalCode,
                           CountryCode = CountryCode
                       };
        }

        public System.Collections.Generic.IEnumerable<ValidateAddressResult> ValidationResults
        {
            get
            {
                var result = new System.Collections.Generic.List<ValidateAddressResult>();

                // These strings must match property names exactly. A renamed property makes
                // GetProperty return null, and the read below then throws.
                var requiredAddressFields = new[]
                                                {
                                                    "Title", "FirstName", "LastName", "Email", "PhoneNumber",
                                                    "CountryCode", "PostalCode", "Line1", "Town"
                                                };

                var type = typeof (Address);
                // Each field adds exactly one result, so the list always holds nine entries in
                // this order. A failing field reports only its first problem.
                foreach (var field in requiredAddressFields)
                {
                    var prop = type.GetProperty(field);
                    // Values are trimmed, so a field holding only spaces counts as missing.
                    var value = prop.GetValue(this, null) == null ? String.Empty : prop.GetValue(this, null).ToString().Trim();

                    if (string.IsNullOrEmpty(value))
                    {
                        result.Add(new ValidateAddressResult
                                       {
                                           IsValid = false,
                                           FieldName = prop.Name,
                                           Message = LocalizationService.GetString("/Welvoria/CheckOut/AddressStep/MandatoryFieldMessage")
                                       });

                        continue;
                    }

                    if (prop.Name.Equals("Email", StringComparison.OrdinalIgnoreCase))
                    {
                        // An email passes only when it is 255 characters or fewer and
                        // StoreConstants.EmailValidationRegex matches it.
                        if (value.Length > 255 || !StoreConstants.EmailValidationRegex.IsMatch(value))
                        {
                            result.Add(new ValidateAddressResult
                                       {
                                           IsValid = false,
                                           FieldName = prop.Name,
                                           Message = LocalizationService.GetString("/Welvoria/CheckOut/AddressStep/InvalidEmailAddress")
                                       });

                            continue;
                        }
                    }

                    // A country code is rejected when the data returned by
                    // CountryManager.GetCountry has no rows in its Country table.
                    if (prop.Name.Equals("CountryCode", StringComparison.OrdinalIgnoreCase)
                        && (Mediachase.Commerce.Orders.Managers.CountryManager.GetCountry(CountryCode, false)).Country.Count == 0)
                    {
                        result.Add(new ValidateAddressResult
                        {
                            IsValid = false,
                            FieldName = "CountryCode",
                            Message = LocalizationService.GetString("/Welvoria/CheckOut/AddressStep/InvalidCountryCode")
                        });
                    }
                    else
                    {
                        result.Add(new ValidateAddressResult { IsValid = true, FieldName = prop.Name, Message = string.Empty });
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// True only when no entry is invalid. The full validation, country lookup included, runs
        /// on every read.
        /// </summary>
        public bool IsValid { get { return ValidationResults.Where(v => !v.IsValid).Count() == 0; } }

        /// <summary>
        /// Resolved from the service locator on each access instead of being stored.
        /// </summary>
        private static LocalizationService LocalizationService { get { return ServiceLocator.Current.GetInstance<LocalizationService>(); } }

        /// <summary>
        /// The address as JSON, its settable fields only, for the page scripts that fill the address form.
        /// </summary>
        public string ToSerializableString()
        {
            var serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Address));
            using (var stream = new System.IO.MemoryStream())
            {
                serializer.WriteObject(stream, this);
                // The serializer writes UTF-8, so the bytes are decoded with the same encoding.
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
