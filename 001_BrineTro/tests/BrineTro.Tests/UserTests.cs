// Users - login by password or PIN, single sign-on, chip key, rights parameters, user ID,
// names and user data (Omni_Class_UserRights, Omni_Class_GetUserID, Omni_Class_GetUserForenameSurname,
// Omni_Class_UserData, Omni_Class_Customer_Project_Order_Item.SetUserData).
using System.Collections.Generic;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Checks login rights, user lookups, name reads and SetUserData, each against users and rights
    /// rows created for that test alone.
    /// </summary>
    public class UserTests : DatabaseTest
    {
        [Fact]
        public void UserRights_PasswordOrPin_GiveTheRightsID()
        {
            int rights = UserMachineRows.NewRights("Operator");
            UserMachineRows.NewUser(out string name, Password: "secret", PIN: "1234", RightsID: rights);
            Omni_Class_UserRights userRights = new Omni_Class_UserRights();

            // The password and the PIN each lead to the same rights ID.
            Assert.Equal(rights, userRights.UserRights(name, "secret"));
            Assert.Equal(rights, userRights.UserRights(name, "1234"));
            // Both a wrong secret and an unknown user name give 0, not an exception.
            Assert.Equal(0, userRights.UserRights(name, "wrong"));
            Assert.Equal(0, userRights.UserRights(name + "x", "secret"));
        }

        [Fact]
        public void UserRights_EmptyPassword_DoesNotFitAUserWithoutPin()
        {
            int rights = UserMachineRows.NewRights("Operator");
            UserMachineRows.NewUser(out string name, Password: "secret", RightsID: rights);

            // With a NULL PIN, an empty password must not count as a matching PIN, so the result
            // is 0.
            Assert.Equal(0, new Omni_Class_UserRights().UserRights(name, ""));
        }

        [Fact]
        public void UserRights_SingleSignOn_GivesTheRightsOnlyWhenSet()
        {
            int rights = UserMachineRows.NewRights("Operator");
            UserMachineRows.NewUser(out string name, RightsID: rights);

            // With single sign-on the user name alone is enough, but only when the flag is true.
            Assert.Equal(rights, new Omni_Class_UserRights().UserRights(name, true));
            Assert.Equal(0, new Omni_Class_UserRights().UserRights(name, false));
        }

        [Fact]
        public void UserRights_ChipKey_InAnyCase_GivesRightsAndName()
        {
            int rights = UserMachineRows.NewRights("Operator");
            // Letters around the unique number make the lowercase lookup below a real case test.
            string chipKey = "AB" + TestSettings.UniqueNumber() + "CD";
            UserMachineRows.NewUser(out string name, ChipKey: chipKey, RightsID: rights);

            // The chip-key overload returns the rights ID as text followed by the user name.
            Assert.Equal(new[] { rights.ToString(), name }, new Omni_Class_UserRights().UserRights(chipKey.ToLower()));
            // An unknown chip key gives an empty array.
            Assert.Empty(new Omni_Class_UserRights().UserRights("FFFF" + TestSettings.UniqueNumber()));
        }

        [Fact]
        public void GetUserRightsParameter_NameAndEveryColumnAfterRightsName()
        {
            // Adds an extra right column, if absent, to check that columns after RightsName show
            // up as keys of pub_dic_Rights.
            TestSettings.Exec("ALTER TABLE o_user_rights ADD COLUMN IF NOT EXISTS `Test_Print` TINYINT NOT NULL DEFAULT 0");
            int rights = UserMachineRows.NewRights("Operator");
            TestSettings.Exec("UPDATE o_user_rights SET Test_Print = 1 WHERE RightsID = @RightsID", "@RightsID", rights);
            int user = UserMachineRows.NewUser(out _, RightsID: rights);

            UserRightParameter parameter = new Omni_Class_UserRights().GetUserRightsParameter(rights);
            Assert.Equal(rights, parameter.pub_int_ID);
            Assert.Equal("Operator", parameter.pub_str_Name);
            // The TINYINT value 1 is expected as true.
            Assert.True(parameter.pub_dic_Rights["Test_Print"]);
            Assert.DoesNotContain("RightsName", parameter.pub_dic_Rights.Keys);

            // The (user, true) overload resolves the rights through the user's UserRightsID and
            // must give the same dictionary.
            UserRightParameter byUser = new Omni_Class_UserRights().GetUserRightsParameter(user, true);
            Assert.Equal(parameter.pub_dic_Rights, byUser.pub_dic_Rights);
        }

        [Fact]
        public void GetUserID_ByName()
        {
            int user = UserMachineRows.NewUser(out string name);

            Assert.Equal(user, new Omni_Class_GetUserID().GetUserID(name));
            // An unknown name gives 0.
            Assert.Equal(0, new Omni_Class_GetUserID().GetUserID(name + "x"));
        }

        [Fact]
        public void GetUserForenameSurname_ANullNameGivesEmptyText()
        {
            int user = UserMachineRows.NewUser(out _, "Erika", "Muster");
            // A user with a NULL surname is expected to get an empty string at key 1.
            int noSurname = UserMachineRows.NewUser(out _, "Erika", null);
            Omni_Class_GetUserForenameSurname names = new Omni_Class_GetUserForenameSurname();

            Assert.Equal(new Dictionary<int, string> { { 0, "Erika" }, { 1, "Muster" } }, names.GetUserForenameSurname(user));
            Assert.Equal(new Dictionary<int, string> { { 0, "Erika" }, { 1, "" } }, names.GetUserForenameSurname(noSurname));
            // An unknown ID gives an empty dictionary.
            Assert.Empty(names.GetUserForenameSurname(-user));
        }

        [Fact]
        public void UserData_NameDataAndSetData()
        {
            int rights = UserMachineRows.NewRights("Shift lead");
            int user = UserMachineRows.NewUser(out string name, "Max", "Muster", RightsID: rights);
            Omni_Class_UserData userData = new Omni_Class_UserData();

            // GetUserName joins the forename and surname with a space.
            Assert.Equal("Max Muster", userData.GetUserName(user));
            Assert.True(userData.SetUserData(user, "DisplayTopMost", 0));
            Assert.True(userData.SetUserData(user, "UserImage", new byte[] { 1, 2, 3 }));
            // The surname written here through Customer_Project_Order_Item must show up in the
            // data read below.
            Assert.True(new Omni_Class_Customer_Project_Order_Item().SetUserData(user, "UserSurname", "Mustermann"));

            UserData data = userData.GetUserData(user);
            // DisplayTopMost reads false after being set to 0; DisplayStartFullScreen is expected
            // true although this test never sets it.
            Assert.Equal(new object[] { user, name, "Max", "Mustermann", rights, "Shift lead", false, true },
                new object[] { data.pub_int_ID, data.pub_str_Name, data.pub_str_Forename, data.pub_str_Surname, data.pub_int_UserRightsID,
                               data.pub_str_RightName, data.pub_bool_DisplayTopMost, data.pub_bool_DisplayStartFullScreen });
            Assert.Equal(new byte[] { 1, 2, 3 }, data.pub_bytes_UserImage);
        }

        [Fact]
        public void SetUserData_RejectsAColumnNameThatIsNotOne()
        {
            int user = UserMachineRows.NewUser(out _, "Max", "Muster");

            // Column arguments carrying extra SQL text must be refused, both with a comma list and
            // with a backtick.
            Assert.False(new Omni_Class_UserData().SetUserData(user, "UserSurname = 'x', UserForename", "y"));
            Assert.False(new Omni_Class_Customer_Project_Order_Item().SetUserData(user, "UserSurname`='x'", "y"));
            // A user ID with no row also gives false.
            Assert.False(new Omni_Class_UserData().SetUserData(-user, "UserSurname", "y"));
            // The unchanged name shows that none of the refused calls wrote anything.
            Assert.Equal("Max Muster", new Omni_Class_UserData().GetUserName(user));
        }
    }
}
