/*
 * Calls the condition builders directly and compares the WHERE text they build against expected
 * strings, then checks that the full SQL embeds it. The mdlCommon fields are static and shared, so
 * the assembly attribute turns off parallel runs, and the constructor clears the search state
 * before every test. Eight rebuilds the eight-column pattern. For example, Eight("Bunrui",
 * "MainIndex.Bunrui{0}=1100") gives "(  (NOT ISNULL(MainIndex.Bunrui1))AND MainIndex.Bunrui1=1100
 * OR(NOT ISNULL(...", through column 8. AssertWhere clears the WHERE text after each check, while
 * Step saves a step as Main does.
 */
using System.Linq;
using Xam14H_S;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Xam14H_S.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every case.
        /// </summary>
        public SearchTests()
        {
            mdlCommon.pb_sSQLstringWhere = "";
            mdlCommon.pb_sSQLHistory = null;
            mdlCommon.pb_iSQLHistoryCount = 0;
            mdlCommon.pb_iSearchTreeIndex = 0;
        }

        // the condition on the eight classification columns, as the search writes it
        static string Eight(string sCol, string sTest) =>
            "(  " + string.Join(" OR", Enumerable.Range(1, 8).Select(i => "(NOT ISNULL(MainIndex." + sCol + i + "))AND " + string.Format(sTest, i))) + ")";

        /// <summary>
        /// The WHERE text is cleared afterwards; otherwise the next builder call in the same test
        /// would be joined onto it with " AND ".
        /// </summary>
        static void AssertWhere(string sWhere)
        {
            Assert.Equal(sWhere, mdlCommon.pb_sSQLstringWhere);
            Assert.Contains(" WHERE " + sWhere + " ORDER BY ", mdlCommon.pb_sSQLstring);
            mdlCommon.pb_sSQLstringWhere = "";
        }

        /// <summary>
        /// These are the same two steps that Main performs after each command.
        /// </summary>
        static void Step()
        {
            mdlCommon.AddSQLhistory();
            mdlCommon.pb_iSearchTreeIndex = mdlCommon.pb_iSQLHistoryCount;
        }

        [Fact]
        public void Bunrui_ByCaseAndNot()
        {
            string[] sCode = { "1000", "1153" };
            int iCase = 1;
            bool bNot = false;
            mdlCommon.MakeJokenBunrui(ref sCode, ref iCase, ref bNot);
            // With case 1, code 1000 is matched by its first digit only, while 1153 needs the
            // whole column to match. Two codes are joined with OR inside parentheses.
            AssertWhere("(" + Eight("Bunrui", "LEFT(MainIndex.Bunrui{0},1)=1") + "OR" + Eight("Bunrui", "MainIndex.Bunrui{0}=1153") + ")");

            sCode = new[] { "1100" };
            iCase = 2;
            bNot = true;
            mdlCommon.MakeJokenBunrui(ref sCode, ref iCase, ref bNot);
            // bNot puts " NOT", with a leading space, before the group; a single code gets no
            // extra parentheses.
            AssertWhere(" NOT" + Eight("Bunrui", "LEFT(MainIndex.Bunrui{0},2)=11"));

            iCase = 3;
            bNot = false;
            mdlCommon.MakeJokenBunrui(ref sCode, ref iCase, ref bNot);
            // With case 3, the same code 1100 compares the whole column instead of LEFT(...,2).
            AssertWhere(Eight("Bunrui", "MainIndex.Bunrui{0}=1100"));
        }

        [Fact]
        public void BunruiNew_EachLevel()
        {
            string[] sCode = { "10000", "12000", "12300", "12340", "12345" };
            bool bNot = false;
            // The number of trailing zeros sets the prefix length on the nBunrui columns: 10000
            // gives 1 digit, 12000 gives 2, 12340 gives 4, and 12345 needs an exact match.
            mdlCommon.MakeJokenBunruiNew(ref sCode, ref bNot);
            AssertWhere("(" + string.Join("OR",
                Eight("nBunrui", "LEFT(MainIndex.nBunrui{0},1)=1"), Eight("nBunrui", "LEFT(MainIndex.nBunrui{0},2)=12"),
                Eight("nBunrui", "LEFT(MainIndex.nBunrui{0},3)=123"), Eight("nBunrui", "LEFT(MainIndex.nBunrui{0},4)=1234"),
                Eight("nBunrui", "MainIndex.nBunrui{0}=12345")) + ")");
        }

        [Fact]
        public void Word_EscapesPhrasesAndFields()
        {
            mdlCommon.MakeJokenWord(1, "a'b[c*d?e#f-g%h_i^j");
            // The apostrophe becomes ’ and ^ becomes ＾. The LIKE wildcards [ * ? # - % _ are each
            // wrapped in brackets, and case 1 searches the three MainIndex text columns with OR.
            string w = "a’b[[]c[*]d[?]e[#]f[-]g[%]h[_]i＾j";
            AssertWhere("(MainIndex.MainMemo LIKE '%" + w + "%' OR MainIndex.ExtraMemo LIKE '%" + w + "%' OR MainIndex.SourceText LIKE '%" + w + "%')");

            mdlCommon.MakeJokenWord(3, "\"x y\"");
            AssertWhere("MainIndex.ExamText LIKE '%x y%'");
            // A quoted phrase is kept whole, while unquoted words are split on spaces and joined
            // with AND.
            mdlCommon.MakeJokenWord(3, "x y");
            AssertWhere("(MainIndex.ExamText LIKE '%x%' AND MainIndex.ExamText LIKE '%y%')");

            mdlCommon.MakeJokenWord(2, "x");
            AssertWhere("(FileIndex.NyushiInfo LIKE '%x%' OR FileIndex.GakubuInfo LIKE '%x%')");
            // Case 2 searches FileIndex columns, so the SQL must also join FileIndex.
            Assert.Contains("MainIndex INNER JOIN FileIndex ON ", mdlCommon.pb_sSQLstring);

            mdlCommon.MakeJokenWord(4, "x");
            AssertWhere("(BunruiIndex.BunruiName LIKE '%x%' OR " +
                string.Join(" OR ", Enumerable.Range(1, 7).Select(i => " BunruiIndex_" + i + ".BunruiName LIKE '%x%'")) + ")");
            // Case 4 matches classification names through BunruiIndex for Bunrui1 and through
            // aliases _1 to _7 for Bunrui2 to Bunrui8.
            Assert.Contains("LEFT JOIN BunruiIndex AS BunruiIndex_7 ON MainIndex.Bunrui8 = BunruiIndex_7.", mdlCommon.pb_sSQLstring);
        }

        [Fact]
        public void History_BackToStepThenBranch()
        {
            mdlCommon.MakeJokenWord(1, "x");
            string sWhere1 = mdlCommon.pb_sSQLstringWhere;
            Step();
            string sStep1 = mdlCommon.pb_sSQLstring;
            mdlCommon.MakeJokenWord(2, "y");
            Step();
            string sStep2 = mdlCommon.pb_sSQLstring;
            // The second step keeps the first step's condition and adds its own after " AND ".
            Assert.Contains(sWhere1 + " AND (FileIndex.NyushiInfo", sStep2);

            mdlCommon.pb_iSearchTreeIndex = 1;
            mdlCommon.RollbackSQLHistory();
            Assert.Equal(sStep1, mdlCommon.pb_sSQLstring);
            // The restored WHERE text may carry padding spaces, hence Trim.
            Assert.Equal(sWhere1, mdlCommon.pb_sSQLstringWhere.Trim());

            mdlCommon.MakeJokenWord(3, "z");
            Step();
            Assert.Equal(sWhere1 + " AND MainIndex.ExamText LIKE '%z%'", mdlCommon.pb_sSQLstringWhere.Trim());
            Assert.Contains(" WHERE " + mdlCommon.pb_sSQLstringWhere + " ORDER BY ", mdlCommon.pb_sSQLstring);
            Assert.Equal(new[] { null, sStep1, mdlCommon.pb_sSQLstring }, mdlCommon.pb_sSQLHistory);
            // Saving after going back to step 1 replaces step 2, so it no longer appears in the
            // history.
            Assert.DoesNotContain(sStep2, mdlCommon.pb_sSQLHistory);
        }
    }
}
