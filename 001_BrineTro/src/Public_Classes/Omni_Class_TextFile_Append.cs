using System;
using System.IO;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_TextFile_Append
    {
        /// <summary>
        /// Only the append step is inside the try. An error while creating the file is not caught
        /// here.
        /// </summary>
        public void TextFileAppend(string textFile, string Text)
        {
            // Create the file if it does not exist yet.
            if (!File.Exists(textFile))
            {
                using (StreamWriter sw = File.CreateText(textFile))
                {
                    // A new file gets one first line with the full date and time. Later lines
                    // carry only the time.
                    sw.WriteLine("Start " + DateTime.Now.ToString());
                }
            }

            try
            {
                // Append new lines of text to the file
                using (StreamWriter sw = File.AppendText(textFile))
                {
                    sw.WriteLine(DateTime.Now.ToLongTimeString() + ": " + Text);
                }
            }
            catch
            {
            }
        }
    }
}
