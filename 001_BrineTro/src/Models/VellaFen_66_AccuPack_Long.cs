using BrineTro.Models;

namespace OmniModel
{
    /// <summary>
    /// Full state of one pack as the station stores it in result_eol_test.Result_BCU (XML, root
    /// element VellaFen_66_AccuPack_Long). The fields are those of Omni_Model_VellaFen_66_AccuPack.
    /// </summary>
    public class VellaFen_66_AccuPack_Long : Omni_Model_VellaFen_66_AccuPack
    {
    }
}
