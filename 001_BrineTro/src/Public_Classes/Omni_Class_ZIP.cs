/*
 * Packs files into WinZip AES-128 encrypted archives and unpacks them again, using a password
 * taken from the registry settings stored for a named database. The zipping methods return true
 * only when the archive was saved and swallow every exception. Unzipping first tries DotNetZip,
 * checking each entry name against the output directory before extracting and then renaming the
 * result. If that pass throws or yields no path, the same archive is read again with SharpZipLib.
 * The UnZipFile overloads return the path of one extracted file or an empty string, while
 * DoUnZipFiles returns nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using BrineTro.Public_Static_Classes;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_ZIP
    {
        /// <summary>
        /// Throws IOException when str_EntryName, resolved against str_BaseDir, would land outside
        /// that directory; a null or empty base means the current directory. Example: base
        /// "/data/out" with entry "../x.txt" resolves to "/data/x.txt", which does not start with
        /// "/data/out/", so it throws, while "sub/x.txt" passes.
        /// </summary>
        private static void CheckEntryInside(string str_BaseDir, string str_EntryName)
        {
            string str_Base = Path.GetFullPath(string.IsNullOrEmpty(str_BaseDir) ? "." : str_BaseDir);
            // The trailing separator makes the prefix test match whole directory names, so a
            // sibling such as "/data/outer" does not count as inside "/data/out".
            if (!str_Base.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                str_Base += Path.DirectorySeparatorChar;
            }

            // GetFullPath collapses ".." segments; a rooted entry name makes Path.Combine return
            // it unchanged, so it passes only if it really points inside the base.
            string str_Target = Path.GetFullPath(Path.Combine(str_Base, str_EntryName));
            // The comparison ignores case, so a differently cased spelling of the same directory
            // still passes.
            if (!str_Target.StartsWith(str_Base, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Zip entry lies outside the output directory.");
            }
        }
        /// <summary>
        /// Adds each name in list_str_InputFiles, read from str_InputDir, to one new encrypted
        /// archive and saves it to str_OutputFile; returns true only if every step completes, false
        /// on any exception, which is swallowed.
        /// </summary>
        public bool DoZipFiles(string str_Database, List<string> list_str_InputFiles, string str_InputDir, string str_OutputFile)
        {
            bool b_Return = false;

            try
            {
                using (ZipFile zip = new ZipFile())
                {
                    // The password is the value Omni_Class_Crypt.DeserializeBase64Omni returns for
                    // the pub_str_MySQLPassword read for str_Database, so unzipping must pass the
                    // same str_Database to get the same password.
                    zip.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);
                    zip.Encryption = EncryptionAlgorithm.WinZipAes128;

                    foreach(string str_InputFile in list_str_InputFiles)
                    {
                        // Plain concatenation, so str_InputDir must end with a separator: "in/" +
                        // "a.txt" gives "in/a.txt", while "in" would give "ina.txt". The entry is
                        // stored under str_InputFile alone, without the directory.
                        zip.AddFile(str_InputDir + str_InputFile).FileName = str_InputFile;
                    }

                    zip.Save(str_OutputFile);
                }

                // Reached only after Save returns, so a failure while adding or saving leaves the
                // result false.
                b_Return = true;
            }
            catch
            {

            }

            return b_Return;
        }

        /// <summary>
        /// Single-file form of DoZipFiles: reads str_InputDir + str_InputFile, so the same
        /// trailing-separator rule applies, and stores the entry under str_InputFile.
        /// </summary>
        public bool DoZipFile(string str_Database, string str_InputFile, string str_InputDir, string str_OutputFile)
        {
            bool b_Return = false;

            try
            {
                using (ZipFile zip = new ZipFile())
                {
                    zip.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);
                    zip.Encryption = EncryptionAlgorithm.WinZipAes128;

                    
                    zip.AddFile(str_InputDir + str_InputFile).FileName = str_InputFile;
                    

                    zip.Save(str_OutputFile);
                }

                b_Return = true;
            }
            catch
            {

            }

            return b_Return;
        }

        /// <summary>
        /// Zips one file given by its full path; the entry keeps only the file name part, so
        /// "/in/report.pdf" is stored as "report.pdf".
        /// </summary>
        public bool DoZipFile(string str_Database, string str_InputFile, string str_OutputFile)
        {
            bool b_Return = false;

            try
            {
                using (ZipFile zip = new ZipFile())
                {
                    zip.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);
                    zip.Encryption = EncryptionAlgorithm.WinZipAes128;

                    zip.AddFile(str_InputFile).FileName = new FileInfo(str_InputFile).Name;                    

                    zip.Save(str_OutputFile);
                }

                b_Return = true;
            }
            catch
            {

            }

            return b_Return;
        }

        /// <summary>
        /// Extracts every entry of str_InputFile into str_OutputDir and renames each to int_DocID
        /// plus that entry's extension; it returns nothing.
        /// </summary>
        public void DoUnZipFiles(string str_Database, string str_OutputDir, string str_InputFile, int int_DocID)
        {
            // Used only to decide whether the SharpZipLib pass runs; it stays empty if the
            // DotNetZip pass throws or the archive has no entries.
            string str_Return = "";

            try
            {
                using (ZipFile zip = ZipFile.Read(str_InputFile))
                {
                    foreach (ZipEntry e in zip)
                    {                        
                        string str_Filename = e.FileName;
                        // Checked before Extract, so a rejected name throws before anything is
                        // written for that entry.
                        CheckEntryInside(str_OutputDir, str_Filename);
                        // The password is read again from the registry for each entry.
                        e.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);
                        e.Extract(str_OutputDir);


                        
                        FileInfo fi = new FileInfo(Path.Combine(str_OutputDir, str_Filename));
                        // Example: int_DocID 42 and entry "scan.pdf" give "42.pdf" in
                        // str_OutputDir.
                        fi.MoveTo(Path.Combine(str_OutputDir, int_DocID.ToString() + new FileInfo(str_Filename).Extension));

                        // Holds the last renamed path; afterwards only whether it is empty
                        // matters.
                        str_Return = Path.Combine(str_OutputDir, int_DocID.ToString() + new FileInfo(str_Filename).Extension);

                    }
                }
            }
            catch
            {
                str_Return = "";
            }

            // Second attempt with SharpZipLib over the same archive and the same password.
            if(str_Return == "")
            {
                ICSharpCode.SharpZipLib.Zip.ZipFile file = null;
                try
                {
                    // fs is handed to the SharpZipLib ZipFile; setting IsStreamOwner in the
                    // finally block makes file.Close() close this stream as well.
                    FileStream fs = File.OpenRead(str_InputFile);
                    file = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs);
                    file.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);

                    foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in file)
                    {
                        // Directory entries are skipped, so only file data is written.
                        if (!zipEntry.IsFile)
                        {
                            continue; 
                        }

                        byte[] buffer = new byte[4096]; 
                        Stream zipStream = file.GetInputStream(zipEntry);


                        // Only the extension of this FileInfo is used, so folders inside the entry
                        // name never reach the output path.
                        FileInfo fi = new FileInfo(zipEntry.Name);

                        string str_OutputFilePath = Path.Combine(str_OutputDir, int_DocID.ToString() + fi.Extension);

                        // File.Create replaces any existing file with this name.
                        using (FileStream unzippedFileStream = File.Create(str_OutputFilePath))
                        {
                            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, unzippedFileStream, buffer);
                        }

                        str_Return = str_OutputFilePath;
                    }
                    fs.Close();
                }
                
                finally
                {
                    // There is no catch, so an exception in this pass reaches the caller once the
                    // archive and its stream are closed.
                    if (file != null)
                    {
                        file.IsStreamOwner = true;
                        file.Close();
                    }
           
                }
            }

            
        }

        /// <summary>
        /// Extracts only the first entry, renames it to int_DocID plus its extension and returns
        /// that path, or "" when neither pass produces a file; exceptions from the SharpZipLib pass
        /// are not caught.
        /// </summary>
        public string UnZipFile(string str_Database, string str_OutputDir, string str_InputFile, int int_DocID)
        {
            string str_Return = "";

            try
            {
                using (ZipFile zip = ZipFile.Read(str_InputFile))
                {

                    // An empty archive makes this index throw, which sends control to the
                    // SharpZipLib pass.
                    ZipEntry e = zip[0];

                    string str_Filename = e.FileName;
                    CheckEntryInside(str_OutputDir, str_Filename);
                    e.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);
                    e.Extract(str_OutputDir);

                    // If no file with the target name exists yet, the extracted file is renamed to
                    // it; otherwise the existing target is kept and the freshly extracted copy is
                    // removed. Example: entry "42.pdf" with int_DocID 42 already is the target, so
                    // it is neither moved nor deleted.
                    if (!File.Exists(Path.Combine(str_OutputDir, int_DocID.ToString() + new FileInfo(str_Filename).Extension)))
                    {
                        FileInfo fi = new FileInfo(Path.Combine(str_OutputDir, str_Filename));
                        fi.MoveTo(Path.Combine(str_OutputDir, int_DocID.ToString() + new FileInfo(str_Filename).Extension));
                    }
                    else
                    {
                        // Plain string comparison of the two paths; when they are equal the
                        // extracted file is the target itself and must not be deleted.
                        if(Path.Combine(str_OutputDir, str_Filename) != Path.Combine(str_OutputDir, int_DocID.ToString() + new FileInfo(str_Filename).Extension))
                        {
                            FileInfo fi = new FileInfo(Path.Combine(str_OutputDir, str_Filename));
                            fi.Delete();
                        }                        
                    }

                    // The target path is returned even when an existing file was kept rather than
                    // replaced.
                    str_Return = Path.Combine(str_OutputDir, int_DocID.ToString() + new FileInfo(str_Filename).Extension);

                    
                    
                }
            }
            catch
            {
                str_Return = "";
            }

            // Unlike zip[0] above, this pass takes the first entry that is a file, skipping
            // directory entries.
            if (str_Return == "")
            {
                ICSharpCode.SharpZipLib.Zip.ZipFile file = null;
                try
                {
                    FileStream fs = File.OpenRead(str_InputFile);
                    file = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs);
                    file.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);

                    foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in file)
                    {
                        if (!zipEntry.IsFile)
                        {
                            continue;
                        }

                        byte[] buffer = new byte[4096];
                        Stream zipStream = file.GetInputStream(zipEntry);


                        FileInfo fi = new FileInfo(zipEntry.Name);

                        string str_OutputFilePath = Path.Combine(str_OutputDir, int_DocID.ToString() + fi.Extension);

                        using (FileStream unzippedFileStream = File.Create(str_OutputFilePath))
                        {
                            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, unzippedFileStream, buffer);
                        }

                        str_Return = str_OutputFilePath;
                        // Only the first file entry is taken, as with DotNetZip above.
                        break;
                    }

                    fs.Close();
                }
                finally
                {
                    if (file != null)
                    {
                        file.IsStreamOwner = true;
                        file.Close();
                    }

                }
            }

            return str_Return;
        }

        /// <summary>
        /// Same steps as the int_DocID overload, but the target is named str_OutputFile exactly as
        /// given, extension included.
        /// </summary>
        public string UnZipFile(string str_Database, string str_OutputDir, string str_OutputFile, string str_InputFile)
        {
            string str_Return = "";

            try
            {
                using (ZipFile zip = ZipFile.Read(str_InputFile))
                {

                    ZipEntry e = zip[0];

                    string str_Filename = e.FileName;
                    CheckEntryInside(str_OutputDir, str_Filename);
                    e.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);
                    e.Extract(str_OutputDir);

                    // An existing file named str_OutputFile is kept, and the extracted copy is
                    // deleted unless it already has that name.
                    if (!File.Exists(Path.Combine(str_OutputDir, str_OutputFile)))
                    {
                        FileInfo fi = new FileInfo(Path.Combine(str_OutputDir, str_Filename));
                        fi.MoveTo(Path.Combine(str_OutputDir, str_OutputFile));
                    }
                    else
                    {
                        if (Path.Combine(str_OutputDir, str_Filename) != Path.Combine(str_OutputDir, str_OutputFile))
                        {
                            FileInfo fi = new FileInfo(Path.Combine(str_OutputDir, str_Filename));
                            fi.Delete();
                        }
                    }

                    str_Return = Path.Combine(str_OutputDir, str_OutputFile);



                }
            }
            catch
            {
                str_Return = "";
            }

            if (str_Return == "")
            {
                ICSharpCode.SharpZipLib.Zip.ZipFile file = null;
                try
                {
                    FileStream fs = File.OpenRead(str_InputFile);
                    file = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs);
                    file.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);

                    foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in file)
                    {
                        if (!zipEntry.IsFile)
                        {
                            continue;
                        }

                        byte[] buffer = new byte[4096];
                        Stream zipStream = file.GetInputStream(zipEntry);


                        string str_OutputFilePath = Path.Combine(str_OutputDir, str_OutputFile);

                        using (FileStream unzippedFileStream = File.Create(str_OutputFilePath))
                        {
                            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, unzippedFileStream, buffer);
                        }

                        str_Return = str_OutputFilePath;
                        // Only the first file entry is taken, as with DotNetZip above.
                        break;
                    }

                    fs.Close();
                }
                finally
                {
                    if (file != null)
                    {
                        file.IsStreamOwner = true;
                        file.Close();
                    }

                }
            }

            return str_Return;
        }

        /// <summary>
        /// Extracts the first entry under its own name and returns str_OutputDir combined with that
        /// name, which may include folders stored in the archive.
        /// </summary>
        public string UnZipFile(string str_Database, string str_OutputDir, string str_InputFile)
        {
            string str_Return = "";

            try
            {
                using (ZipFile zip = ZipFile.Read(str_InputFile))
                {

                    ZipEntry e = zip[0];

                    string str_Filename = e.FileName;
                    CheckEntryInside(str_OutputDir, str_Filename);
                    e.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);
                    e.Extract(str_OutputDir);



                    str_Return = Path.Combine(str_OutputDir, str_Filename);
                }
            }
            catch
            {
                str_Return = "";
            }

            if (str_Return == "")
            {
                ICSharpCode.SharpZipLib.Zip.ZipFile file = null;
                try
                {
                    FileStream fs = File.OpenRead(str_InputFile);
                    file = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs);
                    file.Password = Omni_Class_Crypt.DeserializeBase64Omni(Omni_Class_RegistryReadWrite.MySQLAddressRead(str_Database).pub_str_MySQLPassword);

                    foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in file)
                    {
                        if (!zipEntry.IsFile)
                        {
                            continue;
                        }

                        byte[] buffer = new byte[4096];
                        Stream zipStream = file.GetInputStream(zipEntry);

                        FileInfo fi = new FileInfo(zipEntry.Name);

                        // Only the file name is kept, so an entry "docs/a.txt" is written as
                        // "a.txt" directly in str_OutputDir, whereas the DotNetZip pass keeps its
                        // folders.
                        string str_OutputFilePath = Path.Combine(str_OutputDir, fi.Name);

                        using (FileStream unzippedFileStream = File.Create(str_OutputFilePath))
                        {
                            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, unzippedFileStream, buffer);
                        }

                        str_Return = str_OutputFilePath;
                        // Only the first file entry is taken, as with DotNetZip above.
                        break;
                    }

                    fs.Close();
                }
                finally
                {
                    if (file != null)
                    {
                        file.IsStreamOwner = true;
                        file.Close();
                    }

                }
            }

            // After a failed first pass, "" comes back only when the archive holds no file entry;
            // other failures in the fallback throw.
            return str_Return;
        }
    }
}
