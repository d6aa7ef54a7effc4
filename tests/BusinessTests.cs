/*
 * Tests drive UID02590GBB directly against a fresh SQLite file per test, wired by Harness.Logic
 * for the logon ADMIN of block DEMO. Each test seeds rows through Sql or Store, calls AddNew,
 * Update, Delete or XRetrieves, and checks two things: the entity's Exceptions, rendered by Codes,
 * and the table as read through a separate connection. Tests that write call logic.Trans.Commit
 * before reading the table back.
 */
using System.Linq;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;
using static UID02590G.Tests.Harness;

namespace UID02590G.Tests
{
    /// <summary>The business rules of UID02590GBB on a real SQLite file.</summary>
    public class BusinessTests
    {
        private static string Codes(UID02590GEntity entity)
        {
            // Gives "" when there are no exceptions; a blank warehouse alone gives "WH_CODE
            // DataMiss".
            return string.Join(",", entity.Exceptions.Select(e => e.Name + " " + e.Logistic));
        }

        [Fact]
        public void AddNewSavesTheHeaderWithTheLogonAndItsSecurityCodes()
        {
            string db = NewDatabase();
            // Every data-right row gets SECURITY_RIGHT 70, so both the stored header and the
            // returned entity are expected to carry 70.
            Sql(db, "UPDATE ZZDATARIGHT SET SECURITY_RIGHT = 70");
            UID02590GBB logic = Logic(db);
            UID02590GEntity saved = logic.AddNew(Entity(" MM001 ", "w01"));
            logic.Trans.Commit();
            Assert.Equal("", Codes(saved));
            // " MM001 " is expected stored trimmed as MM001 and "w01" upper-cased as W01, with
            // security code HQ and an empty change user.
            Assert.Equal(new[] { "MM001|W01|ADMIN|HQ|70|" }, Sql(db, "SELECT MM_NO, WH_CODE, ZADD_USER, ZSECURITY_CODE1, ZSECURITY_RIGHT, ZCHG_USER FROM MMRHDTM"));
            Assert.Equal("HQ", saved.USECURITY_CODE1);
            Assert.Equal(70, saved.USECURITY_RIGHT);
            Assert.Equal("ADMIN", saved.UZADD_USER);
            // A second logic with its own contexts reads the committed row back and still sees
            // right 70.
            Assert.Equal(70, Logic(db).XRetrieves(new XEventArgs(), new UID02590GEntity { MM_NO = "MM001" }).USECURITY_RIGHT);
        }

        [Fact]
        public void AddNewRefusesWhatVerifyOrTheRightsDoNotAllow()
        {
            string db = NewDatabase();
            Store(db, "MM001");
            // Each call uses a new, never-committed logic: a blank warehouse is DataMiss, W99 is
            // DataNotFd, an existing number is DataExist, and item P999 is DataNotFd.
            Assert.Equal("WH_CODE DataMiss", Codes(Logic(db).AddNew(Entity("MM002", " "))));
            Assert.Equal("WH_CODE DataNotFd", Codes(Logic(db).AddNew(Entity("MM002", "W99"))));
            Assert.Equal("MM_NO DataExist", Codes(Logic(db).AddNew(Entity("MM001", "W01"))));
            Assert.Equal("ITEM_NO DataNotFd", Codes(Logic(db).AddNew(Entity("MM002", "W01", "P999"))));
            // With the ADDNEW document right gone, the refusal is reported under the screen code
            // rather than a field.
            Sql(db, "DELETE FROM ZZDOCSRIGHT WHERE ACTION_CODE = 'ADDNEW'");
            Assert.Equal("UID02590G NotAddnewRight", Codes(Logic(db).AddNew(Entity("MM002", "W01"))));
            Assert.Equal(new[] { "MM001" }, Sql(db, "SELECT MM_NO FROM MMRHDTM"));
        }

