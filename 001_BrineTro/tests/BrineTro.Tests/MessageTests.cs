// Messages between users and stations (Omni_Class_Message) and the quick texts of a user
// (Omni_Class_MessageIndividual).
using System;
using System.Collections.Generic;
using BrineTro.Models;
using BrineTro.Public_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Every test creates its own users and workstations, so the message and text rows it reads
    /// belong only to them.
    /// </summary>
    public class MessageTests : DatabaseTest
    {
        [Fact]
        public void Message_SentThenReadByTheOldestUnreadFirst_WithNames()
        {
            int from = UserMachineRows.NewUser(out _, "Max", "Muster");
            int to = UserMachineRows.NewUser(out _, "Erika", "Beispiel");
            UserMachineRows.NewMachine(out string machineFrom, "Lager");
            UserMachineRows.NewMachine(out string machineTo, "Endtest 2");
            Omni_Class_Message messages = new Omni_Class_Message();
            DateTime earlier = new DateTime(2024, 3, 14, 10, 15, 0);

            // The message inserted first has the later time, so the read order checked below
            // follows MessageDateTime, not insertion order.
            Assert.True(messages.InsertNewMessage(new MessageData { pub_int_UserID_From = from, pub_int_UserID_To = to, pub_str_Machine_From = machineFrom,
                pub_str_Machine_To = machineTo, pub_dt_MessageDateTime = earlier.AddMinutes(5), pub_str_MessageContent = "Brauche Hilfe" }));
            Assert.True(messages.InsertNewMessage(new MessageData { pub_int_UserID_From = from, pub_int_UserID_To = to, pub_str_Machine_From = machineFrom,
                pub_str_Machine_To = machineTo, pub_dt_MessageDateTime = earlier, pub_str_MessageContent = "Brauche Material" }));

            // With true only unread messages are returned. The result also carries the sender and
            // receiver names, built from first and last name, and the display names of both
            // workstations.
            MessageData first = messages.getMessageData(to, machineTo, true);
            Assert.Equal(new object[] { "Brauche Material", earlier, false, from, machineFrom, "Max Muster", "Erika Beispiel", "Lager", "Endtest 2" },
                new object[] { first.pub_str_MessageContent, first.pub_dt_MessageDateTime, first.pub_bool_Readed, first.pub_int_UserID_From, first.pub_str_Machine_From,
                               first.pub_str_UserDisplayName_From, first.pub_str_UserDisplayName_To, first.pub_str_MachineDisplayName_From, first.pub_str_MachineDisplayName_To });

            // Once the oldest is marked read, the unread query moves on to the next one.
            Assert.True(messages.SetMessageReaded(first.pub_int_MessageID));
            Assert.Equal("Brauche Hilfe", messages.getMessageData(to, machineTo, true).pub_str_MessageContent);
            // With false, read messages count too, and the oldest one comes back again, now
            // flagged as read.
            MessageData any = messages.getMessageData(to, machineTo, false);
            Assert.Equal(first.pub_int_MessageID, any.pub_int_MessageID);
            Assert.True(any.pub_bool_Readed);
            // No message was sent to that workstation, so the result is an empty object with ID 0.
            Assert.Equal(0, messages.getMessageData(to, machineFrom, false).pub_int_MessageID);
            Assert.False(messages.SetMessageReaded(-1));
        }

        [Fact]
        public void IndividualTexts_FirstUseInsertsTheNineDefaults_ThenKeepsUpdates()
        {
            int user = UserMachineRows.NewUser(out _);
            Omni_Class_MessageIndividual texts = new Omni_Class_MessageIndividual();

            // The first read inserts nine default texts for the user and returns them keyed by
            // position.
            Dictionary<int, string> first = texts.GetIndividualTexts(user);
            Assert.Equal(9, first.Count);
            Assert.Equal("Brauche Material", first[2]);
            Assert.Equal("9", TestSettings.Scalar("SELECT COUNT(*) FROM o_user_message_individual_text WHERE UserID = @UserID", "@UserID", user));

            // Updating one position changes its text without adding rows; the count stays at nine.
            Assert.True(texts.UpdateIndividualText(user, 4, "Pause"));
            Dictionary<int, string> again = texts.GetIndividualTexts(user);
            Assert.Equal("Pause", again[4]);
            Assert.Equal("9", TestSettings.Scalar("SELECT COUNT(*) FROM o_user_message_individual_text WHERE UserID = @UserID", "@UserID", user));
        }

        [Fact]
        public void IndividualTexts_AMissingPositionIsFilledWithItsDefault()
        {
            int user = UserMachineRows.NewUser(out _);
            // Only position 0 exists beforehand, with its own text. The read keeps that text and
            // fills the other positions with their defaults.
            TestSettings.Exec("INSERT INTO o_user_message_individual_text (UserID, Position, IndividualText) VALUES (@UserID, 0, 'Komm mal')", "@UserID", user);

            Dictionary<int, string> texts = new Omni_Class_MessageIndividual().GetIndividualTexts(user);
            Assert.Equal("Komm mal", texts[0]);
            Assert.Equal("Brauche dringend Hilfe", texts[1]);
            Assert.Equal(9, texts.Count);
            // Positions run from 0 to 8, so updating position 9 finds no row and reports false.
            Assert.False(new Omni_Class_MessageIndividual().UpdateIndividualText(user, 9, "x"));
        }
    }
}
