/*
 * Lists four value kinds, implicitly numbered 0 (String) to 3 (Double).
 */
namespace BrineTro.Models
{
    public enum ParameterTyp
    {
        String,
        Integer,
        Bits,
        Double
    }
}
