/*
 * One chart point with a text argument and a double value.
 */
namespace _1090_Calvovex_Auslesesoft.Models
{
    public class SeriesPointData
    {
        public string Argument { get; set; }  
        public double Value { get; set; }       
    }
}
