using System.Data;
using System.IO;
using System.Windows.Media.Imaging;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_Images
    {
        /// <summary>
        /// Reads an Image file and returns its content in byte[] form.
        /// </summary>
        /// <param name="str_ImageFile">Path of the Image file.</param>
        /// <returns>Returns a Image file in byte[] form.</returns>
        public byte[] ImageFile2Bytes(string str_ImageFile)
        {
            byte[] bytes_Image = new byte[0];

            // An empty path returns an empty array. A path that does not exist throws, because
            // nothing here catches the error.
            if (str_ImageFile.Length > 0)
            {
                FileStream fileStream = new FileStream(str_ImageFile, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fileStream);
                bytes_Image = binaryReader.ReadBytes((int)fileStream.Length);
                binaryReader.Close();
                fileStream.Close();
            }

            return bytes_Image;
        }

        /// <summary>
        /// Converts Image data in byte[] form to a BitmapImage.
        /// </summary>
        /// <param name="bytes_Image">The variable which contains the file.</param>
        /// <returns>Returns a BitmapImage file.</returns>
        public BitmapImage Bytes2Image(byte[] bytes_Image)
        {
            BitmapImage return_Image = new BitmapImage();

            // An empty array returns an uninitialised BitmapImage instead of throwing.
            if (bytes_Image.Length != 0)
            {
                using (MemoryStream memoryStream = new MemoryStream(bytes_Image))
                {
                    return_Image.BeginInit();
                    return_Image.StreamSource = memoryStream;
                    // OnLoad decodes the image during EndInit, so the stream can be disposed when
                    // the using block ends. Without it, the image would still try to read from the
                    // disposed stream later.
                    return_Image.CacheOption = BitmapCacheOption.OnLoad;
                    return_Image.EndInit();
                }
            }

            return return_Image;
        }

        /// <summary>
        /// Loads the first animation image for the current sales item and current choice.
        /// </summary>
        /// <param name="int_ItemID">Currently selected Item ID</param>
        /// <param name="int_Choice">Variable for which animation we are displaying</param>
        /// <returns>A BitmapImage.</returns>
        public BitmapImage ImageLoad(int int_ItemID, int int_Choice)
        {
            BitmapImage bitmap_Image = new BitmapImage();

            DataTable DT_Images = new DataTable();

            try
            {
                MySQLParameterArray MPA_Parameters = new MySQLParameterArray();

                MPA_Parameters.Add(new BrineTro.Models.MySQLParameter() { ParameterName = "@ItemID", ParameterValue = int_ItemID });
                MPA_Parameters.Add(new BrineTro.Models.MySQLParameter() { ParameterName = "@Choice", ParameterValue = int_Choice });

                // Errors from the query are ignored, and the method then returns an empty
                // BitmapImage.
                DT_Images = new Omni_Class_MySQL().ExecuteReaderDataTableResultsWithParameters("Dorlefen", "SELECT `Image` FROM `o_production_image_animation` WHERE (`ItemID` = @ItemID) AND (`Choice` = @Choice) ORDER BY `ImageNumber` ASC", MPA_Parameters);
            }
            catch
            {
            }

            if (DT_Images != null && DT_Images.Rows.Count > 0)
            {
                // Only the image with the lowest ImageNumber is loaded.
                DataRow DR_Image = DT_Images.Rows[0];

                if (DR_Image != null && DR_Image["Image"] != System.DBNull.Value)
                {
                    byte[] bytes_Image = (byte[])DR_Image["Image"];

                    if (bytes_Image.Length != 0)
                    {
                        bitmap_Image = Bytes2Image(bytes_Image);
                    }
                }
            }

            return bitmap_Image;
        }
    }

}
