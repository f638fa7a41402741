/*
 * Archives an in-memory WPF image in the document store and records it in the database.
 * SaveBitmapImage encodes the image as a PNG temp file and hands it to the ZIP helper, which
 * writes a .omn file into the matchcode's archive folder. It then waits for a timer-driven routine
 * to delete the temp file, inserts the o_dms_doc row and links the document to its source. The
 * tick handler and the method share the path and counter fields, so one instance should run one
 * save at a time. Each failure shows a German message box and returns false.
 */
using BrineTro.Models;

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_DMS_Save_Image
    {
        public Omni_Class_DMS_Save_Image()
        {
        }

        /// <summary>
        /// Returns true only when the PNG is written, the archive copy succeeds, the INSERT affects
        /// exactly one row and SetLink returns true. Example: MatchcodeID 12, DocID 5 and VersionID
        /// 2 archive to the app server folder Archive\12\5_2.omn.
        /// </summary>
        public bool SaveBitmapImage(string Database, int UserID, System.Windows.Media.Imaging.BitmapImage bitmapImage, int MatchcodeID, int DocID, int VersionID , string FileName, string Description, string Source, int SourceID)
        {
            bool blResult = false;

            string str_1_File = "Temp.png";
            // The archive folder is the app server path stored for this database, plus one
            // subfolder per matchcode.
            string str_1_Folder = Public_Static_Classes.Omni_Class_RegistryReadWrite.MySQLAddressRead(Database).pub_str_AppServer + "\\Archive\\" + MatchcodeID.ToString();

            if ( System.IO.Directory.Exists(str_1_Folder) == false )
            {
                System.IO.Directory.CreateDirectory(str_1_Folder);
            }

            if ( System.IO.Directory.Exists(System.IO.Path.GetTempPath() + "Dorlefen") == false )
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetTempPath() + "Dorlefen");
            }

            // Empties the shared temp folder first, so this save's file is the only one in it. A
            // locked file makes Delete throw, and nothing in this method catches that exception.
            System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(System.IO.Path.GetTempPath() + "Dorlefen");
            foreach ( System.IO.FileInfo file in directoryInfo.GetFiles())
            {
                file.Delete();
            }

            using (System.IO.FileStream filestream = new System.IO.FileStream(System.IO.Path.GetTempPath() + "Dorlefen\\" + str_1_File, System.IO.FileMode.Create))
            {

                System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                // BitmapFrame.Create wraps the image as the encoder's single frame; the temp file
                // always has the same name, Temp.png.
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapImage));
                encoder.Save(filestream);
            }

            if ( System.IO.File.Exists(System.IO.Path.GetTempPath() + "Dorlefen\\" + str_1_File) == true )
            {
                if ( new Public_Classes.Omni_Class_ZIP().DoZipFile(Database, System.IO.Path.GetTempPath() + "Dorlefen\\" + str_1_File, str_1_Folder + "\\" + DocID.ToString() + "_" + VersionID.ToString() + ".omn") == true )
                {
                    // Forces a collection and runs pending finalizers, so objects that still hold
                    // handles to the temp file can release them before the delete attempts start.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    int_Del_Counter = 1;
                    str_Del_File = System.IO.Path.GetTempPath() + "Dorlefen\\" + str_1_File;
                    // A TimeSpan of 100 ticks is 10 microseconds, so the first tick comes at the
                    // dispatcher's next chance. The handler is removed before it is added, so
                    // repeated saves on one instance never attach it twice.
                    timer_DeleteFile.Interval = new System.TimeSpan(100);
                    timer_DeleteFile.Stop();
                    timer_DeleteFile.Tick -= Timer_DeleteFile_Tick;
                    timer_DeleteFile.Tick += Timer_DeleteFile_Tick;
                    timer_DeleteFile.Start();

                    // Waits until the tick handler sets the counter to 0. That can only happen
                    // when the tick gets to run on the timer's dispatcher while DoEvents is being
                    // called.
                    while ( int_Del_Counter > 0 )
                    {
                        Public_Static_Classes.Omni_Class_DoEvents.DoEvents();
                    }
                    timer_DeleteFile.Stop();

                    List<MySQLParameter> lst_MySQLParameters = new List<MySQLParameter>();
                    lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@Doc_ID", ParameterValue = DocID });
                    lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@CreatedUserID", ParameterValue = UserID });
                    lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@CreatedDateTime", ParameterValue = DateTime.Now });
                    lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@Active", ParameterValue = 1 });
                    lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@Delete", ParameterValue = 0 });
                    lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@Matchcode_ID", ParameterValue = MatchcodeID });
                    lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@Version_ID", ParameterValue = VersionID });
                    lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@Description", ParameterValue = Description });
                    lst_MySQLParameters.Add(new MySQLParameter() { ParameterName = "@FileName", ParameterValue = FileName });

                    // The created user and time are reused for the Changed columns, so a new row
                    // starts with identical created and changed values.
                    if ( new Public_Classes.Omni_Class_MySQL().ExecuteNonQuery(Database, lst_MySQLParameters,"INSERT INTO `o_dms_doc` (`Doc_ID`, `CreatedUserID`, `CreatedDateTime`, `ChangedUserID`, `ChangedDateTime`, `Active`, `Delete`, `Matchcode_ID`, `Version_ID`, `Description`, `FileName`) VALUES (@Doc_ID, @CreatedUserID, @CreatedDateTime, @CreatedUserID, @CreatedDateTime, @Active, @Delete, @Matchcode_ID, @Version_ID, @Description, @FileName)") == 1 )
                    {
                        if ( new Public_Classes.Omni_Class_Link().SetLink(Database,UserID, Source, SourceID, "o_dms_doc", DocID) == true )
                        {
                            blResult = true;
                        }
                        else
                        {
                            MessageBox.Show("Verknüpfung mit dem Dokument konnte nicht erstellt werden.!", "Fehler", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Daten konnten nicht in die Datenbank geschrieben werden!", "Fehler", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                else
                {
                    MessageBox.Show("Die Datei konnte leider nicht ins Archiv abgelegt werden!", "Fehler", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                MessageBox.Show("Die Datei konnte nicht abgelegt werden!\r\n(Die temporäre Datei konnte nicht erzeugt werden.)", "Fehler", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return blResult;
        }

        /// <summary>
        /// Path of the temp file that the tick handler tries to delete.
        /// </summary>
        private string str_Del_File = "";

        /// <summary>
        /// Delete attempt counter: 1 starts the waiting loop and 0 ends it.
        /// </summary>
        int int_Del_Counter;

        System.Windows.Threading.DispatcherTimer timer_DeleteFile = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Each tick stops the timer, tries one delete and restarts the timer. Trace: the counter
        /// starts at 1 and rises after each attempt; when it reaches 10 with the file still
        /// present, it is set to 0, so at most 9 deletes are tried. The counter also drops to 0 as
        /// soon as the file is gone. Delete errors are swallowed.
        /// </summary>
        private void Timer_DeleteFile_Tick(object sender, EventArgs e)
        {
            timer_DeleteFile.Stop();

            if ( System.IO.File.Exists(str_Del_File) == true )
            {
                if ( int_Del_Counter < 10 )
                {
                    try
                    {
                        System.IO.File.Delete(str_Del_File);
                    }
                    catch { }
                    int_Del_Counter = int_Del_Counter + 1;
                    timer_DeleteFile.Start();
                }
                else
                {
                    int_Del_Counter = 0;
                }
            }
            else
            {
                int_Del_Counter = 0;
            }
        }
    }
}
