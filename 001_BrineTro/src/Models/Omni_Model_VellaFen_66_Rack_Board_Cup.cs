/*
 * Holds a rack, board and cup number as three ints that start at 0, with no check that the numbers
 * match any existing rack, board or cup.
 */
namespace BrineTro.Models
{
    public class Omni_Model_VellaFen_66_Rack_Board_Cup
    {
        int pri_int_Rack;
        public int pub_int_Rack
        { set { pri_int_Rack = value; } get { return pri_int_Rack; } }
        int pri_int_Board;
        public int pub_int_Board
        { set { pri_int_Board = value; } get { return pri_int_Board; } }
        int pri_int_Cup;
        public int pub_int_Cup
        { set { pri_int_Cup = value; } get { return pri_int_Cup; } }
    }
}
