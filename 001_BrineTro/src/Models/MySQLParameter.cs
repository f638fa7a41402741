 
/*
 * Pairs a parameter name with an untyped value in two public fields.
 */
namespace BrineTro.Models
{ 
    public class MySQLParameter
    {
        public string ParameterName;
        public object ParameterValue;
    }
}
