// Stand-in for the services of the vendor's web framework (Ixlelin.Framework), which cannot be had.
// Each reads its data from the tables of stubs/ixlelin.sql through the screen's StreamContext;
// XLiveManagement is a plain sign-in stand-in over ZZLIVEBLOCK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
    /// <summary>What every framework part is given: the session, the context it reads through, the screen.</summary>
    public class ZZComponent
    {
        public string ZZLiveBlock { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string LOGON_LANG { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string ZZLOGON_ID { get; set; } = "";
        public string STAGE_CODE { get; set; } = "";
    }

    public class LogisticException : Exception
    {
        public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }

        public string Name { get; private set; }
        public string Logistic { get; private set; }
        public string Refx { get; private set; }
    }

    /// <summary>The request's status keys; a missing key reads as "".</summary>
    public class XStatus
    {
        private static readonly string[] Keys = { "ZZLiveBlock", "ZZEventStatus", "ZZEventStage", "ZZEventArgs", "ZZEventOpts", "ZZXNowState", "ZZStageCode", "LOGON_LANG", "ZZXNowBlock" };
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public void OnInit(HttpContext context)
        {
            foreach (string key in Keys) { Values[key] = context.Request.QueryString[key] ?? ""; }
        }

        public string this[string key]
        {
            get { string value; return Values.TryGetValue(key, out value) ? value : ""; }
            set { Values[key] = value ?? ""; }
        }
    }

    public class XEventArgs
    {
        public string UDEF_CODE { get; set; } = "";
        public string Events { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string Sender { get; set; } = "";
        public int Top { get; set; } = 1;
        /// <summary>Column to search text, for a LOOKUP.</summary>
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }

    public class XConvert : ZZComponent
    {
        public string ToString(object value)
        {
            return value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public decimal ToDecimal(string text)
        {
            decimal value;
            decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public string ToDateTimeString(DateTime value)
        {
            return value == default(DateTime) ? "" : value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Defaults of a screen's columns (table ZZDEFAULT) and the audit values of a change.</summary>
    public class ZZDefault : ZZComponent
    {
        public bool IsNullOrEmpty(string value) { return string.IsNullOrWhiteSpace(value); }
        public bool IsNullOrEmpty(decimal value) { return value == 0; }

        public string getDefault(string column, string value)
        {
            if (!IsNullOrEmpty(value)) { return value; }
            var rows = Trans.Query("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column);
            return rows.Count > 0 ? rows[0].getValue("DEFAULT_VALUE") : value;
        }

        public decimal getDefault(string column, decimal value)
        {
            return IsNullOrEmpty(value) ? new XConvert().ToDecimal(getDefault(column, "")) : value;
        }

        public DateTime ZADD_DATE { get { return DateTime.Now; } }
        public DateTime ZCHG_DATE { get { return DateTime.Now; } }
        public string ZADD_USER { get { return ZZLOGON_ID; } }
        public string ZCHG_USER { get { return ZZLOGON_ID; } }
    }

    /// <summary>Settings by key (table ZZSETTING); "YES" is true.</summary>
    public class ZZSetting : ZZComponent
    {
        public bool getBoolean(string key, string defaultValue)
        {
            var rows = Trans.Query("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_KEY = @p0", key);
            return (rows.Count > 0 ? rows[0].getValue("SETTING_VALUE") : defaultValue) == "YES";
        }
    }

    /// <summary>A logon's rights on a screen: ACCESS, ADDNEW, UPDATE, DELETE (table ZZDOCSRIGHT).</summary>
    public class ZZDocsPermission : ZZComponent
    {
        public bool AccessRight(string uid, string logon, string action)
        {
            return Trans.Query("SELECT 1 FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND ZZLOGON_ID = @p1 AND ACTION_CODE = @p2", uid, logon, action).Count > 0;
        }
    }

    /// <summary>A logon's data rights on a table (table ZZDATARIGHT): the security codes a row must carry.</summary>
    public class ZZDataPermission : ZZComponent
    {
        public string TABLE_NAME { get; set; } = "";
        public XContext ACCESS_AUTH { get; private set; } = new XContext();

        public void DataAccessRight() { ACCESS_AUTH = Right(); }

        /// <summary>Keeps the rows whose ZSECURITY_CODEn equals each non-empty code of the logon's row for TABLE_NAME.</summary>
        public void AccessCondition(Condition condition)
        {
            XContext right = Right();
            for (int i = 1; i <= 6; i++)
            {
                string code = right.getValue("SECURITY_CODE" + i);
                if (code != "") { condition.AddEqualTo("ZSECURITY_CODE" + i, code); }
            }
        }

        public void UpdateCondition(Condition condition) { AccessCondition(condition); }
        public void DeleteCondition(Condition condition) { AccessCondition(condition); }

        private XContext Right()
        {
            var rows = Trans.Query("SELECT * FROM ZZDATARIGHT WHERE ZZLOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
            return rows.Count > 0 ? rows[0] : new XContext();
        }
    }

    /// <summary>Captions by screen and label for LOGON_LANG (table ZZCAPTION); the label id where there is none.</summary>
    public class ZZCaptions : ZZComponent
    {
        private Dictionary<string, string> captions;

        public void LoadCaption()
        {
            captions = new Dictionary<string, string>();
            foreach (XContext row in Trans.Query("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION WHERE LOGON_LANG = @p0", LOGON_LANG))
            {
                captions[row.getValue("UID_CODE") + "|" + row.getValue("LABEL_ID")] = row.getValue("CAPTION");
            }
        }

        public string Caption(string uid, string label)
        {
            if (captions == null) { LoadCaption(); }
            string caption;
            return captions.TryGetValue(uid + "|" + label, out caption) ? caption : label;
        }
    }

    /// <summary>The screen's custom field definitions (table ZZCDF), in ORDINAL order.</summary>
    public class ZZCDF : ZZComponent
    {
        public List<XContext> ZZCDFS { get; private set; } = new List<XContext>();

        public void Process()
        {
            ZZCDFS = Trans.Query("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    public class XLiveBlock
    {
        public string LOGON_LANG { get; set; } = "";
    }

    /// <summary>Plain sign-in stand-in: the logon sessions are the rows of ZZLIVEBLOCK.</summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement instance = new XLiveManagement();

        public static XLiveManagement getInstance() { return instance; }

        public string DbName { get; set; } = "";

        /// <summary>The block's logon; "" for an unknown block (the session timed out).</summary>
        public string ZZLOGON_ID(string block)
        {
            XContext row = Block(block);
            return row == null ? "" : row.getValue("ZZLOGON_ID");
        }

        public bool CheckValidRequest(string block) { return Block(block) != null; }

        public XLiveBlock this[string block]
        {
            get
            {
                XContext row = Block(block);
                return row == null ? null : new XLiveBlock { LOGON_LANG = row.getValue("LOGON_LANG") };
            }
        }

        /// <summary>Records on the block the screen it last served.</summary>
        public void CheckIn(string block, string db, string uid)
        {
            Run(db, true, "UPDATE ZZLIVEBLOCK SET UID_CODE = @p0, CHECKIN_DATE = @p1 WHERE ZZLIVEBLOCK = @p2", uid, DateTime.Now, block);
        }

        private XContext Block(string block)
        {
            var rows = Run(DbName, false, "SELECT * FROM ZZLIVEBLOCK WHERE ZZLIVEBLOCK = @p0", block);
            return rows.Count > 0 ? rows[0] : null;
        }

        private static List<XContext> Run(string db, bool write, string sql, params object[] values)
        {
            var context = new StreamContext { DbName = db, Writeable = write };
            try
            {
                var rows = context.Query(sql, values);
                context.Commit();
                return rows;
            }
            finally
            {
                context.Close();
            }
        }
    }

    public class MessageInfo : ZZComponent
    {
        /// <summary>The text the message box shows for a logistic exception.</summary>
        public string XMessageInfo(string uid, string name, string logistic, string refx)
        {
            return (uid + ": " + name + " " + logistic + " " + refx).Trim();
        }
    }

    /// <summary>Plain stand-in: the host's option lists.</summary>
    public class XOption : ZZComponent { }

    /// <summary>Plain stand-in: the host's field dependencies; this screen has none.</summary>
    public class XDepend : ZZComponent
    {
        public List<XContext> Depends { get; private set; } = new List<XContext>();
        public void XAction() { }
    }

    /// <summary>Plain stand-in: a user's overrides of the controls; there are none.</summary>
    public class ZZUSRDefine : ZZComponent
    {
        public void USRDefine(UI.AComponent component, string table, string column) { }
    }

    /// <summary>Plain stand-in: the stored function and print buttons; there are none.</summary>
    public class ZZBTNS : ZZComponent
    {
        public string BTNS_CODE { get; set; } = "";
        public string BTN_CLASS_CODE { get; set; } = "";
        public UI.WebBTNS BTNS { get; private set; }
        public void Action() { BTNS = null; }
    }
}
