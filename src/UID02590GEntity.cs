/*
 * Carries one MMRHDTM row and its entry fields between the panel and UID02590GBB, with an
 * Exceptions list that the business methods fill instead of throwing. MM_NO and WH_CODE map to
 * MMRHDTM columns, while the item and TRANS fields map to VARIABLE. The U-prefixed fields hold
 * audit and security values that UID02590GBB copies in after a retrieve or save. Strings start as
 * "" and decimals as 0, so callers read empty values rather than null.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    public class UID02590GEntity : EntityObject
    {
        private string _MM_NO = "";
        private string _WH_CODE = "";
        private string _ITEM_NO = "";
        private decimal _TRANS_QTY = 0;
        private string _TRANS_UDFX6_PREFIX = "";
        private decimal _TRANS_UDFX6_INIT = 0;
        private decimal _TRANS_UDFX6_FINAL = 0;
        private decimal _TRANS_UDFX6_LEN = 0;
        /// <summary>
        /// Public and never cleared by the entity; UID02590GBB treats any entry as failure and
        /// stops.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        //
        // Attributes below are nonpersistent.
        //
        private string _DATA_ACTION_CODE = "";
        /// <summary>
        /// Set to ADDNEW, UPDATE or DELETE by the matching UID02590GBB method.
        /// </summary>
        private string _ATVT_CODE = "";
        private string _USECURITY_CODE1 = "";
        private string _USECURITY_CODE2 = "";
        private string _USECURITY_CODE3 = "";
        private string _USECURITY_CODE4 = "";
        private string _USECURITY_CODE5 = "";
        private string _USECURITY_CODE6 = "";
        /// <summary>
        /// Defaults to 50 until XRetrieves, AddNew or Update copies the row's security right in.
        /// </summary>
        private int _USECURITY_RIGHT = 50;
        private string _UZADD_DATE = "";
        private string _UZADD_USER = "";
        private string _UZCHG_DATE = "";
        private string _UZCHG_USER = "";

        [AttributeMapping(TableName = "MMRHDTM", ColumnName = "MM_NO")]
        public string MM_NO
        {
             set { _MM_NO = value; }
             get { return _MM_NO; }
        }

        [AttributeMapping(TableName = "MMRHDTM", ColumnName = "WH_CODE")]
        public string WH_CODE
        {
             set { _WH_CODE = value; }
             get { return _WH_CODE; }
        }

        /// <summary>
        /// Mapped to VARIABLE rather than MMRHDTM; Verify checks ITEM_NO against PARTBLM, but
        /// AddNew and Update store neither it nor the TRANS fields.
        /// </summary>
        [AttributeMapping(TableName = "VARIABLE", ColumnName = "ITEM_NO")]
        public string ITEM_NO
        {
             set { _ITEM_NO = value; }
             get { return _ITEM_NO; }
        }

        [AttributeMapping(TableName = "VARIABLE", ColumnName = "TRANS_QTY")]
        public decimal TRANS_QTY
        {
             set { _TRANS_QTY = value; }
             get { return _TRANS_QTY; }
        }

        [AttributeMapping(TableName = "VARIABLE", ColumnName = "TRANS_UDFX6_PREFIX")]
        public string TRANS_UDFX6_PREFIX
        {
             set { _TRANS_UDFX6_PREFIX = value; }
             get { return _TRANS_UDFX6_PREFIX; }
        }

        [AttributeMapping(TableName = "VARIABLE", ColumnName = "TRANS_UDFX6_INIT")]
        public decimal TRANS_UDFX6_INIT
        {
             set { _TRANS_UDFX6_INIT = value; }
             get { return _TRANS_UDFX6_INIT; }
        }

        [AttributeMapping(TableName = "VARIABLE", ColumnName = "TRANS_UDFX6_FINAL")]
        public decimal TRANS_UDFX6_FINAL
        {
             set { _TRANS_UDFX6_FINAL = value; }
             get { return _TRANS_UDFX6_FINAL; }
        }

        [AttributeMapping(TableName = "VARIABLE", ColumnName = "TRANS_UDFX6_LEN")]
        public decimal TRANS_UDFX6_LEN
        {
             set { _TRANS_UDFX6_LEN = value; }
             get { return _TRANS_UDFX6_LEN; }
        }

        //
        // Attributes below are nonpersistent.
        //
        public string DATA_ACTION_CODE
        {
             set { _DATA_ACTION_CODE = value; }
             get { return _DATA_ACTION_CODE;  }
        }

        public string ATVT_CODE
        {
             set { _ATVT_CODE = value; }
             get { return _ATVT_CODE;  }
        }

        public string PK_DATA
        {
             // Read-only. It encodes the text "MM_NO=" plus the key with ZZGeneral.Base64Encoder,
             // so MM_NO "A1" encodes "MM_NO=A1", and it changes whenever MM_NO does.
             get { return ZZGeneral.Base64Encoder ("MM_NO=" + MM_NO); }
        }

        public string USECURITY_CODE1
        {
             set { _USECURITY_CODE1 = value; }
             get { return _USECURITY_CODE1;  }
        }

        public string USECURITY_CODE2
        {
             set { _USECURITY_CODE2 = value; }
             // The six security codes are copied from the stored row by XRetrieves, AddNew and
             // Update; they stay "" until then.
             get { return _USECURITY_CODE2;  }
        }

        public string USECURITY_CODE3
        {
             set { _USECURITY_CODE3 = value; }
             get { return _USECURITY_CODE3;  }
        }

        public string USECURITY_CODE4
        {
             set { _USECURITY_CODE4 = value; }
             get { return _USECURITY_CODE4;  }
        }

        public string USECURITY_CODE5
        {
             set { _USECURITY_CODE5 = value; }
             get { return _USECURITY_CODE5;  }
        }

        public string USECURITY_CODE6
        {
             set { _USECURITY_CODE6 = value; }
             get { return _USECURITY_CODE6;  }
        }

        public int USECURITY_RIGHT
        {
             set { _USECURITY_RIGHT = value; }
             get { return _USECURITY_RIGHT;  }
        }

        /// <summary>
        /// The add and change dates are held as strings formatted by XConvert, not as date values.
        /// </summary>
        public string UZADD_DATE
        {
             set { _UZADD_DATE = value; }
             get { return _UZADD_DATE;  }
        }

        public string UZADD_USER
        {
             set { _UZADD_USER = value; }
             get { return _UZADD_USER;  }
        }

        public string UZCHG_DATE
        {
             set { _UZCHG_DATE = value; }
             get { return _UZCHG_DATE;  }
        }

        public string UZCHG_USER
        {
             set { _UZCHG_USER = value; }
             get { return _UZCHG_USER;  }
        }
    }
}
