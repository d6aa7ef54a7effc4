using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// A warehouse: a row of WHCDTBM, keyed by WH_CODE.
    /// </summary>
    public class WHCDTBMEntity : EntityObject
    {
        [AttributeMapping(TableName = "WHCDTBM", ColumnName = "WH_CODE")]
        public string WH_CODE { get; set; } = "";
    }
}
