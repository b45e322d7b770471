/*
 * Loads one subject's settings from the Windows registry into shared static state and provides a
 * queued way to write values back. ReadRegistry reads machine-wide items (proxy, folders, product
 * info) from HKEY_LOCAL_MACHINE and per-user preferences from HKEY_CURRENT_USER. Both sit under a
 * key named after strctMySubject.sSubjectNameEN, so that field must be set before the call.
 * Missing or empty values are replaced by fixed defaults. SetRegValueUAC keeps a private pending
 * list across calls, and callers must drive it in order: clear, queue one or more values, flush
 * with an empty name, then clear again.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;

namespace Xam14H_S
{
    internal sealed partial class mdlCommon
    {
        /// <summary>
        /// Fills strctMySubject and the pb_ flags from the registry in one pass. Nothing is
        /// returned; callers read the shared fields afterwards. Any exception other than a bad
        /// install date stops the pass at that point. Fields assigned before the failure keep their
        /// new values and the rest keep whatever they held before.
        /// </summary>
        private static void ReadRegistry() {
            try {
                // Concatenating with "" turns the returned object into a string before it is
                // compared. Text values are treated as booleans in the same way throughout: an
                // empty value gives false, and otherwise only a case-insensitive "true" gives
                // true, so "TRUE" gives true and "yes" gives false.
                string sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014", "UseProxy", "")));
                pb_bUseProxy = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                pb_sProxyURL = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014", "ProxyURL", ""));
                // The default "80" is used only when the value is absent; an empty string stored
                // in the registry is kept as it is.
                pb_sProxyPort = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014", "ProxyPort", "80"));
                // The three directory values come from the subject's own subkey under
                // HKEY_LOCAL_MACHINE, so they are shared by all users of the machine.
                strctMySubject.sInitInstallDir = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "InstallDir", ""));
                strctMySubject.sDatabaseDir = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DatabaseDir", ""));
                strctMySubject.sInitTempDir = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "TempDir", ""));
                // Takes only the first character of TempDir, so "D:\Temp" gives "D". An empty
                // TempDir gives an empty drive string.
                strctMySubject.sInitTempDrive = Strings.Left(strctMySubject.sInitTempDir, 1);
                // Fifteen slots, indices 0 to 14, one for each of DataDir00 to DataDir14 read
                // below. Each slot pairs with one pb_bRefNone20xx flag, and the same index is used
                // by the Select00 to Select14 booleans further down.
                strctMySubject.sDataDir = new string[15];
                // Each DataDir value is stored as read, even when its folder is missing, so the
                // path stays available to other code.
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir00", ""));
                strctMySubject.sDataDir[0] = sd;
                // The flag is raised only when a path is configured but its directory does not
                // exist; an empty value leaves it alone. This method never sets these flags back
                // to false, so a true from an earlier call persists.
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2000 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir01", ""));
                strctMySubject.sDataDir[1] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2001 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir02", ""));
                strctMySubject.sDataDir[2] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2002 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir03", ""));
                strctMySubject.sDataDir[3] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2003 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir04", ""));
                strctMySubject.sDataDir[4] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2004 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir05", ""));
                strctMySubject.sDataDir[5] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2005 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir06", ""));
                strctMySubject.sDataDir[6] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2006 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir07", ""));
                strctMySubject.sDataDir[7] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2007 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir08", ""));
                strctMySubject.sDataDir[8] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2008 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir09", ""));
                strctMySubject.sDataDir[9] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2009 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir10", ""));
                strctMySubject.sDataDir[10] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2010 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir11", ""));
                strctMySubject.sDataDir[11] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2011 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir12", ""));
                strctMySubject.sDataDir[12] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2012 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir13", ""));
                strctMySubject.sDataDir[13] = sd;
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2013 = true;
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DataDir14", ""));
                strctMySubject.sDataDir[14] = sd;
                // This is the last data slot, index 14; a DataDir15 value would not fit the array
                // created above.
                if ((Operators.CompareString("", sd, false) != 0) && !Directory.Exists(sd)) pb_bRefNone2014 = true;
                strctMySubject.sSourceDir = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "SourceDir", ""));
                // From here on, values are read from HKEY_CURRENT_USER, so they are per-user
                // preferences, except for the INFO block further down.
                strctMySubject.sDefTemplate = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "DefaultTemplate", "")));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "IndexSelect", "")));
                // An empty IndexSelect value falls back to "Normal". Any other text is kept
                // verbatim, without checking it.
                strctMySubject.sZenbunKensakuPreView = Conversions.ToString(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, "Normal", sd));
                strctMySubject.sInstallFlag = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "InstallFlag", "")));
                // Select00 to Select14 map one-to-one onto b2000 to b2014. An empty or missing
                // value means not selected, so a new user starts with nothing selected.
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select00", "")));
                strctMySubject.b2000 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select01", "")));
                strctMySubject.b2001 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select02", "")));
                strctMySubject.b2002 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select03", "")));
                strctMySubject.b2003 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select04", "")));
                strctMySubject.b2004 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select05", "")));
                strctMySubject.b2005 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select06", "")));
                strctMySubject.b2006 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select07", "")));
                strctMySubject.b2007 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select08", "")));
                strctMySubject.b2008 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select09", "")));
                strctMySubject.b2009 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select10", "")));
                strctMySubject.b2010 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select11", "")));
                strctMySubject.b2011 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select12", "")));
                strctMySubject.b2012 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select13", "")));
                strctMySubject.b2013 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "Select14", "")));
                // Select14 feeds b2014, the last of the fifteen selection flags, matching the last
                // DataDir slot.
                strctMySubject.b2014 = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, false, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "TestMakeOption", "")));
                // Option text defaults to "Auto" and the history setting to "yes" when they are
                // empty. Any stored text is kept unchanged.
                strctMySubject.sTestMakeOption = Conversions.ToString(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, "Auto", sd));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "TestMakeRecord", "")));
                strctMySubject.sTestMakeHistory = Conversions.ToString(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, "yes", sd));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "TestMondaiOrder", "")));
                // Conversion.Val reads the leading number of the text, so "2" gives 2 and text
                // that does not start with a digit gives 0. An empty value also gives 0.
                strctMySubject.iTestMakeOrder = Conversions.ToInteger(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, 0, Conversion.Val(sd)));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "TestOutputInfo", "")));
                // An empty value falls back to the eight-character string literal; a stored value
                // is used as it is, without checking its length.
                strctMySubject.sTestOutPutInfo = Conversions.ToString(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, "11100000", sd));
                strctMySubject.sInitWpApp = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "WpApp", "")));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "WebUpdateMode", "")));
                // The update mode defaults to 1 when empty; otherwise it is parsed with Val like
                // the order value above.
                strctMySubject.iUpdateMode = Conversions.ToInteger(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, 1, Conversion.Val(sd)));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "WebUpdateFile", "")));
                strctMySubject.sUpdateFile = Conversions.ToString(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, "10011111", sd));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "WebUpdateYear", "")));
                // A non-empty value of exactly ten characters is kept. Anything else is
                // left-padded with '0' to ten characters, so "123" becomes "0000000123" and an
                // empty value becomes ten zeros. PadLeft never shortens, so a twelve-character
                // value passes through unchanged. IIf evaluates both branches, so PadLeft always
                // runs.
                strctMySubject.sUpdateYear = Conversions.ToString(Interaction.IIf(Operators.CompareString(sd, "", false) != 0 & sd.Length == 10, sd, sd.PadLeft(10, '0')));
                // The INFO subkey under HKEY_LOCAL_MACHINE holds the machine-wide product and
                // registration details read in this block.
                strctMySubject.sCompanyName = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN + @"\INFO", "COMPANYNAME", ""));
                strctMySubject.sProductName = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN + @"\INFO", "ProductName", ""));
                strctMySubject.sProductVersion = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN + @"\INFO", "ProductVersion", ""));
                strctMySubject.sUserName = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN + @"\INFO", "USERNAME", ""));
                strctMySubject.sRegKey = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN + @"\INFO", "REGKEY", ""));
                strctMySubject.sSerialKey = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN + @"\INFO", "SerialNum", ""));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "UserLevel", "")));
                // An empty user level defaults to "normal".
                strctMySubject.sUserLevel = Conversions.ToString(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, "normal", sd));
                sd = Conversions.ToString(My.MyProject.Computer.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN + @"\INFO", "INSTDATE", ""));
                // Conversions.ToDate throws on an empty or unparsable INSTDATE. The catch below
                // turns that case into a fresh install date instead of aborting the whole read.
                try {
                    strctMySubject.dtInstallDate = Conversions.ToDate(sd);
                }
                catch (Exception ex) {
                    ProjectData.SetProjectError(ex);
                    // The current time becomes the install date, so the next read finds a valid
                    // value, provided the write below succeeds.
                    strctMySubject.dtInstallDate = DateAndTime.Now;
                    // Clearing first keeps any earlier queued values from being written along with
                    // INSTDATE.
                    SetRegValueUAC(true, true, "", "", "");
                    // This only queues the value under the INFO subkey of HKEY_LOCAL_MACHINE,
                    // formatted with FORMAT_DATETIME; nothing is written yet.
                    SetRegValueUAC(false, true, "INFO", "INSTDATE", Strings.Format(strctMySubject.dtInstallDate, FORMAT_DATETIME));
                    // An empty name makes SetRegValueUAC flush the queue. On failure the user sees
                    // a warning, but dtInstallDate keeps the current time for this session.
                    if (!SetRegValueUAC(false, true, "", "", "")) Interaction.MsgBox("設定内容を保存できませんでした", MsgBoxStyle.Exclamation, MSGTTL_ERR);
                    // Clearing again after the flush stops a later flush from writing INSTDATE a
                    // second time.
                    SetRegValueUAC(true, true, "", "", "");
                    ProjectData.ClearProjectError();
                }
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "EnableRegDialog", "")));
                // Unlike the Select flags, these two dialog switches default to true when empty. A
                // stored value other than "true" in any case turns them off.
                strctMySubject.bEnableRegDialog = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, true, Operators.CompareString("true", sd.ToLower(), false) == 0));
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "EnableNendoDialog", "")));
                strctMySubject.bEnableNendoDialog = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(sd, "", false) == 0, true, Operators.CompareString("true", sd.ToLower(), false) == 0));
                // The default here is "1", so a missing value gives true. Only the exact text "1"
                // counts as on; "true" or "0" both give false.
                sd = Conversions.ToString(Operators.ConcatenateObject("", My.MyProject.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN, "ShowDialogDocOpened", "1")));
                strctMySubject.bShowDialogDocOpened = (Operators.CompareString("1", sd, false) == 0);
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                // Shows the VB error number and description taken from Err, set by SetProjectError
                // just above. The method then returns normally, so callers get no failure signal.
                Interaction.MsgBox("(ReadRegistry)エラー：" + Conversions.ToString(Information.Err().Number) + "\r\n" + Information.Err().Description, MsgBoxStyle.OkOnly, null);
                ProjectData.ClearProjectError();
            }
        }

        //*** 書込み待ちのレジストリ値（キー, 値の名前, 値）
        private static System.Collections.Generic.List<string[]> pv_lstRegValue = new System.Collections.Generic.List<string[]>();

        //********************************************************
        //【Method  Name】SetRegValueUAC
        //【Overview   】レジストリへの書込み（HKEY_LOCAL_MACHINEはWindowsでは管理者権限が必要）
        //     bClear=True → 書込み待ちの値をクリア
        //     sName指定 → 書込み待ちの値に追加、sName="" → 書込み待ちの値をまとめて書き込む
        //
        // 引　数（I/OType, ArgType, Description)
        // Input   , Boolean, クリアするかどうか
        // Input   , Boolean, True:HKEY_LOCAL_MACHINE　False:HKEY_CURRENT_USER
        // Input   , String, サブキー（科目のキーの下）
        // Input   , String, 値の名前
        // Input   , String, 値
        //
        // 返り値：Boolean 書込みに失敗したらFalse
        //********************************************************
        private static bool SetRegValueUAC(bool bClear, bool bLocalMachine, string sSubKey, string sName, string sValue) {
            // Clearing empties the pending list and always reports success; the other arguments
            // are ignored.
            if (bClear) {
                pv_lstRegValue.Clear();
                return true;
            }
            // A non-empty name means queue, not write. The value is appended to the pending list
            // and true is returned, even though nothing has touched the registry yet.
            if (Operators.CompareString(sName, "", false) != 0) {
                // Each entry is {full key path, value name, value}. The path is the chosen hive,
                // the product's SOFTWARE key, the subject name and sSubKey. With sSubKey "INFO"
                // and bLocalMachine true, the path ends in "\<subject>\INFO". With an empty
                // sSubKey it ends in a trailing backslash after the subject name.
                pv_lstRegValue.Add(new string[] { Conversions.ToString(Interaction.IIf(bLocalMachine, "HKEY_LOCAL_MACHINE", "HKEY_CURRENT_USER")) + @"\SOFTWARE\LANRILOR\XAM2014\" + strctMySubject.sSubjectNameEN + @"\" + sSubKey, sName, sValue });
                return true;
            }
            // An empty name means flush: every pending entry is written in the order it was
            // queued.
            try {
                // Values are written as strings. The list is not emptied here, so a caller has to
                // clear it afterwards or the same entries are written again on the next flush.
                foreach (string[] sv in pv_lstRegValue) My.MyProject.Computer.Registry.SetValue(sv[0], sv[1], sv[2]);
                return true;
            }
            catch (Exception ex) {
                // Any exception ends the flush. Entries written before the failing one stay in the
                // registry, the error is discarded, and only the false result reports it.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return false;
            }
        }
    }
}
