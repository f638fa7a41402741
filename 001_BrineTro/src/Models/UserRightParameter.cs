/*
 * Holds a user right's ID, its name and a map from string keys to bool flags.
 */
using System.Collections.Generic;

namespace BrineTro.Models
{
    public class UserRightParameter
    {
        private int pri_int_ID = 0;
        /// <summary>
        /// ID Of the UserRight
        /// </summary>
        public int pub_int_ID
        {
            set { pri_int_ID = value; }
            get { return pri_int_ID; }
        }

        /// <summary>
        /// Unlike the ID, which starts at 0, the name starts null.
        /// </summary>
        private string pri_str_Name;
        /// <summary>
        /// UserRight Name
        /// </summary>
        public string pub_str_Name
        {
            set { pri_str_Name = value; }
            get { return pri_str_Name; }
        }

        /// <summary>
        /// Has no initializer, so it stays null until a dictionary is assigned, and reading a key
        /// before that throws.
        /// </summary>
        private Dictionary<string, bool> pri_dic_Rights;
        public Dictionary<string, bool> pub_dic_Rights
        {
            set { pri_dic_Rights = value; }
            get { return pri_dic_Rights; }
        }
    }
}
