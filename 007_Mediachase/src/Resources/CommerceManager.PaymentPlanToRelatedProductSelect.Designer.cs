namespace Resources {
    internal partial class CommerceManager {
        
        internal static string PAYMENTPLAN_ERROR_CUSTOMER_NOT_FOUND {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_ERROR_CUSTOMER_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_ERROR_INCORRECT_AMOUNT {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_ERROR_INCORRECT_AMOUNT", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_INFORMATION {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_INFORMATION", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_LAST_PAYMENT_DATE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_LAST_PAYMENT_DATE", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_LAST_UPDATED {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_LAST_UPDATED", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_METHOD {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_METHOD", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_METHOD_DESCRIPTION {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_METHOD_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_METHOD_INFO {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_METHOD_INFO", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_NOT_MADE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_NOT_MADE", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_PICK {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_PICK", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_PRICE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_PRICE", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_RECURRINGCYCLE1 {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_RECURRINGCYCLE1", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_RECURRINGCYCLE2 {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_RECURRINGCYCLE2", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_RECURRINGCYCLE3 {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_RECURRINGCYCLE3", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_RECURRINGCYCLE4 {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_RECURRINGCYCLE4", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_RECURRING_CONTINUE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_RECURRING_CONTINUE", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_START_DATE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_START_DATE", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_STOP_RECURRING_AFTER {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_STOP_RECURRING_AFTER", resourceCulture);
            }
        }
        
        internal static string PAYMENTPLAN_TEXT_RESPONSE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_TEXT_RESPONSE", resourceCulture);
            }
        }
        
        internal static string PERFORMANCE {
            get {
                return ResourceManager.GetString("PERFORMANCE", resourceCulture);
            }
        }
        
        internal static string PICTURES_AUTO_RESIZE {
            get {
                return ResourceManager.GetString("PICTURES_AUTO_RESIZE", resourceCulture);
            }
        }
        
        internal static string PICTURES_DELETE {
            get {
                return ResourceManager.GetString("PICTURES_DELETE", resourceCulture);
            }
        }
        
        internal static string PICTURES_EDIT {
            get {
                return ResourceManager.GetString("PICTURES_EDIT", resourceCulture);
            }
        }
        
        internal static string PICTURES_NEW_SIZE {
            get {
                return ResourceManager.GetString("PICTURES_NEW_SIZE", resourceCulture);
            }
        }
        
        internal static string PICTURES_ORDER {
            get {
                return ResourceManager.GetString("PICTURES_ORDER", resourceCulture);
            }
        }
        
        internal static string PICTURES_PICTURE {
            get {
                return ResourceManager.GetString("PICTURES_PICTURE", resourceCulture);
            }
        }
        
        internal static string PICTURES_STRETCH_IMAGE {
            get {
                return ResourceManager.GetString("PICTURES_STRETCH_IMAGE", resourceCulture);
            }
        }
        
        internal static string PICTURE_DELETE_PICTURE {
            get {
                return ResourceManager.GetString("PICTURE_DELETE_PICTURE", resourceCulture);
            }
        }
        
        internal static string PICTURE_PICTURE {
            get {
                return ResourceManager.GetString("PICTURE_PICTURE", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_ADD_NEW_VARIANT {
            get {
                return ResourceManager.GetString("POLLEDIT_ADD_NEW_VARIANT", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_ALLOWMULTCHOICE {
            get {
                return ResourceManager.GetString("POLLEDIT_ALLOWMULTCHOICE", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_ALL_VARIANTS {
            get {
                return ResourceManager.GetString("POLLEDIT_ALL_VARIANTS", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_ERROR_INVALID_ID {
            get {
                return ResourceManager.GetString("POLLEDIT_ERROR_INVALID_ID", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_EXPIRE {
            get {
                return ResourceManager.GetString("POLLEDIT_EXPIRE", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_HIDDEN {
            get {
                return ResourceManager.GetString("POLLEDIT_HIDDEN", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_LANGUAGE {
            get {
                return ResourceManager.GetString("POLLEDIT_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_NEW_VARIANT {
            get {
                return ResourceManager.GetString("POLLEDIT_NEW_VARIANT", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_POLLID {
            get {
                return ResourceManager.GetString("POLLEDIT_POLLID", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_RELEASE {
            get {
                return ResourceManager.GetString("POLLEDIT_RELEASE", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("POLLEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_SAVE {
            get {
                return ResourceManager.GetString("POLLEDIT_SAVE", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_TITLE {
            get {
                return ResourceManager.GetString("POLLEDIT_TITLE", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_VARIANTS {
            get {
                return ResourceManager.GetString("POLLEDIT_VARIANTS", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_VARIANTS_HDR_ACTIONS {
            get {
                return ResourceManager.GetString("POLLEDIT_VARIANTS_HDR_ACTIONS", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_VARIANTS_HDR_VARIANT {
            get {
                return ResourceManager.GetString("POLLEDIT_VARIANTS_HDR_VARIANT", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_VARIANTS_HDR_VOTES {
            get {
                return ResourceManager.GetString("POLLEDIT_VARIANTS_HDR_VOTES", resourceCulture);
            }
        }
        
        internal static string POLLEDIT_VARIANTS_HDR_WEIGHT {
            get {
                return ResourceManager.GetString("POLLEDIT_VARIANTS_HDR_WEIGHT", resourceCulture);
            }
        }
        
        internal static string POLL_ADD_POLL {
            get {
                return ResourceManager.GetString("POLL_ADD_POLL", resourceCulture);
            }
        }
        
        internal static string POLL_DELETE {
            get {
                return ResourceManager.GetString("POLL_DELETE", resourceCulture);
            }
        }
        
        internal static string POLL_ERROR_DELETE {
            get {
                return ResourceManager.GetString("POLL_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string POLL_ERROR_DELETE_LOG {
            get {
                return ResourceManager.GetString("POLL_ERROR_DELETE_LOG", resourceCulture);
            }
        }
        
        internal static string POLL_HDR_EXPIRE {
            get {
                return ResourceManager.GetString("POLL_HDR_EXPIRE", resourceCulture);
            }
        }
        
        internal static string POLL_HDR_HIDDEN {
            get {
                return ResourceManager.GetString("POLL_HDR_HIDDEN", resourceCulture);
            }
        }
        
        internal static string POLL_HDR_ID {
            get {
                return ResourceManager.GetString("POLL_HDR_ID", resourceCulture);
            }
        }
        
        internal static string POLL_HDR_RELEASE {
            get {
                return ResourceManager.GetString("POLL_HDR_RELEASE", resourceCulture);
            }
        }
        
        internal static string POLL_HDR_TITLE {
            get {
                return ResourceManager.GetString("POLL_HDR_TITLE", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORYSELECT_FIND {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORYSELECT_FIND", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORYSELECT_HDR_NAME {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORYSELECT_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORYSELECT_HDR_SELECT {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORYSELECT_HDR_SELECT", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORYSELECT_SEARCH {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORYSELECT_SEARCH", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORY_ACCESSORIES {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORY_ACCESSORIES", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORY_ADD {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORY_ADD", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORY_HDR_DELETE {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORY_HDR_DELETE", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORY_HDR_NAME {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORY_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORY_HDR_SORT {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORY_HDR_SORT", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORY_HDR_UPDATE {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORY_HDR_UPDATE", resourceCulture);
            }
        }
        
        internal static string PRODUCTACCESSORY_PRODUCT_NOT_CREATED {
            get {
                return ResourceManager.GetString("PRODUCTACCESSORY_PRODUCT_NOT_CREATED", resourceCulture);
            }
        }
        
        internal static string PRODUCTCROSSSELLING_ADD {
            get {
                return ResourceManager.GetString("PRODUCTCROSSSELLING_ADD", resourceCulture);
            }
        }
        
        internal static string PRODUCTCROSSSELLING_CROSS_SELLING_PRODUCTS {
            get {
                return ResourceManager.GetString("PRODUCTCROSSSELLING_CROSS_SELLING_PRODUCTS", resourceCulture);
            }
        }
        
        internal static string PRODUCTCROSSSELLING_HDR_DELETE {
            get {
                return ResourceManager.GetString("PRODUCTCROSSSELLING_HDR_DELETE", resourceCulture);
            }
        }
        
        internal static string PRODUCTCROSSSELLING_HDR_NAME {
            get {
                return ResourceManager.GetString("PRODUCTCROSSSELLING_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTCROSSSELLING_HDR_SORT {
            get {
                return ResourceManager.GetString("PRODUCTCROSSSELLING_HDR_SORT", resourceCulture);
            }
        }
        
        internal static string PRODUCTCROSSSELLING_HDR_UPDATE {
            get {
                return ResourceManager.GetString("PRODUCTCROSSSELLING_HDR_UPDATE", resourceCulture);
            }
        }
        
        internal static string PRODUCTCROSSSELLING_PRODUCT_NOT_CREATED {
            get {
                return ResourceManager.GetString("PRODUCTCROSSSELLING_PRODUCT_NOT_CREATED", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWEDIT_APPROVED {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWEDIT_APPROVED", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWEDIT_COMMENTS {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWEDIT_COMMENTS", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWEDIT_EMAIL {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWEDIT_EMAIL", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWEDIT_LAST_UPDATED {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWEDIT_LAST_UPDATED", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWEDIT_LOCATION {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWEDIT_LOCATION", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWEDIT_NAME {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWEDIT_PRODUCT {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWEDIT_PRODUCT", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_APPROVE {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_APPROVE", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_APPROVED {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_APPROVED", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_CUSTOMER_REVIEWS {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_CUSTOMER_REVIEWS", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_DECLINE {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_DECLINE", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_HDR_EMAIL {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_HDR_EMAIL", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_HDR_ISAPPROVED {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_HDR_ISAPPROVED", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_HDR_MODIFIED {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_HDR_MODIFIED", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_HDR_NAME {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_HDR_OPTIONS {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_HDR_OPTIONS", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_HDR_PRODUCT {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_HDR_PRODUCT", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_HDR_TEXT {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_HDR_TEXT", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_NOTAPPROVED {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_NOTAPPROVED", resourceCulture);
            }
        }
        
        internal static string PRODUCTEDITORIALREVIEWS_REVIEWS {
            get {
                return ResourceManager.GetString("PRODUCTEDITORIALREVIEWS_REVIEWS", resourceCulture);
            }
        }
        
        internal static string PRODUCTHOME_RETURN_TO_CATALOG {
            get {
                return ResourceManager.GetString("PRODUCTHOME_RETURN_TO_CATALOG", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_ADD_EDIT_CLASS {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_ADD_EDIT_CLASS", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_ATTRIBUTES_CLASS {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_ATTRIBUTES_CLASS", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_ATTRIBUTES_WARNING {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_ATTRIBUTES_WARNING", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_CLASSES_DESCRIPTION {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_CLASSES_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_CODE_DESCRIPTION {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_CODE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_CREATED {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_CREATED", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_ERROR_EMPTY_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_LANGUAGE {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_LAST_UPDATED {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_LAST_UPDATED", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_NAME {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_PRODUCT_AVAILABLE {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_PRODUCT_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_PRODUCT_CODE {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_PRODUCT_CODE", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_PRODUCT_TEMPLATE {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_PRODUCT_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string PRODUCTOVERVIEW_TEMPLATE_DESCRIPTION {
            get {
                return ResourceManager.GetString("PRODUCTOVERVIEW_TEMPLATE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_APPROVED {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_APPROVED", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_COMMENTS {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_COMMENTS", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_EMAIL {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_EMAIL", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_ERROR_NO_REVIEW {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_ERROR_NO_REVIEW", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_LAST_UPDATED {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_LAST_UPDATED", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_LOCATION {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_LOCATION", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_NAME {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_PRODUCT {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_PRODUCT", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_RATING {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_RATING", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWEDIT_TITLE {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWEDIT_TITLE", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_ADD_EDITORIAL_REVIEW {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_ADD_EDITORIAL_REVIEW", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_APPROVE {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_APPROVE", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_CUSTOMERREVIEWS {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_CUSTOMERREVIEWS", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_DECLINE {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_DECLINE", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_DELETE {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_DELETE", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_EDIT {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_EDIT", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_EDITORIALREVIEW {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_EDITORIALREVIEW", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_EDITORIALREVIEWS {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_EDITORIALREVIEWS", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_FILTER {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_FILTER", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_FILTER_ALL {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_FILTER_ALL", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_FILTER_APPROVED {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_FILTER_APPROVED", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_FILTER_DECLINED {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_FILTER_DECLINED", resourceCulture);
            }
        }
        
        internal static string PRODUCTREVIEWS_RATING {
            get {
                return ResourceManager.GetString("PRODUCTREVIEWS_RATING", resourceCulture);
            }
        }
        
        internal static string PRODUCTSKUS_ADD_SKU {
            get {
                return ResourceManager.GetString("PRODUCTSKUS_ADD_SKU", resourceCulture);
            }
        }
        
        internal static string PRODUCTSKUS_DUPLICATE {
            get {
                return ResourceManager.GetString("PRODUCTSKUS_DUPLICATE", resourceCulture);
            }
        }
        
        internal static string PRODUCTSKUS_NAME {
            get {
                return ResourceManager.GetString("PRODUCTSKUS_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTSKUS_ORDERING {
            get {
                return ResourceManager.GetString("PRODUCTSKUS_ORDERING", resourceCulture);
            }
        }
        
        internal static string PRODUCTSKUS_PRICE {
            get {
                return ResourceManager.GetString("PRODUCTSKUS_PRICE", resourceCulture);
            }
        }
        
        internal static string PRODUCTSKUS_PRODUCT_NOT_CREATED {
            get {
                return ResourceManager.GetString("PRODUCTSKUS_PRODUCT_NOT_CREATED", resourceCulture);
            }
        }
        
        internal static string PRODUCTSKUS_SKUS {
            get {
                return ResourceManager.GetString("PRODUCTSKUS_SKUS", resourceCulture);
            }
        }
        
        internal static string PRODUCTSKUS_VISIBLE {
            get {
                return ResourceManager.GetString("PRODUCTSKUS_VISIBLE", resourceCulture);
            }
        }
        
        internal static string PRODUCTS_DELETE {
            get {
                return ResourceManager.GetString("PRODUCTS_DELETE", resourceCulture);
            }
        }
        
        internal static string PRODUCTS_FIND {
            get {
                return ResourceManager.GetString("PRODUCTS_FIND", resourceCulture);
            }
        }
        
        internal static string PRODUCTS_HDR_NAME {
            get {
                return ResourceManager.GetString("PRODUCTS_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string PRODUCTS_HDR_SKUS {
            get {
                return ResourceManager.GetString("PRODUCTS_HDR_SKUS", resourceCulture);
            }
        }
        
        internal static string PRODUCTS_HDR_STATUS {
            get {
                return ResourceManager.GetString("PRODUCTS_HDR_STATUS", resourceCulture);
            }
        }
        
        internal static string PRODUCTS_HDR_STATUS_ACTIVE {
            get {
                return ResourceManager.GetString("PRODUCTS_HDR_STATUS_ACTIVE", resourceCulture);
            }
        }
        
        internal static string PRODUCTS_HDR_STATUS_INACTIVE {
            get {
                return ResourceManager.GetString("PRODUCTS_HDR_STATUS_INACTIVE", resourceCulture);
            }
        }
        
        internal static string PRODUCTS_HDR_TEMPLATE {
            get {
                return ResourceManager.GetString("PRODUCTS_HDR_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string PRODUCTS_PRODUCTS_IN_CATEGORY {
            get {
                return ResourceManager.GetString("PRODUCTS_PRODUCTS_IN_CATEGORY", resourceCulture);
            }
        }
        
        internal static string Real {
            get {
                return ResourceManager.GetString("Real", resourceCulture);
            }
        }
        
        internal static string REGIONS_ADD {
            get {
                return ResourceManager.GetString("REGIONS_ADD", resourceCulture);
            }
        }
        
        internal static string REGIONS_DELETE_ERROR {
            get {
                return ResourceManager.GetString("REGIONS_DELETE_ERROR", resourceCulture);
            }
        }
        
        internal static string REGIONS_HDR_NAME {
            get {
                return ResourceManager.GetString("REGIONS_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string REGIONS_HDR_ORDER {
            get {
                return ResourceManager.GetString("REGIONS_HDR_ORDER", resourceCulture);
            }
        }
        
        internal static string REGIONS_NAME {
            get {
                return ResourceManager.GetString("REGIONS_NAME", resourceCulture);
            }
        }
        
        internal static string REGIONS_ORDER {
            get {
                return ResourceManager.GetString("REGIONS_ORDER", resourceCulture);
            }
        }
        
        internal static string REGIONS_REGIONS_FOR_COUNTRY {
            get {
                return ResourceManager.GetString("REGIONS_REGIONS_FOR_COUNTRY", resourceCulture);
            }
        }
        
        internal static string RELATEDPRODUCTSELECT_FIND {
            get {
                return ResourceManager.GetString("RELATEDPRODUCTSELECT_FIND", resourceCulture);
            }
        }
        
        internal static string RELATEDPRODUCTSELECT_HDR_NAME {
            get {
                return ResourceManager.GetString("RELATEDPRODUCTSELECT_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string RELATEDPRODUCTSELECT_HDR_SELECT {
            get {
                return ResourceManager.GetString("RELATEDPRODUCTSELECT_HDR_SELECT", resourceCulture);
            }
        }
        
        internal static string RELATEDPRODUCTSELECT_PRODUCTS_CATALOG {
            get {
                return ResourceManager.GetString("RELATEDPRODUCTSELECT_PRODUCTS_CATALOG", resourceCulture);
            }
        }
        
        internal static string RELATEDPRODUCTSELECT_PRODUCTS_IN_CATEGORY {
            get {
                return ResourceManager.GetString("RELATEDPRODUCTSELECT_PRODUCTS_IN_CATEGORY", resourceCulture);
            }
        }
    }
}
