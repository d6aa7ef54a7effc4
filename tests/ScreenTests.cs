/*
 * Runs each screen job as a full request through Harness.Page, which sets IXLELIN_DB and serves a
 * query string that starts with ZZLiveBlock. The tests then read inputs back out of the HTML with
 * Value, which gives null when an input is absent, and compare the table through Sql. Header adds
 * the number and warehouse to Harness.Form's valid item and label fields. The Disabled marker
 * shows whether Generate may be used: the tests expect it disabled on opening and after a failed
 * save, and enabled after a successful add.
 */
using System;
using System.Text;
using Xunit;
using static UID02590G.Tests.Harness;

namespace UID02590G.Tests
{
    /// <summary>Each job of the screen, run through UID02590GUI as the host runs it.</summary>
    public class ScreenTests
    {
        /// <summary>
        /// When this text is absent from the page, the Generate button is rendered enabled.
        /// </summary>
        private const string Disabled = "formaction=\"?ZZEventArgs=Generate\" disabled";

        private static string Header(string number, string warehouse)
        {
            // Values are put in unescaped, so callers pass plain codes without '&' or '='.
            return "Txt_MMRHDTM_MM_NO=" + number + "&Txt_MMRHDTM_WH_CODE=" + warehouse + "&" + Form;
        }

        [Fact]
        public void OpeningShowsTheFormOnlyToALogonWithAccess()
        {
            string db = NewDatabase();
            // A custom-defined field A1 labelled Colour, expected to render as the input
            // Txt_CDF_A1.
            Sql(db, "INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_NAME01, ORDINAL) VALUES ('UID02590G', 'A1', 'Colour', 102500)");
            string page = Page(db, "");
            foreach (string field in new[] { "MMRHDTM_MM_NO", "MMRHDTM_WH_CODE", "VARIABLE_ITEM_NO", "VARIABLE_TRANS_QTY",
                "VARIABLE_TRANS_UDFX6_PREFIX", "VARIABLE_TRANS_UDFX6_INIT", "VARIABLE_TRANS_UDFX6_FINAL", "VARIABLE_TRANS_UDFX6_LEN" })
            {
                // Opening with no fields leaves all eight header and variable inputs empty.
                Assert.Equal("", Value(page, "Txt_" + field));
            }
            Assert.Contains("Document No. <input", page);
            Assert.Contains("Label No. Length <input", page);
            Assert.Contains("Colour <input type=\"text\" name=\"Txt_CDF_A1\"", page);
            Assert.Contains(Disabled, page);
            Assert.Contains("<input type=\"hidden\" name=\"ZZLiveBlock\" value=\"DEMO\">", page);
            Assert.Equal("UID02590G", Value(page, "ZZXNowBlock"));

            // A block with no session is expected to get the session-timeout label and no form.
            page = Page(db, "", "NOBODY");
            Assert.Contains("lbl_Sessiontimeout", page);
            Assert.Null(Value(page, "Txt_MMRHDTM_MM_NO"));

            // GUEST has a session but is expected to be refused the screen and shown no form.
            Sql(db, "INSERT INTO ZZLIVEBLOCK (ZZLIVEBLOCK, ZZLOGON_ID, LOGON_LANG) VALUES ('GUEST', 'GUEST', 'EN')");
            page = Page(db, "", "GUEST");
            Assert.Contains("You have no right to open this screen.", page);
            Assert.Null(Value(page, "Txt_MMRHDTM_MM_NO"));
        }

        [Fact]
        public void DefaultFillsTheFieldsFromTheStoredDefaults()
        {
            string db = NewDatabase();
            // Defaults are keyed by screen code and column, and the DEFAULT event is expected to
            // fill W02 and 12.
            Sql(db, "INSERT INTO ZZDEFAULT VALUES ('UID02590G', 'WH_CODE', 'W02'), ('UID02590G', 'TRANS_QTY', '12')");
            string page = Page(db, "ZZEventStatus=DEFAULT");
            Assert.Equal("W02", Value(page, "Txt_MMRHDTM_WH_CODE"));
            Assert.Equal("12", Value(page, "Txt_VARIABLE_TRANS_QTY"));
        }

        [Fact]
        public void AddNewSavesTheHeaderOrShowsWhatIsMissing()
        {
            string db = NewDatabase();
            // The lower-case warehouse comes back as W01, and a successful add enables Generate.
            string page = Page(db, "ZZEventStatus=ADDNEW&" + Header("MM001", "w01"));
            Assert.Equal("W01", Value(page, "Txt_MMRHDTM_WH_CODE"));
            Assert.DoesNotContain(Disabled, page);
            Assert.Equal(new[] { "MM001|W01|ADMIN|HQ" }, Sql(db, "SELECT MM_NO, WH_CODE, ZADD_USER, ZSECURITY_CODE1 FROM MMRHDTM"));

            // A blank warehouse puts its code on the page, keeps Generate disabled and stores
            // nothing.
            page = Page(db, "ZZEventStatus=ADDNEW&" + Header("MM002", ""));
            Assert.Contains("WH_CODE DataMiss", page);
            Assert.Contains(Disabled, page);
            Assert.Single(Sql(db, "SELECT MM_NO FROM MMRHDTM"));

            // The trigger aborts every insert into MMRHDTM, so the database's message is expected
            // on the page.
            Sql(db, "CREATE TRIGGER Refuse BEFORE INSERT ON MMRHDTM BEGIN SELECT RAISE(ABORT, 'the header is refused'); END");
            page = Page(db, "ZZEventStatus=ADDNEW&" + Header("MM003", "W01"));
            Assert.Contains("the header is refused", page);
            Assert.Contains(Disabled, page);
        }

