/*
 * Holds one back-office user's account: user name, password, names, email, phone, image and group
 * name. A long set of bool flags covers the user's roles, access rights and report and email
 * settings, and the Guid UserID identifies the user.
 */
using System;

namespace ZENTEVEL.BE
{
    public class UserBE
    {
        /// <summary>
        /// Each bool flag below switches one setting for this user, and all of them are false on a
        /// new UserBE until set.
        /// </summary>
        public bool DisableUser { get; set; }
        public bool DisableUserForSales { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string GroupName { get; set; }
        public bool HasWorkOrderAccess { get; set; }
        public string Image { get; set; }
        public bool IsAEBuyerMaster { get; set; }
        public bool IsActiveSalesman { get; set; }
        public bool IsAllowAllActionButton { get; set; }
        public bool IsAllowEmail { get; set; }
        public bool IsBuyerUser { get; set; }
        public bool IsDisableFollowUpLetter { get; set; }
        public bool IsDisplayForBuyerReport { get; set; }
        public bool IsDisplayForReport { get; set; }
        public bool IsEnableItemRatingUpdate { get; set; }
        public bool IsEnabledPriceChange { get; set; }
        public bool IsEuropeanBuyer { get; set; }
        public bool IsEuropeanMaster { get; set; }
        public bool IsInventoryManager { get; set; }
        public bool IsInventoryPerson { get; set; }
        public bool IsPOAMaster { get; set; }
        public bool IsPOReadOnly { get; set; }
        public bool IsPackagingMaster { get; set; }
        public bool IsRequestAssign { get; set; }
        public bool IsWebCatAddnlDetails { get; set; }
        public bool IsiPhoneRiggers { get; set; }
        public bool IsiPhoneWebcat { get; set; }
        public string LastName { get; set; }
        public string Password { get; set; }
        public string PhoneNo { get; set; }
        /// <summary>
        /// UserID is a Guid, the same key type used by UserMenuDetail, Salesman and the CreatedBy
        /// and UpdatedBy fields of other types.
        /// </summary>
        public Guid UserID { get; set; }
        public string UserName { get; set; }
        public bool WcRequestInfo { get; set; }
    }
}