        [Fact]
        public void UpdateWritesTheChangeOnlyWithinTheDataRights()
        {
            string db = NewDatabase();
            Store(db, "MM001");
            // A header under security code BR, which Update below is expected to report as MM_NO
            // DataNotFd.
            Sql(db, "INSERT INTO MMRHDTM (MM_NO, WH_CODE, ZSECURITY_CODE1) VALUES ('MM009', 'W01', 'BR')");
            UID02590GBB logic = Logic(db);
            UID02590GEntity updated = logic.Update(Entity("MM001", "W02"));
            Assert.Equal("MM_NO DataNotFd", Codes(logic.Update(Entity("MM009", "W02"))));
            logic.Trans.Commit();
            Assert.Equal("", Codes(updated));
            Assert.Equal("ADMIN", updated.UZCHG_USER);
            Assert.Equal(70, updated.USECURITY_RIGHT);
            // MM009 is left with its old warehouse and no change user; ORDER BY keeps the
            // comparison stable.
            Assert.Equal(new[] { "MM001|W02|ADMIN", "MM009|W01|" }, Sql(db, "SELECT MM_NO, WH_CODE, ZCHG_USER FROM MMRHDTM ORDER BY MM_NO"));
        }

        [Fact]
        public void DeleteRemovesTheHeader()
        {
            string db = NewDatabase();
            Store(db, "MM001", "MM002");
            UID02590GBB logic = Logic(db);
            Assert.Equal("", Codes(logic.Delete(Entity("MM001", ""))));
            logic.Trans.Commit();
            Assert.Equal(new[] { "MM002" }, Sql(db, "SELECT MM_NO FROM MMRHDTM"));
        }

        /// <summary>
        /// Returns the first exception's Logistic code when there is one, else the number found.
        /// </summary>
        private static string Retrieve(string db, string code, string number)
        {
            UID02590GEntity found = Logic(db).XRetrieves(new XEventArgs { UDEF_CODE = code }, new UID02590GEntity { MM_NO = number });
            return found.Exceptions.Count > 0 ? found.Exceptions[0].Logistic : found.MM_NO;
        }

        [Fact]
        public void XRetrievesNavigatesAndSaysWhereThereIsNoRow()
        {
            string db = NewDatabase();
            // On an empty table, FIRST and LAST both give DataBlank.
            Assert.Equal("DataBlank", Retrieve(db, "FIRST", ""));
            Assert.Equal("DataBlank", Retrieve(db, "LAST", ""));
            Store(db, "MM001", "MM002", "MM003");
            Assert.Equal("MM001", Retrieve(db, "FIRST", ""));
            Assert.Equal("MM003", Retrieve(db, "LAST", ""));
            Assert.Equal("MM003", Retrieve(db, "NEXT", "MM002"));
            Assert.Equal("MM001", Retrieve(db, "PREV", "MM002"));
            // Moving past either end gives DataEOF or DataBOF instead of a row.
            Assert.Equal("DataEOF", Retrieve(db, "NEXT", "MM003"));
            Assert.Equal("DataBOF", Retrieve(db, "PREV", "MM001"));
            // ZZOrderByAsc set to NO reverses the order, so FIRST gives MM003 and NEXT from MM002
            // gives MM001.
            Sql(db, "INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
            Assert.Equal("MM003", Retrieve(db, "FIRST", ""));
            Assert.Equal("MM001", Retrieve(db, "NEXT", "MM002"));
        }

        [Fact]
        public void XRetrievesDoesNotFindARowTheDataRightsHide()
        {
            string db = NewDatabase();
            Sql(db, "INSERT INTO MMRHDTM (MM_NO, WH_CODE, ZSECURITY_CODE1) VALUES ('MM009', 'W01', 'BR')");
            UID02590GBB logic = Logic(db);
            UID02590GEntity found = logic.XRetrieves(new XEventArgs(), new UID02590GEntity { MM_NO = "MM009" });
            // For the hidden row, DATA_NUMBER stays 0 and DATA_STATUS keeps BLogic's default
            // "NONE".
            Assert.Equal(0, logic.DATA_NUMBER);
            Assert.Equal("NONE", logic.DATA_STATUS);
            Assert.Equal("", found.WH_CODE);
        }
    }
}
