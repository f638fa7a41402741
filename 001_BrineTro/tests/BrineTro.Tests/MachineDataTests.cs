// Workstation records and remote control (Omni_Class_MachineData on o_machine). Most calls
// work on the row of this computer (Environment.MachineName); the calls by ID also on a row of
// another workstation that the test makes.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Each test reads and writes this computer's o_machine row, and some tests also create another
    /// workstation row so that the by-ID calls can be checked against a row that is not the
    /// caller's own.
    /// </summary>
    public class MachineDataTests : DatabaseTest
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own
        /// Omni_Class_MachineData.
        /// </summary>
        private readonly Omni_Class_MachineData machineData = new Omni_Class_MachineData();

        [Fact]
        public void InternetAccess_RequestResponseAndPermanent()
        {
            int id = UserMachineRows.ThisMachineID();
            int other = UserMachineRows.NewMachine(out _, "Lager");
            // The row count for this computer's name is taken before the first-time write, so the
            // next assertion shows that the write reuses the existing row instead of adding one.
            string rows = TestSettings.Scalar("SELECT COUNT(*) FROM o_machine WHERE Machine = @Machine", "@Machine", Environment.MachineName);

            Assert.True(machineData.InternetAccessWriteFirstTime(true));
            Assert.Equal(rows, TestSettings.Scalar("SELECT COUNT(*) FROM o_machine WHERE Machine = @Machine", "@Machine", Environment.MachineName));
            Assert.True(machineData.InternetAccessWriteRequest(true));
            Assert.True(machineData.InternetAccessReadRequest());
            // The write by this computer's own ID changes the same flag that the parameterless
            // read sees, so the read turns false.
            Assert.True(machineData.InternetAccessWriteRequest(false, id));
            Assert.False(machineData.InternetAccessReadRequest());
            // A negated ID matches no row, so the write reports false; the boolean reflects
            // whether a row was written, not just whether the call ran.
            Assert.False(machineData.InternetAccessWriteRequest(true, -id));

            Assert.True(machineData.InternetAccessWriteResponse(true));
            Assert.True(machineData.InternetAccessReadResponse());
            Assert.True(machineData.InternetAccessWriteResponse(false));
            Assert.False(machineData.InternetAccessReadResponse());

            // One statement sets the flag per row: (ID = @ID) is true for the other workstation
            // and false for this one.
            TestSettings.Exec("UPDATE o_machine SET InternetAccessPermanent = (ID = @ID) WHERE ID IN (@ID, @This)", "@ID", other, "@This", id);
            Assert.True(machineData.InternetPermanentAccessRead(other));
            // Returns false for 0 whether 0 matches no row or stands for this computer, whose flag
            // the update above cleared.
            Assert.False(machineData.InternetPermanentAccessRead(0));
        }

        [Fact]
        public void Alive_AndIPAddress_WrittenIntoThisComputersRow()
        {
            int id = UserMachineRows.ThisMachineID();
            // Alive and the address are cleared first, so the values checked below can only come
            // from the calls in this test.
            TestSettings.Exec("UPDATE o_machine SET Alive = NULL, IPAddressV4 = NULL WHERE ID = @ID", "@ID", id);

            Assert.True(machineData.Alive());
            // The Alive time must fall between one minute ago and one second from now.
            Assert.InRange(machineData.GetMachineConnectionData(id).pub_dt_AliveTime, DateTime.Now.AddMinutes(-1), DateTime.Now.AddSeconds(1));

            // Only a private address of this computer (10.x or 192.x) is stored; without one nothing is written.
            string[] privateAddresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork && (a.GetAddressBytes()[0] == 10 || a.GetAddressBytes()[0] == 192))
                .Select(a => a.ToString()).ToArray();
            // The boolean from SetIPAddressV4 must match whether this computer has any 10.x or
            // 192.x IPv4 address at all.
            Assert.Equal(privateAddresses.Length > 0, machineData.SetIPAddressV4());
            string stored = machineData.GetMachineConnectionData(id).pub_str_MachineIPAddress;
            // With no private address the stored value must read back as an empty string; the
            // second argument is the message xUnit shows if the check fails.
            Assert.True(privateAddresses.Length > 0 ? privateAddresses.Contains(stored) : stored == "", stored);
        }

        [Fact]
        public void Action_SetByID_IsHandedToThisComputerOnce()
        {
            int id = UserMachineRows.ThisMachineID();

            // The action is set by this computer's ID; the first GetAction returns it and the
            // second returns 0, so reading the action also clears it.
            Assert.True(machineData.SetAction(id, 3));
            Assert.Equal(3, machineData.GetAction());
            Assert.Equal(0, machineData.GetAction());
            // A negated ID matches no row, so setting the action reports false.
            Assert.False(machineData.SetAction(-id, 3));
        }

        [Fact]
        public void Remote_GrantedOnlyWhenRequestedAndAnswered()
        {
            int id = UserMachineRows.ThisMachineID();
            int other = UserMachineRows.NewMachine(out _, "Lager");

            // Setting remote on another row only records a request: GetRemote stays false until
            // that row's VNCResponse is set to 1.
            Assert.True(machineData.SetRemote(other, true));
            Assert.False(machineData.GetRemote(other));
            TestSettings.Exec("UPDATE o_machine SET VNCResponse = 1 WHERE ID = @ID", "@ID", other);
            Assert.True(machineData.GetRemote(other));

            // On this computer's row, the by-ID and parameterless forms read and write the same
            // state: a set by ID is seen without an ID and the other way round, and setting false
            // clears both.
            Assert.True(machineData.SetRemote(id, true));
            Assert.True(machineData.GetRemote());
            Assert.True(machineData.SetRemote(true));
            Assert.True(machineData.GetRemote(id));
            Assert.True(machineData.SetRemote(id, false));
            Assert.False(machineData.GetRemote());
            Assert.False(machineData.GetRemote(id));
        }

        [Fact]
        public void SingleSignOn_AndTheOneShotSignOff()
        {
            int id = UserMachineRows.ThisMachineID();
            int other = UserMachineRows.NewMachine(out _, "Lager");
            // The one-shot sign-off is cleared first, so the sign-on checks below start from a
            // known state.
            Assert.True(machineData.SetSingleSignOffTemp(false));

            // ID 0 writes this computer's row, as the read by its real ID confirms.
            Assert.True(machineData.SetSingleSignOn(0, true));
            Assert.True(machineData.GetSingleSignOn(id));
            // After the temporary sign-off is set, the call with true still reports signed on. The
            // first plain read then returns false and the next returns true again, so the sign-off
            // is used up by that one read.
            Assert.True(machineData.SetSingleSignOffTemp(true));
            Assert.True(machineData.GetSingleSignOn(0, true));
            Assert.False(machineData.GetSingleSignOn(0));
            Assert.True(machineData.GetSingleSignOn(0));

            Assert.True(machineData.SetSingleSignOn(other, true));
            Assert.True(machineData.GetSingleSignOn(other));
            Assert.True(machineData.SetSingleSignOn(other, false));
            Assert.False(machineData.GetSingleSignOn(other));
            // No workstation row has ID int.MaxValue, so the write reports false.
            Assert.False(machineData.SetSingleSignOn(int.MaxValue, true));

            TestSettings.Exec("UPDATE o_machine SET Homeoffice = 1 WHERE ID = @ID", "@ID", other);
            Assert.True(machineData.GetHomeOffice(other));
        }

        [Fact]
        public void VersionConnectionDataAndDisplayName()
        {
            int id = UserMachineRows.ThisMachineID();
            int other = UserMachineRows.NewMachine(out string machine, "Lager");

            // SetVersion writes to this computer's row; the parameterless GetMachineConnectionData
            // reads that same row back with its ID and DNS name.
            Assert.True(machineData.SetVersion("2.4.1"));
            MachineConnectionData own = machineData.GetMachineConnectionData();
            Assert.Equal(new object[] { id, Environment.MachineName, "2.4.1" }, new object[] { own.pub_int_ID, own.pub_str_MachineDNSName, own.pub_str_Version });

            Assert.True(machineData.SetComputerName(other, "Endtest 3"));
            // The display name set by ID can be found by the workstation's DNS name.
            Assert.Equal("Endtest 3", machineData.GetMachineDisplayName(machine));
            MachineConnectionData data = machineData.GetMachineConnectionData(other);
            data.pub_str_MachineDisplayName = "Endtest 4";
            data.pub_bool_PermanentInternet = true;
            data.pub_bool_VNCEnable = true;
            data.pub_bool_ActionEnable = true;
            data.pub_str_Version = "1.0";
            // The edited fields are written back to the row named by data.pub_int_ID and are read
            // below by DNS name, which shows that all five were stored.
            Assert.True(machineData.SetMachineConnectionData(data));

            MachineConnectionData read = machineData.GetMachineConnectionData(machine);
            Assert.Equal(new object[] { other, machine, "Endtest 4", true, true, true, "1.0" },
                new object[] { read.pub_int_ID, read.pub_str_MachineDNSName, read.pub_str_MachineDisplayName, read.pub_bool_PermanentInternet,
                               read.pub_bool_VNCEnable, read.pub_bool_ActionEnable, read.pub_str_Version });
            // An unknown DNS name gives an object with ID 0 and an empty display name, not an
            // exception.
            Assert.Equal(0, machineData.GetMachineConnectionData(machine + "x").pub_int_ID);
            Assert.Equal("", machineData.GetMachineDisplayName(machine + "x"));
        }
    }
}
