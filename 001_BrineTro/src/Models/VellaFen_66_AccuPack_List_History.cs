using System.Collections.Generic;
using BrineTro.Models;

namespace OmniModel
{
    /// <summary>
    /// History entries of one pack as stored in result_eol_test.History_BCU. XmlSerializer writes and
    /// reads a list type under the root element ArrayOfOmni_Model_VellaFen_66_History, with one
    /// Omni_Model_VellaFen_66_History element per entry.
    /// </summary>
    public class VellaFen_66_AccuPack_List_History : List<Omni_Model_VellaFen_66_History>
    {
    }
}
