namespace OmniModel
{
    /// <summary>
    /// Root of the XML in result_eol_test.Requirements_BCU (element VellaFen_66_AccuPack_Requirements).
    /// The library reads no field of it, so it holds none; child elements are skipped when read.
    /// </summary>
    public class VellaFen_66_AccuPack_Requirements
    {
    }
}
