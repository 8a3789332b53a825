namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units
{
    using Mediachase.Commerce.Customers;

    /// <summary>
    /// Base for the company profile controls: the current customer, whose organization is the company.
    /// </summary>
    public class CompanyProfileControlBase : ControlBase
    {
        protected CustomerContact CurrentCustomerContact
        {
            get { return CustomerContext.Current.CurrentContact; }
        }
    }
}
