using System.Collections.Generic;
using BrineTro.Models;

namespace OmniModel
{
    /// <summary>
    /// Recorded errors of one pack as stored in result_eol_test.Error_BCU. XmlSerializer writes and
    /// reads a list type under the root element ArrayOfOmni_Model_VellaFen_66_Error, with one
    /// Omni_Model_VellaFen_66_Error element per entry.
    /// </summary>
    public class VellaFen_66_AccuPack_List_Error : List<Omni_Model_VellaFen_66_Error>
    {
    }
}
