/*
 * Pairs a field name with its value for a label, both as strings that start empty rather than
 * null.
 */
namespace BrineTro.Models
{
    public class Omni_Model_Label_Dynamic_Field
    {
        private string pri_str_Label_Dynamic_Field_Name = "";
        private string pri_str_Label_Dynamic_Field_Value = "";

        public string pub_str_Label_Dynamic_Field_Name { get => pri_str_Label_Dynamic_Field_Name; set => pri_str_Label_Dynamic_Field_Name = value; }
        public string pub_str_Label_Dynamic_Field_Value { get => pri_str_Label_Dynamic_Field_Value; set => pri_str_Label_Dynamic_Field_Value = value; }
    }
}
