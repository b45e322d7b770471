/*
 * Runs Main end to end against registry keys for a test subject, with the console swapped for
 * string input and output. The constructor removes old keys, writes machine and user values, and
 * resets the static fields; Dispose deletes both keys again. Run feeds the given text as standard
 * input and returns each printed line, so the tests can check both the loaded settings and the
 * command output.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using Xam14H_S;
using Xunit;

namespace Xam14H_S.Tests
{
    public class StartTests : IDisposable
    {
        const string SUBJECT = "XamTest";
        const string HKLM_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + SUBJECT;
        const string HKCU_KEY = @"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + SUBJECT;

        public StartTests()
        {
            // Removes keys left by an earlier run, so every test starts from the same values.
            Dispose();
            Registry.SetValue(HKLM_KEY, "InstallDir", "/opt/xam14");
            // This folder does not exist, so pb_bRefNone2000 is expected to become true.
            Registry.SetValue(HKLM_KEY, "DataDir00", "/nonexistent/xam14/2000");
            Registry.SetValue(HKLM_KEY + @"\INFO", "ProductName", "XAM2014 Test");
            Registry.SetValue(HKCU_KEY, "Select00", "True");
            Registry.SetValue(HKCU_KEY, "TestMakeOption", "Manual");
            mdlCommon.pb_bRefNone2000 = false;
            mdlCommon.pb_sSQLstringWhere = "";
            mdlCommon.pb_sSQLHistory = null;
            mdlCommon.pb_iSearchTreeIndex = 0;
        }

        public void Dispose()
        {
            // Passing false makes the delete quietly skip a key that is not there.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\LANRILOR\XAM2014\" + SUBJECT, false);
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\LANRILOR\XAM2014\" + SUBJECT, false);
        }

        static string[] Run(string sInput)
        {
            TextReader oIn = Console.In;
            TextWriter oOut = Console.Out;
            StringWriter sw = new StringWriter();
            Console.SetIn(new StringReader(sInput));
            Console.SetOut(sw);
            try { mdlCommon.Main(new[] { SUBJECT }); }
            finally { Console.SetIn(oIn); Console.SetOut(oOut); }
            // Removing empty entries gives one element per printed line.
            return sw.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void Main_ReadsSettingsAndKeepsInstallDate()
        {
            Assert.Empty(Run(""));
            mdlCommon.typMySubject s = mdlCommon.strctMySubject;
            Assert.Equal(SUBJECT, s.sSubjectNameEN);
            Assert.Equal("/opt/xam14", s.sInitInstallDir);
            Assert.Equal("/nonexistent/xam14/2000", s.sDataDir[0]);
            Assert.True(mdlCommon.pb_bRefNone2000);
            Assert.False(mdlCommon.pb_bRefNone2001);
            Assert.Equal("XAM2014 Test", s.sProductName);
            Assert.True(s.b2000);
            Assert.False(s.b2001);
            Assert.Equal("Manual", s.sTestMakeOption);
            // These are the values the settings take when the registry holds none.
            Assert.Equal(new object[] { "Normal", "yes", "11100000", 1, "10011111", "0000000000", "normal", true, "80" },
                new object[] { s.sZenbunKensakuPreView, s.sTestMakeHistory, s.sTestOutPutInfo, s.iUpdateMode, s.sUpdateFile, s.sUpdateYear, s.sUserLevel, s.bEnableRegDialog, mdlCommon.pb_sProxyPort });

            string sInstDate = (string)Registry.GetValue(HKLM_KEY + @"\INFO", "INSTDATE", null);
            // The first run writes INSTDATE in FORMAT_DATETIME; in that format "/" and ":" are the
            // current culture's separators, hence CurrentCulture when it is parsed below.
            Assert.Equal(s.dtInstallDate.ToString(mdlCommon.FORMAT_DATETIME), sInstDate);
            Run("");
            // A second run must keep the stored date and load it back rather than taking the
            // current time.
            Assert.Equal(sInstDate, Registry.GetValue(HKLM_KEY + @"\INFO", "INSTDATE", null));
            Assert.Equal(DateTime.ParseExact(sInstDate, mdlCommon.FORMAT_DATETIME, CultureInfo.CurrentCulture), mdlCommon.strctMySubject.dtInstallDate);
        }

        [Fact]
        public void Main_ReadsSettingsBeforeMachineKeyExists()
        {
            // This deletes the whole machine key; the per-user Select00 value still gives b2000
            // true.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\LANRILOR\XAM2014", false);
            mdlCommon.strctMySubject.b2000 = false;
            Run("");
            Assert.False(mdlCommon.pb_bUseProxy);
            Assert.True(mdlCommon.strctMySubject.b2000);
        }

        [Fact]
        public void Main_RunsTypedCommands()
        {
            // "word" prints step 1, and "bunrui" adds step 2 joined with AND. "back 1" repeats
            // step 1's line, "bunrui-new not" saves a new step 2 without 1153, and "find" prints
            // the command list: 5 lines in all.
            string[] sOut = Run("word 3 \"a b\"\nbunrui 3 1153\nback 1\nbunrui-new not 12345\nfind x\n");
            string sWord = "MainIndex.ExamText LIKE '%a b%'";
            Assert.Equal(5, sOut.Length);
            Assert.StartsWith("1: SELECT ", sOut[0]);
            Assert.EndsWith(" WHERE " + sWord + " ORDER BY MainIndex.FileID", sOut[0]);
            Assert.StartsWith("2: SELECT ", sOut[1]);
            Assert.Contains(sWord + " AND (  (NOT ISNULL(MainIndex.Bunrui1))AND MainIndex.Bunrui1=1153 OR", sOut[1]);
            Assert.Equal(sOut[0], sOut[2]);
            Assert.StartsWith("2: SELECT ", sOut[3]);
            Assert.Contains(sWord + " AND  NOT(  (NOT ISNULL(MainIndex.nBunrui1))AND MainIndex.nBunrui1=12345 OR", sOut[3]);
            Assert.DoesNotContain("1153", sOut[3]);
            Assert.StartsWith("commands: ", sOut[4]);
        }
    }
}
