using System;
using System.Linq;
using Xunit;
using ZENTEVEL.BE;
using ZENTEVEL.BE.ViewModel;
using ZENTEVEL.BLL;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Users and their menus
    /// </summary>
    public class UserTests
    {
        [Fact]
        public void AddedUserIsReturnedWithItsDetails()
        {
            string userName = "sam" + Guid.NewGuid().ToString("N");
            Guid userID = TestData.AddUser(userName);
            User user = new User();

            user.GetUserDetails(userID);

            GetUserDetails details = user.UpdateUserDetails.objUserDetails;
            Assert.Equal(userID, details.UserId);
            Assert.Equal(userName, details.UserName);
            Assert.Equal("Sam", details.FirstName);
            Assert.Equal(userName + "@zentevel.test", details.Email);
            Assert.Equal("555-0100", details.Phone);
            Assert.True(details.IsActiveSalesman);
        }

        [Fact]
        public void MenuIsAddedToAndRemovedFromAUser()
        {
            Guid userID = TestData.AddUser("menu" + Guid.NewGuid().ToString("N"));
            User user = new User();

            user.SaveMenuToUser(3, userID, true);
            user.GetUserDetails(userID);
            bool selectedAfterAdd = user.UpdateUserDetails.AllMenuList.Single(m => m.MenuID == 3).IsSelected;
            user.SaveMenuToUser(3, userID, false);
            user.GetUserDetails(userID);
            bool selectedAfterRemove = user.UpdateUserDetails.AllMenuList.Single(m => m.MenuID == 3).IsSelected;

            Assert.True(selectedAfterAdd);
            Assert.False(selectedAfterRemove);
            Assert.Equal(4, user.UpdateUserDetails.AllMenuList.Count);
        }
    }
}
