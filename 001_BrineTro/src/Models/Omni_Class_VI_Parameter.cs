/*
 * Holds one parameter as a name, a ParameterTyp and a text value; unlike the other models, its
 * properties are named Name, Type and Value without prefixes.
 */
using System;

namespace BrineTro.Models
{
    public class Omni_Class_VI_Parameter
    {
        private string pri_str_Parameter_Name = "";
        public string Name
        {
            get { return pri_str_Parameter_Name; }
            set { pri_str_Parameter_Name = value; }
        }

        /// <summary>
        /// Starts as default(ParameterTyp), the enum's zero value.
        /// </summary>
        private ParameterTyp pri_enum_Parameter_Type;
        public ParameterTyp Type
        {
            get { return pri_enum_Parameter_Type; }
            set { pri_enum_Parameter_Type = value; }
        }

        private string pri_str_Parameter_Value = "";
        public string Value
        {
            get { return pri_str_Parameter_Value; }
            set { pri_str_Parameter_Value = value; }
        }
    }
}
