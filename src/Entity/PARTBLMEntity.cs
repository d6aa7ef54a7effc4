using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// An item: a row of PARTBLM, keyed by ITEM_NO.
    /// </summary>
    public class PARTBLMEntity : EntityObject
    {
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ITEM_NO")]
        public string ITEM_NO { get; set; } = "";
    }
}
