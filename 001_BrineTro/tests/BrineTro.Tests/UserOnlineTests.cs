// Presence of users online per device (o_user_online), through Omni_Class_UserData and the
// same calls in Omni_Class_Customer_Project_Order_Item.
using System;
using System.Collections.Generic;
using System.Linq;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Runs the same insert, update, read and delete sequence on o_user_online against both classes
    /// that offer these calls.
    /// </summary>
    public class UserOnlineTests : DatabaseTest
    {
        [Fact]
        public void UserData_InsertUpdateReadDelete()
        {
            Omni_Class_UserData calls = new Omni_Class_UserData();
            // Method groups are passed as delegates, so one helper checks both implementations.
            InsertUpdateReadDelete(calls.InsertUserOnlineData, calls.UpdateUserOnlineData, calls.GetUsersOnlineData, calls.DeleteUserOnlineData);
        }

        [Fact]
        public void CustomerProjectOrderItem_InsertUpdateReadDelete()
        {
            Omni_Class_Customer_Project_Order_Item calls = new Omni_Class_Customer_Project_Order_Item();
            InsertUpdateReadDelete(calls.InsertUserOnlineData, calls.UpdateUserOnlineData, calls.GetUsersOnlineData, calls.DeleteUserOnlineData);
        }

        /// <summary>
        /// Each run creates its own user, so reading back by pub_int_UserID cannot hit another
        /// test's row.
        /// </summary>
        private static void InsertUpdateReadDelete(Func<UserOnlineData, bool> insert, Func<UserOnlineData, string, object, bool> update,
            Func<Dictionary<int, UserOnlineData>> read, Func<UserOnlineData, bool> delete)
        {
            int user = UserMachineRows.NewUser(out string name, "Max", "Muster");
            UserOnlineData online = new UserOnlineData
            {
                pub_int_UserID = user, pub_str_UserName = name, pub_str_DisplayUserName = "Max Muster",
                pub_str_DeviceName = "ST-" + user, pub_str_DisplayDeviceName = "Endtest 3", pub_str_Position = "Login",
                pub_bytes_UserImage = new byte[] { 7 }
            };

            Assert.True(insert(online));
            // Inserting the same user and device a second time is still expected to succeed.
            Assert.True(insert(online));
            Assert.True(update(online, "UserPosition", "Endtest"));
            // Updating DeviceName is expected to fail; the read below confirms that the row keeps
            // its original device name.
            Assert.False(update(online, "DeviceName", "ST-00"));

            // Single also proves that the second insert left only one entry for this user.
            UserOnlineData stored = read().Values.Single(o => o.pub_int_UserID == user);
            Assert.Equal(new[] { name, "Max Muster", online.pub_str_DeviceName, "Endtest 3", "Endtest" },
                new[] { stored.pub_str_UserName, stored.pub_str_DisplayUserName, stored.pub_str_DeviceName, stored.pub_str_DisplayDeviceName, stored.pub_str_Position });
            // The image bytes are expected to round-trip unchanged.
            Assert.Equal(new byte[] { 7 }, stored.pub_bytes_UserImage);

            Assert.True(delete(online));
            // A second delete finds no row and reports false.
            Assert.False(delete(online));
            Assert.DoesNotContain(read().Values, o => o.pub_int_UserID == user);
        }
    }
}
