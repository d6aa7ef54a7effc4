// Stand-in for the vendor's framework helpers (Ixlelin.Framework.Util and .Business), which cannot be had.
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
    public static class ZZGeneral
    {
        /// <summary>The SQLite file: the setting IXLELIN_DB (an environment variable).</summary>
        public static string DbName()
        {
            return Environment.GetEnvironmentVariable("IXLELIN_DB") ?? "ixlelin.db";
        }

        /// <summary>A field of the current request; "" when absent.</summary>
        public static string XRequest(string name)
        {
            HttpContext context = HttpContext.Current;
            return context == null ? "" : context.Request.QueryString[name] ?? "";
        }

        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }

    /// <summary>Splits "a=b|c=d" into named values, Base64-decoded when DecodeBase64.</summary>
    public class Spliter
    {
        private readonly string text;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public Spliter(string text) { this.text = text ?? ""; }

        public char Separator { get; set; } = '|';
        public char Separatorb { get; set; } = '=';
        public bool DecodeBase64 { get; set; }

        public void Split()
        {
            foreach (string part in text.Split(Separator))
            {
                int at = part.IndexOf(Separatorb);
                if (at <= 0) { continue; }
                string value = part.Substring(at + 1);
                values[part.Substring(0, at)] = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(value)) : value;
            }
        }

        public string this[string name]
        {
            get { string value; return values.TryGetValue(name, out value) ? value : ""; }
        }
    }

    /// <summary>Writes trace lines to standard error when the setting IXLELIN_TRACE is set.</summary>
    public static class ZZTrace
    {
        public static void Write(string file, object message)
        {
            if (Environment.GetEnvironmentVariable("IXLELIN_TRACE") != null) { Console.Error.WriteLine(file + ": " + message); }
        }
    }

    public static class ZZDebug
    {
        public static void Write(string file, object message) { ZZTrace.Write(file, message); }
    }
}

namespace Ixlelin.Framework.Business
{
    /// <summary>The base of a screen's business logic: its session, contexts and retrieve state.</summary>
    public class BLogic : ZZComponent
    {
        public StreamContext ReadMode { get; set; }
        public string COLUMN_REFX { get; set; } = "";
        public string COLUMN_DATA { get; set; } = "";
        public string PREV_DATA { get; set; } = "";
        public string DATA_STATUS { get; set; } = "NONE";
        public int DATA_NUMBER { get; set; }
    }
}
