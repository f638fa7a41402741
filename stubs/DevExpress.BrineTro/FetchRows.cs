// Stand-in for the virtual-source fetch types of DevExpress.Xpf.Data (DevExpress WPF, NuGet
// DevExpress.Wpf.Core), compiled into BrineTro where the real package is not used (see README,
// "Stand-ins (stubs/)"). Not the real types: plain carriers of what a grid asks for (skip, take,
// sort order, filter) and of what Omni_Class_DataGrid_Paging answers (rows, more rows to come).
using System.ComponentModel;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Data
{
    public class SortDefinition
    {
        public SortDefinition(string propertyName, ListSortDirection direction)
        {
            PropertyName = propertyName;
            Direction = direction;
        }

        public string PropertyName { get; }

        public ListSortDirection Direction { get; }
    }

    public class FetchRowsAsyncEventArgs
    {
        public FetchRowsAsyncEventArgs(int skip, int? take, SortDefinition[] sortOrder, CriteriaOperator filter)
        {
            Skip = skip;
            Take = take;
            SortOrder = sortOrder ?? new SortDefinition[0];
            Filter = filter;
        }

        public int Skip { get; }

        public int? Take { get; }

        public SortDefinition[] SortOrder { get; }

        public CriteriaOperator Filter { get; }
    }

    public class FetchRowsResult
    {
        public FetchRowsResult(object[] rows, bool hasMoreRows, object nextSkipToken)
        {
            Rows = rows;
            HasMoreRows = hasMoreRows;
            NextSkipToken = nextSkipToken;
        }

        public object[] Rows { get; }

        public bool HasMoreRows { get; }

        public object NextSkipToken { get; }
    }
}
