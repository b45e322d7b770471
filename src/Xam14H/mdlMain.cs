/*
 * Runs as a console loop: it takes the subject name from the first argument and loads that
 * subject's settings from the registry, then reads search commands from standard input until the
 * input ends. Each line is split on spaces and sent to the matching condition builder, which adds
 * to the shared WHERE and SQL text. The result is then saved as a new history step, and the step
 * number and SQL are printed. "back N" restores an earlier step without saving, and any other line
 * prints the command list.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Xam14H_S
{
    internal sealed partial class mdlCommon
    {
        //********************************************************
        //【Method  Name】Main
        //【Overview   】起動：科目の設定を読み込み、標準入力の検索コマンドを１行ずつ実行する
        //     bunrui CASE [not] CODE… / bunrui-new [not] CODE… / word CASE TEXT / back N
        //
        // 引　数（I/OType, ArgType, Description)
        // Input   , String(), 科目の英語名（レジストリのキー名）
        //
        // 返り値：なし
        //********************************************************
        [STAThread]
        public static void Main(string[] args) {
            // Without a subject name, Main returns before any registry read.
            if (args.Length == 0) {
                Console.WriteLine("usage: Xam14H_S SUBJECT");
                return;
            }
            // This must be set before ReadRegistry, because the tests show the settings are read
            // from keys named after the subject.
            strctMySubject.sSubjectNameEN = args[0];
            ReadRegistry();
            string sLine;
            // The loop ends when ReadLine gives null; empty input therefore prints nothing.
            while ((sLine = Console.ReadLine()) != null) {
                string[] sArg = sLine.Split(' ');
                // For "bunrui", sArg[1] is the case number, so codes start at index 2. For
                // example, "bunrui 3 not 1153" gives iFrom 2, bNot true and sCode {"1153"}, while
                // "bunrui-new not 12345" gives iFrom 1 and sCode {"12345"}.
                int iFrom = Operators.CompareString(sArg[0], "bunrui", false) == 0 ? 2 : 1;
                bool bNot = sArg.Length > iFrom && Operators.CompareString(sArg[iFrom], "not", false) == 0;
                string[] sCode = sArg.Skip(bNot ? iFrom + 1 : iFrom).ToArray();
                if (Operators.CompareString(sArg[0], "word", false) == 0 && sArg.Length > 2) {
                    // A limit of 3 keeps the rest of the line, spaces included, as one text: "word
                    // 3 "a b"" passes "a b" with its quotes. A case value that is not a number
                    // throws out of Main, because nothing here catches it.
                    MakeJokenWord(Conversions.ToInteger(sArg[1]), Strings.Split(sLine, " ", 3, CompareMethod.Binary)[2]);
                } else if (Operators.CompareString(sArg[0], "bunrui", false) == 0 && sCode.Length > 0) {
                    int iCase = Conversions.ToInteger(sArg[1]);
                    // "bunrui 3" with no codes leaves sCode empty and falls through to the command
                    // list.
                    MakeJokenBunrui(ref sCode, ref iCase, ref bNot);
                } else if (Operators.CompareString(sArg[0], "bunrui-new", false) == 0 && sCode.Length > 0) {
                    MakeJokenBunruiNew(ref sCode, ref bNot);
                } else if (Operators.CompareString(sArg[0], "back", false) == 0 && sArg.Length == 2) {
                    // The index must be set first, because RollbackSQLHistory restores from it;
                    // continue skips saving, so "back 1" prints the same line as step 1.
                    pb_iSearchTreeIndex = Conversions.ToInteger(sArg[1]);
                    RollbackSQLHistory();
                    Console.WriteLine(Conversions.ToString(pb_iSearchTreeIndex) + ": " + pb_sSQLstring);
                    continue;
                } else {
                    Console.WriteLine("commands: bunrui CASE [not] CODE... | bunrui-new [not] CODE... | word CASE TEXT | back N");
                    continue;
                }
                //*** 新しい工程を履歴に残し、現在の工程にする
                AddSQLhistory();
                // After "back 1", the next command saves over step 2 and prints index 2.
                pb_iSearchTreeIndex = pb_iSQLHistoryCount;
                Console.WriteLine(Conversions.ToString(pb_iSearchTreeIndex) + ": " + pb_sSQLstring);
            }
        }
    }
}
