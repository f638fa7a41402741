// Stand-in for NationalInstruments.LabVIEW.Interop.ErrorCluster, the "error out" of a LabVIEW-built
// .NET assembly (LabVIEW run-time interop), compiled into BrineTro where the station's driver
// assemblies are not referenced (see README, "Stand-ins (stubs/)"). It carries what the library
// reads: status (an error happened), code and source.
namespace NationalInstruments.LabVIEW.Interop
{
    public struct ErrorCluster
    {
        public ErrorCluster(bool status, int code, string source)
        {
            this.status = status;
            this.code = code;
            this.source = source;
        }

        public bool status;

        public int code;

        public string source;
    }
}
