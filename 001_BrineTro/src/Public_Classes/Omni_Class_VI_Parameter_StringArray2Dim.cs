/*
 * Collects parameters in the order they are added and flattens them into a matrix with one row per
 * parameter and four columns: name, type text, value and value length.
 */
using System.Collections.Generic;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
    public class Omni_Class_VI_Parameter_StringArray2Dim
    {
        /// <summary>
        /// Gives access to the same list that Add fills. Assigning a new list replaces it, and
        /// later Add and ToStringArray2Dim calls use the new list.
        /// </summary>
        public List<Omni_Class_VI_Parameter> pub_Omni_Class_VI_Parameters
        {
            get
            {
                return pri_omni_Class_VI_Parameters;
            }

            set
            {
                pri_omni_Class_VI_Parameters = value;
            }
        }

        private List<Omni_Class_VI_Parameter> pri_omni_Class_VI_Parameters = new List<Omni_Class_VI_Parameter>();


        public void Add(Omni_Class_VI_Parameter VI_Parameter)
        {
            pri_omni_Class_VI_Parameters.Add(VI_Parameter);
        }

        public string[,] ToStringArray2Dim()
        {
            // With no parameters the result is a 0 by 4 array.
            string[,] strReturn = new string[pri_omni_Class_VI_Parameters.Count, 4];

            for (int i = 0; i < pri_omni_Class_VI_Parameters.Count; i++)
            {
                strReturn[i, 0] = pri_omni_Class_VI_Parameters[i].Name;
                strReturn[i, 1] = pri_omni_Class_VI_Parameters[i].Type.ToString();
                strReturn[i, 2] = pri_omni_Class_VI_Parameters[i].Value;
                // Column 3 holds the value's character count as text; for example, "12.5" gives
                // "4".
                strReturn[i, 3] = pri_omni_Class_VI_Parameters[i].Value.Length.ToString();
            }

            return strReturn;
        }
    }
}
