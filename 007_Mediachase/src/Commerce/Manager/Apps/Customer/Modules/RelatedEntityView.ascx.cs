/*
 * Shows, in a list view, the records related to one organization or contact, such as addresses,
 * credit cards, notes, orders, carts, membership account or role assignments. The relation is
 * chosen by the key "RelatedToClassName:RelatedClassName", which is read from view state and
 * looked up in a static map of RelatedViewInfo entries. OnInit configures the list view from that
 * entry and hooks paging, sorting and LoadComplete. Page_Load, those handlers and
 * AddItemsLink_Click all end in LoadDataAndDataBind. That method calls the entry's data source
 * with the request's ObjectId, may sort by the type of the first item, and binds the result.
 * AddItemsLink_Click links selected records by writing the current ObjectId into a field named by
 * the map entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Core;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps_Code.Customer;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.MetaDataPlus;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Config;
using Mediachase.Web.Console.Controls;
using EPiServer.ServiceLocation;
using EPiServer.Security;
using ICart = EPiServer.Commerce.Order.ICart;
using IOrderGroup = EPiServer.Commerce.Order.IOrderGroup;
using IOrderRepository = EPiServer.Commerce.Order.IOrderRepository;
using IPurchaseOrder = EPiServer.Commerce.Order.IPurchaseOrder;


namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
    public class RelatedEntityView : MCDataBoundControl
    {
        /// <summary>
        /// Both services are static and resolved through service location, so every instance of the
        /// control shares them.
        /// </summary>
        private static Injected<IOrderRepository> _orderRepository;
        private static Injected<SecurityEntityProvider> _securityEntityProvider;

        protected CalretecListViewControlWithoutDockTop MyListView;
        protected LinkButton AddItemsLink;

        /// <summary>
        /// Describes one related list: how the list view is configured, which function supplies its
        /// rows, which column is the row key, and which field to set when records are linked
        /// through AddItemsLink_Click.
        /// </summary>
        private class RelatedViewInfo
        {
            #region Fields

            /// <summary>
            /// The default key column, overridden in the map for membership accounts ("UserName"),
            /// role assignments ("RoleAssignId") and order groups ("OrderGroupId").
            /// </summary>
            public string PrimaryKeyName = "PrimaryKeyId";
            /// <summary>
            /// Receives the owning entity's key, which LoadDataAndDataBind builds from the
            /// request's ObjectId.
            /// </summary>
            public Func<PrimaryKeyId, IEnumerable> FuncDataSource;
            string _placeName = null;

            #endregion

            #region Properties

            /// <summary>
            /// Gets or sets the name of the view.
            /// </summary>
            /// <value>The name of the view.</value>
            public string ViewName { get; set; }
            /// <summary>
            /// Gets or sets System.Func&lt;System.String&gt; represents method to get place name at run time.
            /// </summary>
            /// <value>The func place name.</value>
            public Func<string> FuncCalculatedPlaceName { get; set; }
            /// <summary>
            /// Gets or sets the name of the place.
            /// </summary>
            /// <value>The name of the place.</value>
            public string PlaceName 
            {
                // A place name set explicitly always wins. Only when it is null is
                // FuncCalculatedPlaceName invoked, and it runs again on every read.
                // Contact:RoleAssignment uses this path, so its place name follows the current
                // security scope setting.
                get
                {
                    string retVal = this._placeName;
                    if (retVal == null && this.FuncCalculatedPlaceName != null)
                    {
                        retVal = this.FuncCalculatedPlaceName();
                    }
                    return retVal;
                }
                set
                {
                    this._placeName = value;
                }
            }
            /// <summary>
            /// Gets or sets a value indicating whether [tool bar enable].
            /// </summary>
            /// <value><c>true</c> if [tool bar enable]; otherwise, <c>false</c>.</value>
            public bool ToolBarEnable { get; set; }
            /// <summary>
            /// Gets or sets the name of the class.
            /// </summary>
            /// <value>The name of the class.</value>
            public string ClassName { get; set; }
            /// <summary>
            /// Gets or sets the name of the related field.
            /// </summary>
            /// <value>The name of the related field.</value>
            public string RelatedFieldName { get; set; }

            #endregion
        }

        /// <summary>
        /// Gets the class name.
        /// </summary>
        /// <value>The class name.</value>
        protected string ClassName
        {
            get
            {
                return Request["ClassName"];
            }
        }

        #region RelatedViewMap

        /// <summary>
        /// Keys are "RelatedToClassName:RelatedClassName", e.g. "Contact:Address". Entries without
        /// RelatedFieldName cannot link selected items in AddItemsLink_Click. "Contact:WishLists"
        /// and "Contact:ShoppingCarts" share a place name and a data source; GetShoppingList tells
        /// them apart by the "Tab" query value.
        /// </summary>
        static readonly Dictionary<string, RelatedViewInfo> RelatedViewMap = new Dictionary<string, RelatedViewInfo>
        {        
            // Organization
            { "Organization:Contact", new RelatedViewInfo { PlaceName = "OrganizationContact-List", ClassName = "Organization", ViewName= "EntityView", ToolBarEnable = true, FuncDataSource = GetOrganizationRelatedContacts, RelatedFieldName = "OwnerId" } },
            { "Organization:Address", new RelatedViewInfo { PlaceName = "OrganizationAddress-List", ClassName = "Organization", ViewName= "EntityView", ToolBarEnable = true, FuncDataSource = GetOrganizationRelatedAddresses} },
            { "Organization:Organization", new RelatedViewInfo { PlaceName = "OrganizationChild-List", ClassName = "Organization", ViewName= "EntityView", ToolBarEnable = true, FuncDataSource = GetChildOrganizations, RelatedFieldName = "ParentId" } },
            { "Organization:CreditCard", new RelatedViewInfo { PlaceName = "OrganizationCreditCards-List", ClassName = "Organization", ViewName= "EntityView", ToolBarEnable = true, FuncDataSource = GetOrganizationRelatedCreditCard} },
            
            // CustomerAddress
            { "Contact:Address", new RelatedViewInfo { PlaceName = "ContactAddress-List", ClassName = "Contact", ViewName= "EntityView", ToolBarEnable = true, FuncDataSource = GetContactRelatedAddresses} },
            // OrderNote and CreditCard
            { "Contact:OrderNote", new RelatedViewInfo { PlaceName = "ContactOrderNotes-List", ClassName = "Contact", ViewName= "EntityView", ToolBarEnable = false, FuncDataSource = GetContactOrderNotes}},
            { "Contact:CreditCard", new RelatedViewInfo { PlaceName = "ContactCreditCards-List", ClassName = "Contact", ViewName= "EntityView", ToolBarEnable = true, FuncDataSource = GetContactRelatedCreditCard} },
            // MembershipUser
            { "Contact:MembershipAccount", new RelatedViewInfo { PlaceName = "ContactMembershipAccount-List", ViewName = "EntityView", ClassName = "Contact", ToolBarEnable = true, PrimaryKeyName = "UserName", FuncDataSource = GetContactMembershipAccount } },
            // RoleAssignment
            { "Contact:RoleAssignment", new RelatedViewInfo { ClassName = "Contact", ViewName = "EntityView", FuncCalculatedPlaceName = () => SecurityContext.Current.IsSecurityScopeEnable ? "ContactRoleAssignment-List" : "ContactRoleAssignmentWithoutScope-List", ToolBarEnable = false, PrimaryKeyName = "RoleAssignId", FuncDataSource = GetContactRoleAssignments } },
            // Orders
            { "Contact:OrdersAll", new RelatedViewInfo { PlaceName = "CustomerOrders-List", ClassName = "Contact", ViewName = "EntityView", ToolBarEnable = false, PrimaryKeyName = "OrderGroupId", FuncDataSource = GetCustomerOrders} },
            // ShopingList
            { "Contact:WishLists", new RelatedViewInfo { PlaceName = "CustomerShoppingList-List", ClassName = "Contact", ViewName = "EntityView", ToolBarEnable = false, PrimaryKeyName = "OrderGroupId", FuncDataSource = GetShoppingList } },
            { "Contact:ShoppingCarts", new RelatedViewInfo { PlaceName = "CustomerShoppingList-List", ClassName = "Contact", ViewName = "EntityView", ToolBarEnable = false, PrimaryKeyName = "OrderGroupId", FuncDataSource = GetShoppingList} },
            // ContactNotes
            { "Contact:ContactNote", new RelatedViewInfo { PlaceName = "ContactContactNotes-List", ClassName = "Contact", ViewName= "EntityView", ToolBarEnable = true, FuncDataSource = GetContactNotes, RelatedFieldName = "ContactId" }},
        };
        #endregion

        #region Data Source Methods

        /// <summary>
        /// Loads the contact's purchase orders and payment plans together, ordered by OrderGroupId,
        /// and yields each order's notes oldest first as DataRowView rows. Being an iterator, it
        /// does no loading until LoadDataAndDataBind enumerates it.
        /// </summary>
        private static IEnumerable<DataRowView> GetContactOrderNotes(PrimaryKeyId contactPk)
        {
            OrderGroup[] orderArray = OrderContext.Current.LoadByCustomerId<PurchaseOrder>((Guid)contactPk);
            orderArray = orderArray.Concat(OrderContext.Current.LoadByCustomerId<PaymentPlan>((Guid)contactPk)).ToArray();
            orderArray = orderArray.OrderBy(x => x.OrderGroupId).ToArray();

            if (orderArray != null && orderArray.Length > 0)
            {
                foreach (var order in orderArray)
                {
                    // A fresh table is built for each order, so its rows are yielded before the
                    // next order's table is filled.
                    var ordersDataTable = new DataTable();
                    ordersDataTable.Columns.Add(new DataColumn("PrimaryKeyId", typeof (Guid)));
                    ordersDataTable.Columns.Add(new DataColumn("OrderNoteId", typeof(int)));
                    ordersDataTable.Columns.Add(new DataColumn("CustomerId", typeof(Guid)));
                    ordersDataTable.Columns.Add(new DataColumn("UserName", typeof (string)));
                    // Local mode makes the Created column treat stored values as local time.
                    ordersDataTable.Columns.Add(new DataColumn("Created", typeof (DateTime)) {DateTimeMode = DataSetDateTime.Local});
                    ordersDataTable.Columns.Add(new DataColumn("Title", typeof (string)));
                    ordersDataTable.Columns.Add(new DataColumn("Type", typeof(string)));
                    ordersDataTable.Columns.Add(new DataColumn("Detail", typeof(string)));                

                    foreach (OrderNote note in order.OrderNotes.OrderBy(x => x.Created))
                    {
                        DataRow dr = ordersDataTable.NewRow();
                        dr["OrderNoteId"] = note.OrderNoteId.Value;
                        dr["CustomerId"] = note.CustomerId;
                        dr["UserName"] = ManagementHelper.GetContactName(note.CustomerId);
                        dr["Created"] = note.Created;
                        dr["Title"] = note.Title;
                        dr["Type"] = note.Type;
                        dr["Detail"] = note.Detail;
                        //set primary key empty for hiding Delete CommandItem, order notes can't be deleted
                        dr["PrimaryKeyId"] = Guid.Empty;
                        ordersDataTable.Rows.Add(dr);
                    }
                    foreach (var dr in ordersDataTable.DefaultView)
                    {
                        yield return (DataRowView) dr;
                    }
                }
            }
        }

        /// <summary>
        /// Lists ContactNote entities whose ContactId equals the contact key's string form, sorted
        /// by their Created value. Each note is copied into a row, and the creator id is resolved
        /// to a display name through ManagementHelper.
        /// </summary>
        static IEnumerable<DataRowView> GetContactNotes(PrimaryKeyId contactPk)
        {
            var noteTable = new DataTable();
            noteTable.Columns.Add(new DataColumn("PrimaryKeyId", typeof(Guid)));
            noteTable.Columns.Add(new DataColumn("NoteTitle", typeof(string)));
            noteTable.Columns.Add(new DataColumn("NoteContent", typeof(string)));
            noteTable.Columns.Add(new DataColumn("CreatorId", typeof(Guid)));
            noteTable.Columns.Add(new DataColumn("Creator", typeof(string)));
            noteTable.Columns.Add(new DataColumn("Created", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Local });
            FilterElementCollection coll = new FilterElementCollection();
            FilterElement findingGroup = FilterElement.EqualElement("ContactId", contactPk.ToString());
            coll.Add(findingGroup);
            // Ordering compares the raw Created property values, so each value must be comparable
            // with the others.
            foreach (EntityObject note in BusinessManager.List("ContactNote", coll.ToArray()).OrderBy(x => x.Properties["Created"].Value))
            {
                DataRow dr = noteTable.NewRow();
                dr["NoteTitle"] = note["NoteTitle"];
                dr["NoteContent"] = note["NoteContent"];
                // Unlike order notes, these rows carry their real key.
                dr["PrimaryKeyId"] = (Guid)note.PrimaryKeyId.Value;
                dr["CreatorId"] = note["CreatorId"];
                dr["Creator"] = ManagementHelper.GetContactName((Guid)note["CreatorId"]);
                dr["Created"] = note["Created"];
                noteTable.Rows.Add(dr);
            }
            foreach (var dr in noteTable.DefaultView)
            {
                yield return (DataRowView)dr;
            }
        }
        
        /// <summary>
        /// Loads every cart of the contact and filters by the "Tab" query value. "WishLists" yields
        /// carts named "WishList" (ignoring case); "ShoppingCarts" yields all other carts. Any
        /// other or missing tab yields nothing.
        /// </summary>
        private static IEnumerable<IOrderGroup> GetShoppingList(PrimaryKeyId contactPk)
        {
            string tab = ManagementHelper.GetValueFromQueryString("Tab", String.Empty);

            // No cart name is passed here; filtering by name happens below.
            IEnumerable<ICart> carts = _orderRepository.Service.Load<ICart>((Guid)contactPk, null);
            if (carts.Any())
            {
                string wishListName = "WishList";
                if (String.Compare(tab, "WishLists", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var wishList = carts.Where(c => c.Name.Equals(wishListName, StringComparison.OrdinalIgnoreCase));
                    foreach (ICart cart in wishList)
                    {
                        yield return cart;
                    }
                }
                else if (String.Compare(tab, "ShoppingCarts", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var shoppingCarts = carts.Where(c => !c.Name.Equals(wishListName, StringComparison.OrdinalIgnoreCase));
                    foreach (ICart cart in shoppingCarts)
                    {
                        yield return cart;
                    }
                }
            }
        }
        
        /// <summary>
        /// Yields purchase orders only. Payment plans appear only as a source of notes in
        /// GetContactOrderNotes.
        /// </summary>
        private static IEnumerable<IPurchaseOrder> GetCustomerOrders(PrimaryKeyId contactPk)
        {
            IPurchaseOrder[] orders = OrderContext.Current.LoadByCustomerId<PurchaseOrder>((Guid)contactPk);
            if (orders != null && orders.Length > 0)
            {
                foreach (IPurchaseOrder po in orders)
                {
                    yield return po;
                }
            }
        }
        
        /// <summary>
        /// Yields zero or one membership user, depending on whether the contact has an account.
        /// </summary>
        private static IEnumerable<MembershipUser> GetContactMembershipAccount(PrimaryKeyId contactPk)
        {
            List<MembershipUser> members = new List<MembershipUser>();
            MembershipUser user = CustomerContext.Current.GetUserForContactId(contactPk);
            if (user != null)
            {
                members.Add(user);
            }
            return members;
        }
        
        /// <summary>
        /// Takes the role names that the security entity provider returns for the contact's user
        /// name. Each one is wrapped first as a GlobalRoleAssignment for that principal and then as
        /// a RoleAssignmentInfo. With no membership user the list is empty.
        /// </summary>
        private static IEnumerable<RoleAssignmentInfo> GetContactRoleAssignments(PrimaryKeyId contactPk)
        {
            MembershipUser user = CustomerContext.Current.GetUserForContactId(contactPk);
            List<RoleAssignmentInfo> assignments = new List<RoleAssignmentInfo>();
            if (user != null)
            {
                var globalRoleAssignments = _securityEntityProvider.Service.GetRolesForUser(user.UserName).Select(
                        name => new GlobalRoleAssignment(Principal.CreateInstance(user.UserName), name));

                foreach (GlobalRoleAssignment assignment in globalRoleAssignments)
                {
                    RoleAssignmentInfo role = new RoleAssignmentInfo(assignment);
                    assignments.Add(role);
                }
            }
            return assignments;
        }

        /// <summary>
        /// This and the following iterators yield an empty sequence when the organization or
        /// contact is not found.
        /// </summary>
        private static IEnumerable<EntityObject> GetOrganizationRelatedCreditCard(PrimaryKeyId orgPk)
        {
            Organization org = CustomerContext.Current.GetOrganizationById(orgPk);
            if (org != null)
            {
                foreach (CreditCard cc in org.CreditCards)
                {
                    yield return cc;
                }
            }
        }

        private static IEnumerable<EntityObject> GetContactRelatedCreditCard(PrimaryKeyId contactPk)
        {
            CustomerContact contact = CustomerContext.Current.GetContactById((Guid)contactPk);
            if (contact != null)
            {
                foreach (CreditCard cc in contact.ContactCreditCards)
                {
                    yield return cc;
                }
            }
        }

        private static IEnumerable<EntityObject> GetContactRelatedAddresses(PrimaryKeyId contactPk)
        {
            CustomerContact contact = CustomerContext.Current.GetContactById((Guid)contactPk);
            if (contact != null)
            {
                foreach (CustomerAddress addr in contact.ContactAddresses)
                {
                    yield return addr;
                }
            }
        }

        private static IEnumerable<EntityObject> GetOrganizationRelatedAddresses(PrimaryKeyId orgPk)
        {
            Organization org = CustomerContext.Current.GetOrganizationById(orgPk);
            if (org != null)
            {
                foreach (CustomerAddress addr in org.Addresses)
                {
                    yield return addr;
                }
            }
        }

        private static IEnumerable<EntityObject> GetOrganizationRelatedContacts(PrimaryKeyId orgPk)
        {
            Organization org = CustomerContext.Current.GetOrganizationById(orgPk);
            if(org != null)
            {
                foreach (CustomerContact cc in org.Contacts)
                {
                    yield return cc;
                }
            }
        }

        /// <summary>
        /// Not an iterator, so the organization lookup runs when the method is called, not when the
        /// result is enumerated. It returns an empty sequence when the organization is missing.
        /// </summary>
        private static IEnumerable<EntityObject> GetChildOrganizations(PrimaryKeyId orgPk)
        {
            IEnumerable<EntityObject> childOrg = Enumerable.Empty<EntityObject>();

            Organization org = CustomerContext.Current.GetOrganizationById(orgPk);
            if (org != null)
            {
                childOrg = org.ChildOrganizations.Cast<EntityObject>();
            }

            return childOrg;
        }
        #endregion

        #region Presentation

        /// <summary>
        /// Gets or sets the sort column.
        /// </summary>
        /// <value>The sort column.</value>
        string sortColumn { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        string sortOrder { get; set; }
        /// <summary>
        /// Parses the request's ObjectId. Guid.Empty is returned only when the value is absent; a
        /// value that is not a GUID makes the Guid constructor throw FormatException.
        /// </summary>
        public Guid EntityId
        {
            get
            {
                Guid rez = Guid.Empty;

                if (Request["ObjectId"] != null)
                {
                    rez = new Guid(Request["ObjectId"]);
                }
                return rez;
            }
        }

        /// <summary>
        /// Gets or sets the name of the related to class.
        /// </summary>
        /// <value>The name of the related to class.</value>
        public string RelatedToClassName
        {
            // Kept in view state so it survives postbacks. An unset value gives an empty string,
            // and the resulting key ":" matches no map entry.
            get
            {
                if (ViewState["RelatedToClassName"] == null) 
                    return string.Empty;
                return (string)ViewState["RelatedToClassName"];
            }
            set { ViewState["RelatedToClassName"] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the related class.
        /// </summary>
        /// <value>The name of the related class.</value>
        public string RelatedClassName
        {
            get
            {
                if (ViewState["RelatedClassName"] == null)
                    return string.Empty;
                return (string)ViewState["RelatedClassName"];
            }
            set { ViewState["RelatedClassName"] = value; }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Rebuilt from view state on each read. It is null when the key has no map entry, and
        /// every caller in this class checks for null before use.
        /// </summary>
        private RelatedViewInfo CurrentRelatedViewInfo
        {
            get 
            {
                RelatedViewInfo retVal = null;

                string key = RelatedToClassName + ":" + RelatedClassName;

                if (RelatedViewMap.ContainsKey(key))
                {
                     retVal = RelatedViewMap[key];                    
                }
                return retVal;
            }            
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds on the first request, or on a postback whose event target is the page's
            // CommandManager.
            if (!IsPostBack || String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
            {
                LoadDataAndDataBind();
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("function SelectItems_Refresh(params){");
            sb.Append("var obj = Sys.Serialization.JavaScriptSerializer.deserialize(params);");
            sb.Append("if(obj && obj.CommandArguments && obj.CommandArguments.SelectedValue)");
            // The client function posts back through AddItemsLink, passing the selected value as
            // the event argument; AddItemsLink_Click then reads it from "__EVENTARGUMENT".
            sb.AppendFormat("__doPostBack('{0}', obj.CommandArguments.SelectedValue);", AddItemsLink.UniqueID);
            sb.Append("}");

            // A new random key per request keeps this registration from colliding with another
            // one.
            ClientScript.RegisterStartupScript(this.Page, this.Page.GetType(),
                Guid.NewGuid().ToString("N"), sb.ToString(), true);                
        }

        private void LoadDataAndDataBind()
        {

            try
            {
                if (CurrentRelatedViewInfo != null)
                {
                    var list = new List<Object>();

                    if (list.Count == 0 )
                    {
                        // The Guid key is converted to PrimaryKeyId. The lazy data-source
                        // iterators run here, while the list is filled.
                        foreach (object item in CurrentRelatedViewInfo.FuncDataSource((PrimaryKeyId)EntityId))
                        {
                            list.Add(item);
                        }
                        // The type of the first item chooses the SortList overload. CreditCard is
                        // tested before EntityObject because credit cards are yielded as
                        // EntityObject, so the general branch would catch them first. With no sort
                        // order, or an item type none of these branches match (DataRowView,
                        // MembershipUser, carts, orders), items keep their source order.
                        if (!String.IsNullOrEmpty(sortOrder) && list.Count > 0 && list.FirstOrDefault() is CreditCard)
                        {
                            list = SortList(list.Cast<CreditCard>()).Cast<object>().ToList();
                        }
                        else if (!String.IsNullOrEmpty(sortOrder) && list.Count > 0 && list.FirstOrDefault() is EntityObject)
                        {
                            list = SortList(list.Cast<EntityObject>()).Cast<object>().ToList();
                        }
                        else if (!String.IsNullOrEmpty(sortOrder) && list.Count > 0 && list.FirstOrDefault() is MetaObject)
                        {
                            list = SortList(list.Cast<MetaObject>()).Cast<object>().ToList();
                        }
                        else if (!String.IsNullOrEmpty(sortOrder) && list.Count > 0 && list.FirstOrDefault() is RoleAssignmentInfo)
                        {
                            list = SortList(list.Cast<RoleAssignmentInfo>()).Cast<object>().ToList();
                        }


                        MyListView.DataSource = list;
                        // Tells the list view which column is the row key, e.g. "OrderGroupId" for
                        // orders and carts.
                        MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString(new string[] { CurrentRelatedViewInfo.PrimaryKeyName });
                        MyListView.DataBind();
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // An OperationCanceledException's message is shown to the user through a
                // client-side confirm script instead of escaping the page.
                string strScript = String.Format("CSManagementClient.confirmSubmit('{0}');", ex.Message);
                ScriptManager.RegisterStartupScript(this, typeof(RelatedEntityView), "calretec-RelatedEntityView", strScript, true);
            }
        }

        /// <summary>
        /// Orders by each property value's string form, so numeric values sort as text: "10" comes
        /// before "9".
        /// </summary>
        public IEnumerable<EntityObject> SortList(IEnumerable<EntityObject> list)
        {
            return (sortOrder.ToLowerInvariant() == "ascending") ? list.OrderBy(p => p.Properties[sortColumn].Value.ToString())
                                      : list.OrderByDescending(p => p.Properties[sortColumn].Value.ToString());
        }

        /// <summary>
        /// The "modified" column sorts by the Modified date itself; any other column sorts by its
        /// value's string form.
        /// </summary>
        public IEnumerable<MetaObject> SortList(IEnumerable<MetaObject> list)
        {
            if (sortColumn.ToLowerInvariant() == "modified")
            return (sortOrder.ToLowerInvariant() == "ascending") ? list.OrderBy(p => p.Modified)
                                      : list.OrderByDescending(p => p.Modified);

            return (sortOrder.ToLowerInvariant() == "ascending") ? list.OrderBy(p => p[sortColumn].ToString() )
                                      : list.OrderByDescending(p => p[sortColumn].ToString());
        }



        /// <summary>
        /// Recognises three columns, ignoring case. For any other column it returns null.
        /// </summary>
        internal IEnumerable<RoleAssignmentInfo> SortList(IEnumerable<RoleAssignmentInfo> list)
        {
            switch (sortColumn.ToLowerInvariant())
            {
                case "rolename":
                    return (sortOrder.ToLowerInvariant() == "ascending") ? list.OrderBy(p => p.RoleName.ToString())
                                          : list.OrderByDescending(p => p.RoleName.ToString());
                case "organizationname":
                    return (sortOrder.ToLowerInvariant() == "ascending") ? list.OrderBy(p => p.OrganizationName.ToString())
                                          : list.OrderByDescending(p => p.OrganizationName.ToString());
                case "checkmodefriendlyname":
                    return (sortOrder.ToLowerInvariant() == "ascending") ? list.OrderBy(p => p.CheckModeFriendlyName.ToString())
                                          : list.OrderByDescending(p => p.CheckModeFriendlyName.ToString());
            }
            return null;
        }

        /// <summary>
        /// Sorts only by card type name or by last four digits, ignoring case; any other column
        /// returns null.
        /// </summary>
        public IEnumerable<CreditCard> SortList(IEnumerable<CreditCard> list)
        {
            switch (sortColumn.ToLowerInvariant())
            {
                case "creditcardtypefriendlyname":
                    return (sortOrder.ToLowerInvariant() == "ascending") ? list.OrderBy(p => p.CreditCardTypeFriendlyName)
                                          : list.OrderByDescending(p => p.CreditCardTypeFriendlyName);
                case "lastfourdigits":
                    return (sortOrder.ToLowerInvariant() == "ascending") ? list.OrderBy(p => p.LastFourDigits.ToString())
                                          : list.OrderByDescending(p => p.LastFourDigits.ToString());
            }
            return null;
        }

        List<object> SortByInfo(List<object> currentDataSource)
        {
            return new List<object>();
        }

        /// <summary>
        /// Handlers are attached and the list view is configured from the map entry before
        /// base.OnInit runs. Without a map entry the list view keeps its own settings.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {          
           MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);
           MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(CurrentListView_Sorting);
           this.Page.LoadComplete += new EventHandler(Page_LoadComplete);
           if (CurrentRelatedViewInfo != null)
           {                
                MyListView.ShowTopToolbar = CurrentRelatedViewInfo.ToolBarEnable;
                MyListView.ViewId = CurrentRelatedViewInfo.ViewName;
                MyListView.PlaceName = CurrentRelatedViewInfo.PlaceName;
                MyListView.ClassName = CurrentRelatedViewInfo.ClassName;                
            }
            
            base.OnInit(e);
        }
        
        /// <summary>
        /// Any change of paging reloads the full data source and binds it again.
        /// </summary>
        void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
        {
            LoadDataAndDataBind();
        }
        
        /// <summary>
        /// Only a sortable admin-view column whose sort expression matches the request, ignoring
        /// case, updates the sort state and rebinds. SortDirection.ToString gives "Ascending" or
        /// "Descending", which SortList lower-cases before comparing with "ascending". The sort
        /// state is held in plain properties and does not outlive the request.
        /// </summary>
        void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
        {     
            foreach (ViewColumn col in MyListView.CurrentListView.GetAdminView().Columns)
            {
                if (col.AllowSorting && String.Compare(col.GetSortExpression(), e.SortExpression, true) == 0)
                {
                    sortOrder = e.SortDirection.ToString();
                    sortColumn = e.SortExpression;
                    LoadDataAndDataBind();
                }
            }
        }

        /// <summary>
        /// Rebinds and refreshes the update panel when the bind-grid flag is set for this list
        /// view's ID, or when the postback came from the CommandManager.
        /// </summary>
        void Page_LoadComplete(object sender, EventArgs e)
        {
            if (ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID) || String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
            {
                LoadDataAndDataBind();
                MyListView.MainUpdatePanel.Update();
            }
            
        }

        /// <summary>
        /// The event argument is a semicolon-separated list of unique keys, each holding an id and
        /// a meta class name. For each record whose class is known, the current ObjectId is written
        /// into RelatedFieldName and the record is saved. Example: under "Organization:Contact",
        /// each selected contact's OwnerId becomes the organization's key.
        /// </summary>
        protected void AddItemsLink_Click(object sender, EventArgs e)
        {
            if (CurrentRelatedViewInfo != null)
            {
                string selectedEntityIds = Request["__EVENTARGUMENT"];
                if (!String.IsNullOrEmpty(selectedEntityIds))
                {
                    string[] SelectedItemsArray = selectedEntityIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    PrimaryKeyId entityId = PrimaryKeyId.Parse(Request["ObjectId"]);
                    foreach (string selectedEntityId in SelectedItemsArray)
                    {
                        PrimaryKeyId id = PrimaryKeyId.Parse(MetaViewGroupUtil.GetIdFromUniqueKey(selectedEntityId));
                        string metaClassName = MetaViewGroupUtil.GetMetaTypeFromUniqueKey(selectedEntityId);

                        // Keys with no class name, or with "Not_Available_Type", are skipped
                        // without loading anything.
                        if (!String.IsNullOrEmpty(metaClassName) && metaClassName != "Not_Available_Type")
                        {
                            EntityObject entity = BusinessManager.Load(metaClassName, id);
                            // Records are updated only when the map entry names a related field
                            // and the loaded record has that property.
                            if (entity != null && !String.IsNullOrEmpty(CurrentRelatedViewInfo.RelatedFieldName) && entity.Properties[CurrentRelatedViewInfo.RelatedFieldName] != null)
                            {
                                entity[CurrentRelatedViewInfo.RelatedFieldName] = entityId;
                                BusinessManager.Update(entity);
                            }
                            
                        }
                    }
                    // Rebinds once after all selected records are processed, so the newly linked
                    // records show in the list.
                    LoadDataAndDataBind();
                }
            }
        }
    }       
}
