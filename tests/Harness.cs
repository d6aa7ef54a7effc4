using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Example;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

// The screen reads its database from the process-wide setting IXLELIN_DB: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02590G.Tests
{
    /// <summary>A fresh SQLite file made from the schema files and the example's seed, per test.</summary>
    public static class Harness
    {
        public static string NewDatabase()
        {
            string db = Path.Combine(Path.GetTempPath(), "uid02590g-" + Guid.NewGuid().ToString("N") + ".db");
            Program.CreateDatabase(db);
            return db;
        }

        /// <summary>Runs SQL on the file; each row of its result as "a|b|c".</summary>
        public static List<string> Sql(string db, string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + db + ";Journal Mode=Wal"))
            {
                connection.Open();
                using (var reader = new SqliteCommand(sql, connection).ExecuteReader())
                {
                    var rows = new List<string>();
                    while (reader.Read()) { rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i))))); }
                    return rows;
                }
            }
        }

        /// <summary>The business logic wired as the screen's OnInit wires it, for a logon of the block DEMO.</summary>
        public static UID02590GBB Logic(string db, string logon = "ADMIN")
        {
            HttpContext.Current = null;
            var logic = new UID02590GBB
            {
                ZZLiveBlock = "DEMO", ZZLOGON_ID = logon, LOGON_LANG = "EN",
                Trans = new StreamContext { DbName = db, Writeable = true },
                ReadMode = new StreamContext { DbName = db },
            };
            logic.Initialize();
            return logic;
        }

        /// <summary>A header as the form sends it, with valid item and label fields.</summary>
        public static UID02590GEntity Entity(string number, string warehouse, string item = "P001")
        {
            return new UID02590GEntity
            {
                MM_NO = number, WH_CODE = warehouse, ITEM_NO = item, TRANS_QTY = 5,
                TRANS_UDFX6_PREFIX = "LB", TRANS_UDFX6_INIT = 1, TRANS_UDFX6_FINAL = 5, TRANS_UDFX6_LEN = 6,
            };
        }

        /// <summary>Stores headers that the logon ADMIN may see, with security right 70.</summary>
        public static void Store(string db, params string[] numbers)
        {
            foreach (string number in numbers) { Sql(db, "INSERT INTO MMRHDTM (MM_NO, WH_CODE, ZSECURITY_CODE1, ZSECURITY_RIGHT) VALUES ('" + number + "', 'W01', 'HQ', 70)"); }
        }

        /// <summary>Serves one request through the host on the file, as the running host does.</summary>
        public static string Page(string db, string fields, string block = "DEMO")
        {
            Environment.SetEnvironmentVariable("IXLELIN_DB", db);
            return Program.Serve("ZZLiveBlock=" + block + "&" + fields);
        }

        /// <summary>The value of the page's input of that name.</summary>
        public static string Value(string page, string name)
        {
            Match match = Regex.Match(page, "name=\"" + name + "\" value=\"([^\"]*)\"");
            return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        public const string Form = "Txt_VARIABLE_ITEM_NO=P001&Txt_VARIABLE_TRANS_QTY=5&Txt_VARIABLE_TRANS_UDFX6_PREFIX=LB"
            + "&Txt_VARIABLE_TRANS_UDFX6_INIT=1&Txt_VARIABLE_TRANS_UDFX6_FINAL=5&Txt_VARIABLE_TRANS_UDFX6_LEN=6";
    }
}
