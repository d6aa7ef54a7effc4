// Stand-in for the page side of the vendor's web framework (Ixlelin.Framework.UI), which cannot be had:
// the page base class, the controls, the panels and toolbar, and Window, a plain stand-in for the
// vendor's renderer that writes one HTML form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>A screen: its state, and Process, which hands the request's event to its handler.</summary>
    public abstract class BaseAction : ZZComponent
    {
        public string ZZEventStatus { get; set; } = "";
        public string ZZEventStage { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string ZZXNowState { get; set; } = "";
        public string ZZStageCode { get; set; } = "";
        public string APP_PATH { get; set; } = "";
        public StreamContext ReadMode { get; set; }
        public bool Authorize { get; set; }

        public abstract void OnInit(HttpContext context);
        public virtual void Process_Aft() { }
        public abstract void Render(HtmlTextWriter writer);
        public virtual void OnDefault() { }
        public virtual void OnRetrieve(string cDefined_Code) { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }
        public virtual void OnRetrieveParent(string cDefined_Code) { }

        public virtual void Process()
        {
            switch (ZZEventStatus)
            {
                case "DEFAULT": OnDefault(); break;
                case "RETRIEVE": OnRetrieve(ZZEventArgs); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                case "USERDEF": OnUserDef(ZZEventStatus, ZZEventArgs); break;
                case "PARENT": OnRetrieveParent(ZZEventArgs); break;
            }
        }
    }

    /// <summary>What every control is given. Until it is set, Text is the request's field of the control's Name.</summary>
    public class AComponent
    {
        private string text;

        public string Name { get; set; } = "";
        public string Text { get { return text ?? ZZGeneral.XRequest(Name); } set { text = value; } }
        public string Caption { get; set; } = "";
        public string OnBlurEvents { get; set; } = "";
        public string STAGEU_STATUS { get; set; } = "";
        public string UGET_CODE { get; set; } = "";
        public string OBJECT_CLASS { get; set; } = "";
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public int COLSPAN { get; set; }
        public int ROWSPAN { get; set; }
        public int Index { get; set; }
        public bool Compulsory { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }
        public WebBrowser Browser { get; set; }
    }

    public class WebTextBox : AComponent { }
    public class WebFloatBox : AComponent { }
    public class WebDateBox : AComponent { }
    public class WebCheckBox : AComponent { }
    public class WebCaption : AComponent { }
    public class WebHideBox : AComponent { }

    public class WebBrowser : AComponent
    {
        public string Data_Viewer { get; set; } = "";
        public string ACTIVE_FIELD { get; set; } = "";
    }

    /// <summary>A list of options (value, caption).</summary>
    public class WebOption : AComponent
    {
        internal readonly List<KeyValuePair<string, string>> Options = new List<KeyValuePair<string, string>>();

        public string UID_STAGE_CODE { get; set; } = "";
        public string STAGE_CODE { get; set; } = "";

        public void Add(string value, string caption) { Options.Add(new KeyValuePair<string, string>(value, caption)); }
    }

    /// <summary>The quick search text; the window of the request it is made in renders it.</summary>
    public class WebLookup : AComponent
    {
        public WebLookup()
        {
            Name = "Txt_Quick_Lookup";
            if (HttpContext.Current != null) { HttpContext.Current.Items[typeof(WebLookup)] = this; }
        }

        public string ZZLiveBlock { get; set; } = "";
        public string LOGON_LANG { get; set; } = "";
        public StreamContext Trans { get; set; }
        public WebOption XWebOption { get; set; }
    }

    public class XForm : ZZComponent
    {
        internal readonly List<AComponent> Objects = new List<AComponent>();

        public void AddObject(AComponent component) { Objects.Add(component); }
        /// <summary>Plain stand-in: the screen code's control, which the page does not show.</summary>
        public void AuthObject(AComponent component) { }
        public void AddXDepend(List<XContext> depends) { }
        public void AddXFuns(WebBTNS buttons) { }
        public void AddXPrints(WebBTNS buttons) { }
    }

    /// <summary>Toolbar buttons: code and whether it is enabled.</summary>
    public class WebBTNS
    {
        internal readonly List<KeyValuePair<string, bool>> Buttons = new List<KeyValuePair<string, bool>>();
    }

    /// <summary>One button per code of BTNS_CODE, enabled when DATA_STATUS is "DATA"; it posts USERDEF with its code.</summary>
    public class dbToolbar : ZZComponent
    {
        public string BTNS_CODE { get; set; } = "";
        public string DATA_STATUS { get; set; } = "";
        public WebBTNS XWebBTNS { get; private set; } = new WebBTNS();

        public void Create()
        {
            XWebBTNS = new WebBTNS();
            foreach (string code in BTNS_CODE.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                XWebBTNS.Buttons.Add(new KeyValuePair<string, bool>(code, DATA_STATUS == "DATA"));
            }
        }
    }

    /// <summary>The panels of a live block, kept in memory from one request to the next.</summary>
    public class dbTab : ZZComponent
    {
        private static readonly Dictionary<string, WebPanels> kept = new Dictionary<string, WebPanels>();

        public WebPanels Panels { get; private set; }

        public void Create()
        {
            lock (kept)
            {
                string key = Trans.DbName + "|" + ZZLiveBlock;
                WebPanels panels;
                if (!kept.TryGetValue(key, out panels)) { kept[key] = panels = new WebPanels(); }
                Panels = panels;
            }
        }
    }

    /// <summary>Values by panel and name; "" when unset.</summary>
    public class WebPanels
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string this[string panel, string name]
        {
            get { lock (values) { string value; return values.TryGetValue(panel + "|" + name, out value) ? value : ""; } }
            set { lock (values) { values[panel + "|" + name] = value ?? ""; } }
        }

        public void setValue(string panel, string name, string value) { this[panel, name] = value; }
        public string getVContexts(string panel, string name) { return this[panel, name]; }
    }

    /// <summary>Plain stand-in: the list panel, which shows a stored query; this screen gives it none.</summary>
    public class WebCellsPanel : ZZComponent
    {
        public string VIEW_STATUS { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string USQL_CODE { get; set; } = "";
        public string ZZMUKI_EDITION { get; set; } = "";
        public string Name { get; set; } = "";
        public string STAGEU_STATUS { get; set; } = "";
        public bool IsRender { get; set; }
        public int PageSize { get; set; }
        public bool WxfLook_Up { get; set; }
        public int Height { get; set; }

        public void AddXWhereClause(string kind, string columns, string text) { }
        public void AddSimpleWhereClause(string table, string column, string value) { }
        public void Process() { }
    }

    /// <summary>
    /// Plain stand-in for the vendor's renderer: one HTML form with the message, the exceptions, the
    /// controls in Index order, the quick search, the event and toolbar buttons, and the status keys.
    /// </summary>
    public class Window : ZZComponent
    {
        private static readonly string[] Events = { "DEFAULT:", "RETRIEVE:", "RETRIEVE:FIRST", "RETRIEVE:PREV", "RETRIEVE:NEXT", "RETRIEVE:LAST",
            "RETRIEVE:LOOKUP", "RETRIEVE:ACTIVETAB", "RETRIEVE:CANCEL", "ADDNEW:", "UPDATE:", "DELETE:" };
        private readonly List<XForm> forms = new List<XForm>();
        private readonly List<WebBTNS> toolbars = new List<WebBTNS>();
        private string messageBox = "";

        public string XMessage { get; set; } = "";
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public string UID_STAGE_CODE { get; set; } = "";
        public string APP_PATH { get; set; } = "";
        public string Template { get; set; } = "";

        public void OnInit(HttpContext context) { }
        public void AddPanels(WebPanels panels) { }
        public void AddWebForm(XForm form) { forms.Add(form); }
        public void AddWxfPanel(WebCellsPanel panel) { }
        public void AddWxfDetail(WebCellsPanel panel) { }
        public void AddToolBar(WebBTNS buttons) { toolbars.Add(buttons); }
        public void MessageBox(string text) { messageBox = text; }
        public void CodeBlock(TextWriter writer) { }

        public void Render(HtmlTextWriter writer)
        {
            WindowsStatus["ZZXNowBlock"] = UID_CODE;
            writer.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Encode(UID_CODE) + "</title></head><body><form method=\"post\">\n");
            writer.Write("<p class=\"message\">" + Encode(XMessage) + "</p><p class=\"messagebox\">" + Encode(messageBox) + "</p>\n");
            foreach (LogisticException exception in Exceptions) { writer.Write("<p class=\"exception\">" + Encode(exception.Name + " " + exception.Logistic) + "</p>\n"); }
            foreach (XForm form in forms)
            {
                foreach (AComponent control in form.Objects.OrderBy(c => c.Index))
                {
                    writer.Write(control.STAGEU_STATUS == "HIDDEN" ? Input("hidden", control.Name, control.Text) + "\n"
                        : "<p><label>" + Encode(control.Caption) + " " + Input("text", control.Name, control.Text) + "</label></p>\n");
                }
                var lookup = HttpContext.Current == null ? null : HttpContext.Current.Items[typeof(WebLookup)] as WebLookup;
                if (lookup != null && lookup.XWebOption != null)
                {
                    writer.Write("<p>" + Input("text", lookup.Name, lookup.Text) + "<select name=\"" + Encode(lookup.XWebOption.Name) + "\">");
                    foreach (var option in lookup.XWebOption.Options)
                    {
                        writer.Write("<option value=\"" + Encode(option.Key) + "\"" + (option.Key == lookup.XWebOption.Text ? " selected" : "") + ">" + Encode(option.Value) + "</option>");
                    }
                    writer.Write("</select></p>\n");
                }
                foreach (string item in Events) { writer.Write(Button(item.Split(':')[0], item.Split(':')[1], true)); }
            }
            foreach (var button in toolbars.SelectMany(t => t.Buttons)) { writer.Write(Button("USERDEF", button.Key, button.Value)); }
            foreach (var status in WindowsStatus.Values.Where(s => !s.Key.StartsWith("ZZEvent"))) { writer.Write(Input("hidden", status.Key, status.Value)); }
            writer.Write("\n</form></body></html>\n");
        }

        private static string Encode(string text) { return HttpUtility.HtmlEncode(text ?? ""); }

        private static string Input(string type, string name, string value)
        {
            return "<input type=\"" + type + "\" name=\"" + Encode(name) + "\" value=\"" + Encode(value) + "\">";
        }

        /// <summary>A submit button that posts ZZEventStatus, with ZZEventArgs in the address it posts to.</summary>
        private static string Button(string status, string args, bool enabled)
        {
            return "<button type=\"submit\" name=\"ZZEventStatus\" value=\"" + status + "\" formaction=\"?ZZEventArgs=" + HttpUtility.UrlEncode(args) + "\""
                + (enabled ? "" : " disabled") + ">" + Encode(args == "" ? status : args) + "</button>\n";
        }
    }
}
