// Stand-in for DevExpress.Data.Filtering.CriteriaOperator (NuGet DevExpress.Data), compiled into
// BrineTro where the real package is not used (see README, "Stand-ins (stubs/)"). The library only
// passes a grid's filter along under this type and reads nothing of it, so the type has no members.
namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
    }
}