        [Fact]
        public void UpdateChangesTheWarehouseAndDeleteMovesToTheNextNumber()
        {
            string db = NewDatabase();
            Store(db, "MM001", "MM002");
            Page(db, "ZZEventStatus=UPDATE&" + Header("MM001", "W02"));
            Assert.Equal(new[] { "MM001|W02|ADMIN", "MM002|W01|" }, Sql(db, "SELECT MM_NO, WH_CODE, ZCHG_USER FROM MMRHDTM ORDER BY MM_NO"));

            // After MM001 is deleted, the page is expected to show the next number, MM002.
            string page = Page(db, "ZZEventStatus=DELETE&" + Header("MM001", "W02"));
            Assert.Equal("MM002", Value(page, "Txt_MMRHDTM_MM_NO"));
            Assert.Equal(new[] { "MM002" }, Sql(db, "SELECT MM_NO FROM MMRHDTM"));
        }

        [Fact]
        public void RetrieveFindsTheTypedNumberAndNavigates()
        {
            string db = NewDatabase();
            Store(db, "MM001", "MM002", "MM003");
            // Runs RETRIEVE with the given fields and returns the number input shown.
            Func<string, string> number = fields => Value(Page(db, "ZZEventStatus=RETRIEVE&" + fields), "Txt_MMRHDTM_MM_NO");
            Assert.Equal("MM002", number("Txt_MMRHDTM_MM_NO=MM002"));
            Assert.Equal("MM001", number("ZZEventArgs=FIRST"));
            Assert.Equal("MM003", number("ZZEventArgs=LAST"));
            Assert.Equal("MM002", number("ZZEventArgs=NEXT&Txt_MMRHDTM_MM_NO=MM001"));
            Assert.Equal("MM001", number("ZZEventArgs=PREV&Txt_MMRHDTM_MM_NO=MM002"));
            Assert.Contains("MM_NO DataEOF", Page(db, "ZZEventStatus=RETRIEVE&ZZEventArgs=NEXT&Txt_MMRHDTM_MM_NO=MM003"));
            // A lnk_ field is expected to win over ZZEventArgs=LAST, giving MM002 rather than
            // MM003. With no event status at all, the link alone loads that number.
            Assert.Equal("MM002", number("ZZEventArgs=LAST&lnk_MMRHDTM_MM_NO=MM002"));
            Assert.Equal("MM002", Value(Page(db, "lnk_MMRHDTM_MM_NO=MM002"), "Txt_MMRHDTM_MM_NO"));
        }

        [Fact]
        public void LookupFindsTheTypedTextAndActiveTabRestoresIt()
        {
            string db = NewDatabase();
            Store(db, "MM001");
            // MM002 has code HQ but no stored security right, and lookups are still expected to
            // find it.
            Sql(db, "INSERT INTO MMRHDTM (MM_NO, WH_CODE, ZSECURITY_CODE1) VALUES ('MM002', 'W02', 'HQ')");
            Func<string, string> lookup = fields => Page(db, "ZZEventStatus=RETRIEVE&ZZEventArgs=LOOKUP&" + fields);
            // Txt_Quick_Field names a table.column; ZZLOOKUP_ANY_COLUMN matches the text "002" in
            // any column.
            Assert.Equal("MM001", Value(lookup("Txt_Quick_Field=MMRHDTM.WH_CODE&Txt_Quick_Lookup=W01"), "Txt_MMRHDTM_MM_NO"));
            Assert.Contains("WH_CODE DataNotFd", lookup("Txt_Quick_Field=MMRHDTM.WH_CODE&Txt_Quick_Lookup=ZZZ"));
            Assert.Equal("MM002", Value(lookup("Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Lookup=002"), "Txt_MMRHDTM_MM_NO"));

            // ACTIVETAB with no fields is expected to restore the last lookup's row and its typed
            // text.
            string page = Page(db, "ZZEventStatus=RETRIEVE&ZZEventArgs=ACTIVETAB");
            Assert.Equal("MM002", Value(page, "Txt_MMRHDTM_MM_NO"));
            Assert.Equal("002", Value(page, "Txt_Quick_Lookup"));
        }

        [Fact]
        public void PickupLoadsTheNumberItIsGiven()
        {
            string db = NewDatabase();
            Store(db, "MM001", "MM002");
            // The options take the form name=Base64(value), escaped because Base64 can contain
            // '+', '/' and '='.
            string options = Uri.EscapeDataString("MM_NO=" + Convert.ToBase64String(Encoding.UTF8.GetBytes("MM002")));
            Assert.Equal("MM002", Value(Page(db, "ZZEventStatus=RETRIEVE&ZZEventArgs=PICKUP&ZZEventOpts=" + options), "Txt_MMRHDTM_MM_NO"));
        }

        [Fact]
        public void GenerateReturnsThePostedValues()
        {
            string db = NewDatabase();
            // The USERDEF event Generate is expected to return the posted header and label values
            // unchanged.
            string page = Page(db, "ZZEventStatus=USERDEF&ZZEventArgs=Generate&" + Header("MM001", "W01"));
            Assert.Equal("MM001", Value(page, "Txt_MMRHDTM_MM_NO"));
            Assert.Equal("LB", Value(page, "Txt_VARIABLE_TRANS_UDFX6_PREFIX"));
            Assert.Equal("6", Value(page, "Txt_VARIABLE_TRANS_UDFX6_LEN"));
        }
    }
}
