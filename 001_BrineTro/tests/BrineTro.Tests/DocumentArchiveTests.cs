// The document archive (Omni_Class_ZIP, Omni_Class_Link, Omni_Class_DMS_Save_Image, Omni_Class_Images).
// Omni_Class_DMS_Save_Image.SaveBitmapImage encodes a WPF BitmapImage and Omni_Class_Images turns bytes into one:
// PresentationCore is not in Mono, so those methods cannot run here. The tests take the steps SaveBitmapImage
// joins (zip the image file into <AppServer>\Archive\<Matchcode>\<DocID>_<VersionID>.omn, link it to its source)
// and the parts of Omni_Class_Images that need no WPF type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BrineTro.Public_Classes;
using BrineTro.Public_Static_Classes;
using Xunit;

namespace BrineTro.Tests
{
    /// <summary>
    /// Each test gets its own temp folder, which Dispose removes after the test.
    /// </summary>
    public class DocumentArchiveTests : DatabaseTest, IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps parallel or earlier runs apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "brinetro-archive-" + Guid.NewGuid().ToString("N"));

        public DocumentArchiveTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The delete is recursive, so unzipped files and subfolders go with the folder.
            Directory.Delete(folder, true);
        }

        private string NewFile(string name, string content)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        private string NewFolder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(folder, name)).FullName;
        }

        [Fact]
        public void Image_file_is_archived_under_the_app_server_linked_both_ways_and_unzipped_by_doc_id()
        {
            int matchcode = TestSettings.UniqueNumber();
            int docID = TestSettings.UniqueNumber();
            int sourceID = TestSettings.UniqueNumber();
            // The bytes only need to come back unchanged after zipping and unzipping.
            byte[] image = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 1, 2, 3 };
            string temp = Path.Combine(folder, "Temp.png");
            File.WriteAllBytes(temp, image);
            // The folder and the file name as SaveBitmapImage builds them.
            string archiveFolder = Omni_Class_RegistryReadWrite.MySQLAddressRead("Dorlefen").pub_str_AppServer + "\\Archive\\" + matchcode;
            Directory.CreateDirectory(archiveFolder);

            // The file name is the document ID plus version 1.
            Assert.True(new Omni_Class_ZIP().DoZipFile("Dorlefen", temp, archiveFolder + "\\" + docID + "_1.omn"));
            // The expected o_link rows below show user 5 as ChangedUserID.
            Assert.True(new Omni_Class_Link().SetLink("Dorlefen", 5, "o_production_item_data", sourceID, "o_dms_doc", docID));

            // The path is rebuilt from the test settings to check the zip landed where the
            // registry value points.
            string archived = Path.Combine(TestSettings.AppServer, "Archive", matchcode.ToString(), docID + "_1.omn");
            Assert.True(File.Exists(archived));
            // Two rows are expected, the forward link first by ID and then the reverse, each
            // active and not deleted.
            Assert.Equal("o_production_item_data " + sourceID + " o_dms_doc " + docID + " 5 1 0;o_dms_doc " + docID + " o_production_item_data " + sourceID + " 5 1 0",
                TestSettings.Scalar("SELECT GROUP_CONCAT(CONCAT_WS(' ', Source, Source_ID, Destination, Destination_ID, ChangedUserID, Active, `Delete`) ORDER BY ID SEPARATOR ';') " +
                                    "FROM o_link WHERE (Source_ID = @Source AND Destination_ID = @Doc) OR (Source_ID = @Doc AND Destination_ID = @Source)",
                                    "@Source", sourceID, "@Doc", docID));

            string outDir = NewFolder("out");
            // Passing the document ID renames the entry: Temp.png comes out as <docID>.png.
            string unzipped = new Omni_Class_ZIP().UnZipFile("Dorlefen", outDir, archived, docID);
            Assert.Equal(Path.Combine(outDir, docID + ".png"), unzipped);
            Assert.Equal(image, File.ReadAllBytes(unzipped));
            // The matchcode folder lies under AppServer, outside the folder Dispose removes, so it
            // is deleted here.
            Directory.Delete(Path.GetDirectoryName(archived), true);
        }

        [Fact]
        public void Archive_is_encrypted_with_the_database_password()
        {
            string archive = Path.Combine(folder, "doc.omn");
            // The umlauts check that the text survives the round trip as UTF-8.
            Assert.True(new Omni_Class_ZIP().DoZipFile("Dorlefen", NewFile("note.txt", "Prüfprotokoll"), archive));

            using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(archive))
            {
                Assert.Equal("note.txt", zip[0].FileName);
                Assert.Equal(Ionic.Zip.EncryptionAlgorithm.WinZipAes128, zip[0].Encryption);
                // A wrong password throws instead of yielding data.
                Assert.Throws<Ionic.Zip.BadPasswordException>(() => zip[0].ExtractWithPassword(new MemoryStream(), "wrong"));
                MemoryStream content = new MemoryStream();
                zip[0].ExtractWithPassword(content, TestSettings.Password);
                Assert.Equal("Prüfprotokoll", Encoding.UTF8.GetString(content.ToArray()));
            }
        }

        [Fact]
        public void Several_files_unzip_to_doc_id_names_and_a_second_entry_of_one_extension_wins_through_the_fallback()
        {
            NewFile("a.txt", "first");
            NewFile("b.csv", "table");
            NewFile("c.txt", "second");
            Omni_Class_ZIP zip = new Omni_Class_ZIP();
            string mixed = Path.Combine(folder, "mixed.omn");
            string sameExtension = Path.Combine(folder, "same.omn");
            // The names are relative, joined to the folder given with a trailing backslash.
            Assert.True(zip.DoZipFiles("Dorlefen", new List<string> { "a.txt", "b.csv" }, folder + "\\", mixed));
            Assert.True(zip.DoZipFiles("Dorlefen", new List<string> { "a.txt", "c.txt" }, folder + "\\", sameExtension));

            string outMixed = NewFolder("mixed");
            // Each entry takes the document ID as its name and keeps its extension: 42.txt and
            // 42.csv.
            zip.DoUnZipFiles("Dorlefen", outMixed, mixed, 42);
            Assert.Equal("first", File.ReadAllText(Path.Combine(outMixed, "42.txt")));
            Assert.Equal("table", File.ReadAllText(Path.Combine(outMixed, "42.csv")));

            string outSame = NewFolder("same");
            // Both .txt entries map to 43.txt, and the test expects the later entry, c.txt, to end
            // up there.
            zip.DoUnZipFiles("Dorlefen", outSame, sameExtension, 43);
            Assert.Equal("second", File.ReadAllText(Path.Combine(outSame, "43.txt")));
        }

        [Fact]
        public void Unzip_to_a_given_name_keeps_an_existing_target_and_removes_the_new_copy()
        {
            string archive = Path.Combine(folder, "doc.omn");
            Assert.True(new Omni_Class_ZIP().DoZipFile("Dorlefen", NewFile("scan.pdf", "new"), archive));
            string ownName = NewFolder("own");
            string outDir = NewFolder("out");

            // Without a target name, the entry keeps its own name.
            Assert.Equal(Path.Combine(ownName, "scan.pdf"), new Omni_Class_ZIP().UnZipFile("Dorlefen", ownName, archive));
            // With a target name, the entry is written as Auftrag.pdf and no other file is left in
            // the folder.
            Assert.Equal(Path.Combine(outDir, "Auftrag.pdf"), new Omni_Class_ZIP().UnZipFile("Dorlefen", outDir, "Auftrag.pdf", archive));
            Assert.Equal(new[] { Path.Combine(outDir, "Auftrag.pdf") }, Directory.GetFiles(outDir));

            // An existing target is kept unchanged. The same path is returned and the freshly
            // extracted copy is removed.
            File.WriteAllText(Path.Combine(outDir, "Auftrag.pdf"), "kept");
            Assert.Equal(Path.Combine(outDir, "Auftrag.pdf"), new Omni_Class_ZIP().UnZipFile("Dorlefen", outDir, "Auftrag.pdf", archive));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(outDir, "Auftrag.pdf")));
            Assert.Equal(new[] { Path.Combine(outDir, "Auftrag.pdf") }, Directory.GetFiles(outDir));
        }

        [Fact]
        public void Image_file_is_read_into_bytes_and_an_empty_path_gives_none()
        {
            byte[] image = { 0x42, 0x4D, 0, 0, 0xFF, 0x10 };
            string path = Path.Combine(folder, "pack.bmp");
            File.WriteAllBytes(path, image);

            Assert.Equal(image, new Omni_Class_Images().ImageFile2Bytes(path));
            // An empty path gives an empty array, not null, since Assert.Empty would throw on
            // null.
            Assert.Empty(new Omni_Class_Images().ImageFile2Bytes(""));
        }
    }
}
