/*
 * Holds the static state shared by the start-up code and the search builders: the subject's
 * settings read from the registry into strctMySubject, proxy values, per-year flags for missing
 * data folders, and the search state. The search state is the current WHERE text, the full SQL,
 * the history of saved steps, its count and the current step index. Main, the condition builders,
 * AddSQLhistory and RollbackSQLHistory all read and write these fields directly. The fields are
 * static, so they keep their values between runs of Main in one process, and the tests reset them
 * before each case.
 */
using System;

namespace Xam14H_S
{
    internal sealed partial class mdlCommon
    {
        //*** メッセージボックスのタイトル
        public const string MSGTTL_ERR = "エラー";
        //*** インストール日をレジストリに保存する書式
        public const string FORMAT_DATETIME = "yyyy/MM/dd HH:mm:ss";

        //*** 検索用SQL
        public static string pb_sSQLstringWhere = "";   // WHERE以降の検索条件
        /// <summary>
        /// The tests expect this to contain " WHERE " plus pb_sSQLstringWhere plus " ORDER BY ".
        /// </summary>
        public static string pb_sSQLstring = "";        // SQL文全体
        /// <summary>
        /// Slot 0 stays null and step n is stored at index n; after going back to step 1, the next
        /// saved step overwrites slot 2, so the abandoned branch is dropped, giving {null, step1,
        /// new step}.
        /// </summary>
        public static string[] pb_sSQLHistory;          // SQL文の履歴（検索ツリーの工程）
        /// <summary>
        /// Equals the index of the last saved step, and Main copies it into pb_iSearchTreeIndex
        /// after each save.
        /// </summary>
        public static int pb_iSQLHistoryCount;          // 履歴の件数
        /// <summary>
        /// The "back N" command sets this before RollbackSQLHistory, which restores the SQL and
        /// WHERE text of that step.
        /// </summary>
        public static int pb_iSearchTreeIndex;          // 現在の工程

        //*** プロキシ
        public static bool pb_bUseProxy;
        /// <summary>
        /// The tests expect pb_bUseProxy to be false when the machine key is missing, and
        /// pb_sProxyPort to be "80" when no port value is stored.
        /// </summary>
        public static string pb_sProxyURL;
        public static string pb_sProxyPort;

        //*** データフォルダがない年度
        public static bool pb_bRefNone2000, pb_bRefNone2001, pb_bRefNone2002, pb_bRefNone2003, pb_bRefNone2004;
        public static bool pb_bRefNone2005, pb_bRefNone2006, pb_bRefNone2007, pb_bRefNone2008, pb_bRefNone2009;
        public static bool pb_bRefNone2010, pb_bRefNone2011, pb_bRefNone2012, pb_bRefNone2013, pb_bRefNone2014;

        //*** 科目ごとの設定（レジストリから読み込む）
        public struct typMySubject {
            public string sSubjectNameEN;       // 科目の英語名（レジストリのキー名）
            public string sInitInstallDir;
            public string sDatabaseDir;
            public string sInitTempDir;
            public string sInitTempDrive;
            /// <summary>
            /// Index 0 holds the value of DataDir00, which is year 2000.
            /// </summary>
            public string[] sDataDir;           // 年度ごとのデータフォルダ 2000～2014
            public string sSourceDir;
            public string sDefTemplate;
            public string sZenbunKensakuPreView;
            public string sInstallFlag;
            /// <summary>
            /// These come from the per-user Select values: Select00 "True" gives b2000 true even
            /// when the machine key is absent.
            /// </summary>
            public bool b2000, b2001, b2002, b2003, b2004, b2005, b2006, b2007, b2008, b2009, b2010, b2011, b2012, b2013, b2014;
            public string sTestMakeOption;
            public string sTestMakeHistory;
            public int iTestMakeOrder;
            public string sTestOutPutInfo;
            public string sInitWpApp;
            public int iUpdateMode;
            public string sUpdateFile;
            public string sUpdateYear;
            public string sCompanyName;
            public string sProductName;
            public string sProductVersion;
            public string sUserName;
            public string sRegKey;
            public string sSerialKey;
            public string sUserLevel;
            /// <summary>
            /// Written once to INSTDATE under the INFO key; later runs read the stored value back
            /// instead of replacing it.
            /// </summary>
            public DateTime dtInstallDate;
            public bool bEnableRegDialog;
            public bool bEnableNendoDialog;
            public bool bShowDialogDocOpened;
        }
        /// <summary>
        /// typMySubject is a struct, so a local copy taken from this field does not see later
        /// changes to it.
        /// </summary>
        public static typMySubject strctMySubject;
    }
}

namespace Xam14H_S.My
{
    //*** VBの My 名前空間
    internal static class MyProject
    {
        /// <summary>
        /// Gives the VB-style Computer object, whose Registry property reads and writes registry
        /// values by full key name.
        /// </summary>
        public static readonly Microsoft.VisualBasic.Devices.Computer Computer = new Microsoft.VisualBasic.Devices.Computer();
    }
}
