/*
 * Containers for moving data in and out. Only ImportDataModel.ErrorData starts as an empty list;
 * every other member starts null.
 */
using System.Collections.Generic;

namespace _1090_Calvovex_Auslesesoft.Models
{

    public class ExportImportData
    {
        public List<CycleData> Cycles { get; set; }
        public List<CapacityData> Capacities { get; set; }
        public List<SeriesPointData> SeriesPoints { get; set; }  

    }

    public class ImportDataModel
        { 
        public EasyModeData EasyData { get; set; }       
        public AdditionalModeData AdditionalData { get; set; }  
        public List<ErrorDisplayItem> ErrorData { get; set; } = new List<ErrorDisplayItem>();
        }
}
