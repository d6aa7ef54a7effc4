// The host example: it stands in for the vendor's web runtime, which cannot be had, and does its part
// and no more. It serves the screen UID02590G on 127.0.0.1 (port: the setting IXLELIN_PORT, default
// 8080), one new screen per request, on the SQLite file of the setting IXLELIN_DB.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.UI;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;

namespace Ixlelin.Example
{
    public static class Program
    {
        public static void Main()
        {
            string db = ZZGeneral.DbName();
            if (!File.Exists(db)) { CreateDatabase(db); }
            string address = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("IXLELIN_PORT") ?? "8080") + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Console.WriteLine("UID02590G on " + address + "?ZZLiveBlock=DEMO (database " + db + ")");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string fields = context.Request.Url.Query.TrimStart('?');
                if (context.Request.HasEntityBody)
                {
                    using (var body = new StreamReader(context.Request.InputStream)) { fields += "&" + body.ReadToEnd(); }
                }
                byte[] page;
                try
                {
                    page = Encoding.UTF8.GetBytes(Serve(fields));
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 500;
                    page = Encoding.UTF8.GetBytes(e.ToString());
                }
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            }
        }

        /// <summary>Runs one request (its fields as a query string) through a new screen and returns the page.</summary>
        public static string Serve(string fields)
        {
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", fields), new HttpResponse(TextWriter.Null));
            HttpContext.Current = context;
            var screen = new UID02590GUI();
            screen.OnInit(context);
            screen.Process();
            screen.Process_Aft();
            var page = new StringWriter();
            screen.Render(new HtmlTextWriter(page));
            return page.ToString();
        }

        /// <summary>Creates the SQLite file from the schema files and the seed.</summary>
        public static void CreateDatabase(string db)
        {
            using (var connection = new SqliteConnection("Data Source=" + db + ";Journal Mode=Wal"))
            {
                connection.Open();
                foreach (string file in new[] { "ixlelin.sql", "UID02590G.sql", "seed.sql" })
                {
                    using (var command = new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)), connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
