namespace EPiServer.Business.Commerce.Welvoria.CreditOnAccount
{
    
    
    public partial class PaymentMethod
    {
        
        /// <summary>
        /// Message control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Literal Message;
    }
}
