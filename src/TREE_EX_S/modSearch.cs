/*
 * Builds the text of a database search query in shared static fields of mdlCommon, over a main
 * table MainIndex that has eight classification columns and is joined to FileIndex and
 * BunruiIndex. Each public condition builder appends one condition to pb_sSQLstringWhere, joining
 * it to any earlier condition with AND, and then calls MakeBaseSQL, which wraps the whole
 * condition so far into the complete statement in pb_sSQLstring. Conditions therefore build up
 * over successive calls, because no method here clears pb_sSQLstringWhere. AddSQLhistory stores
 * the finished statement in pb_sSQLHistory. RollbackSQLHistory takes a stored statement back and,
 * through SetWhereHistory, cuts its WHERE part out again, so that new conditions build on the
 * restored state.
 */
using Microsoft.VisualBasic;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.VisualBasic.CompilerServices;

namespace Xam14H_S {
	internal sealed partial class mdlCommon {
		
		//********************************************************
		//【Method  Name】MakeJokenBunrui
		//【Overview   】学部分類(FFMM か FF)から検索用のSQL文を作り出す
		//     ISNULL → 指定以外の分類選択で条件を合わせるため
		//     NOT AND → 指定した分類に合わせる
		//
		// 引　数（I/OType, ArgType, Description)
		// Input   , String() , 学部学科分類　"1100","1153","1150" 
		// Input   , Interger,　 検索方法
		// Input   , Boolean,　　Not指定かどうか
		//
		// 返り値：なし
		//********************************************************
		public static void MakeJokenBunrui(ref string[] sCode, ref int iCase, ref bool bNot)
		{
			//*** SWを付加する
			if (!string.IsNullOrEmpty(pb_sSQLstringWhere))
			{
				// The spaces on both sides keep AND apart from the closing parenthesis of the
				// previous condition and from a NOT that may follow.
				pb_sSQLstringWhere += " AND ";
			}
			
			// The codes are taken to be four characters long, so 4 - icutL1 = 3 and 4 - icutL2 = 2
			// are the lengths of the zero tails compared with str1100R and strFFr, and icutL1 and
			// icutL2 are the prefix lengths then matched.
			int icutL1 = 1;
			int icutL2 = 2;
			string str1100R = "000";
			string strFFr = "00";
			
			// NOT goes in front of the whole group, so it negates all listed codes together; this
			// parses because the text that follows always begins with "(".
			if (bNot)
			{
				pb_sSQLstringWhere += " NOT"; // NOT
			}
			// Because the array is zero-based, UBound >= 1 means two or more codes; a single code
			// needs no outer parentheses because its own group already has them.
			if (Information.UBound(sCode, 1) >= 1)
			{
				pb_sSQLstringWhere += "("; // SW括弧始め
			}
			
			
			for (int ii = Information.LBound(sCode, 1); ii <= Information.UBound(sCode, 1); ii++)
			{
				switch (iCase)
				{
					// With case 1, "1000" ends in "000" and gives LEFT(MainIndex.BunruiN,1)=1 for
					// N = 1 to 8, while "1153" fails the test and is matched exactly through
					// MakeJokenBunrui2.
					case 1:
						//*** ４桁サーチ
						if (Strings.Right(sCode[ii], 4 - icutL1) == str1100R)
						{
							// Each column adds "(NOT ISNULL(col))AND LEFT(col,n)=prefix", and the
							// eight pairs are joined by OR; since AND binds tighter than OR, a
							// record matches when any non-null column starts with the prefix,
							// which is inserted as unquoted literal text.
							pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
							                     "  (NOT ISNULL(MainIndex.Bunrui1))" +
							                     "AND LEFT(MainIndex.Bunrui1," + icutL1 + ")=" + Strings.Left(sCode[ii], icutL1);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui2))" +
							                     "AND LEFT(MainIndex.Bunrui2," + icutL1 + ")=" + Strings.Left(sCode[ii], icutL1);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui3))" +
							                     "AND LEFT(MainIndex.Bunrui3," + icutL1 + ")=" + Strings.Left(sCode[ii], icutL1);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui4))" +
							                     "AND LEFT(MainIndex.Bunrui4," + icutL1 + ")=" + Strings.Left(sCode[ii], icutL1);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui5))" +
							                     "AND LEFT(MainIndex.Bunrui5," + icutL1 + ")=" + Strings.Left(sCode[ii], icutL1);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui6))" +
							                     "AND LEFT(MainIndex.Bunrui6," + icutL1 + ")=" + Strings.Left(sCode[ii], icutL1);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui7))" +
							                     "AND LEFT(MainIndex.Bunrui7," + icutL1 + ")=" + Strings.Left(sCode[ii], icutL1);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui8))" +
							                     "AND LEFT(MainIndex.Bunrui8," + icutL1 + ")=" + Strings.Left(sCode[ii], icutL1) + ")";
						}
						else
						{
							MakeJokenBunrui2(ref sCode[ii]);
						}
						break;
					// With case 2, "1100" ends in "00" and gives LEFT(MainIndex.BunruiN,2)=11,
					// while a code such as "1153" falls back to an exact match.
					case 2:
						//*** ２桁サーチ
						if (Strings.Right(sCode[ii], 4 - icutL2) == strFFr)
						{
							pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
							                     "  (NOT ISNULL(MainIndex.Bunrui1))" +
							                     "AND LEFT(MainIndex.Bunrui1," + icutL2 + ")=" + Strings.Left(sCode[ii], icutL2);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui2))" +
							                     "AND LEFT(MainIndex.Bunrui2," + icutL2 + ")=" + Strings.Left(sCode[ii], icutL2);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui3))" +
							                     "AND LEFT(MainIndex.Bunrui3," + icutL2 + ")=" + Strings.Left(sCode[ii], icutL2);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui4))" +
							                     "AND LEFT(MainIndex.Bunrui4," + icutL2 + ")=" + Strings.Left(sCode[ii], icutL2);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui5))" +
							                     "AND LEFT(MainIndex.Bunrui5," + icutL2 + ")=" + Strings.Left(sCode[ii], icutL2);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui6))" +
							                     "AND LEFT(MainIndex.Bunrui6," + icutL2 + ")=" + Strings.Left(sCode[ii], icutL2);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui7))" +
							                     "AND LEFT(MainIndex.Bunrui7," + icutL2 + ")=" + Strings.Left(sCode[ii], icutL2);
							pb_sSQLstringWhere = pb_sSQLstringWhere + 
							                     " OR(NOT ISNULL(MainIndex.Bunrui8))" +
							                     "AND LEFT(MainIndex.Bunrui8," + icutL2 + ")=" + Strings.Left(sCode[ii], icutL2) + ")";
						}
						else
						{
							MakeJokenBunrui2(ref sCode[ii]);
						}
						break;
					// Case 3 never uses a prefix, even for codes ending in zeros.
					case 3:
						//*** フルコード
						MakeJokenBunrui2(ref sCode[ii]);
						break;
				}
				//*** OR文
				if (ii < Information.UBound(sCode, 1))
				{
					// The OR has no spaces around it, but it still parses because every group is
					// enclosed in parentheses, which gives ")OR(".
					pb_sSQLstringWhere += "OR";
				}
			}
			// The test is the same as the one that opened the parenthesis, so the parentheses
			// always stay balanced.
			if (Information.UBound(sCode, 1) >= 1)
			{
				pb_sSQLstringWhere += ")";
			}
			
			// The full statement is rebuilt after every condition, so pb_sSQLstring always matches
			// the current pb_sSQLstringWhere.
			MakeBaseSQL();
		}
		
		//********************************************************
		//【Method  Name】MakeJokenBunrui2
		//【Overview   】分類条件の生成
		//         MakeJokenBunrui()で一部を共通化
		//
		// 引　数（I/OType, ArgType, Description)
		// Input   , String, 分類内容
		//
		// 返り値：なし
		//********************************************************
		private static void MakeJokenBunrui2(ref string sCode)
		{
			// The code is compared exactly, as unquoted literal text, against each of the eight
			// columns; a record matches when any non-null column equals it, and sCode is only
			// read, although it is passed by reference.
			pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
			                     "  (NOT ISNULL(MainIndex.Bunrui1))" +
			                     "AND MainIndex.Bunrui1=" + sCode;
			pb_sSQLstringWhere = pb_sSQLstringWhere + 
			                     " OR(NOT ISNULL(MainIndex.Bunrui2))" +
			                     "AND MainIndex.Bunrui2=" + sCode;
			pb_sSQLstringWhere = pb_sSQLstringWhere + 
			                     " OR(NOT ISNULL(MainIndex.Bunrui3))" +
			                     "AND MainIndex.Bunrui3=" + sCode;
			pb_sSQLstringWhere = pb_sSQLstringWhere + 
			                     " OR(NOT ISNULL(MainIndex.Bunrui4))" +
			                     "AND MainIndex.Bunrui4=" + sCode;
			pb_sSQLstringWhere = pb_sSQLstringWhere + 
			                     " OR(NOT ISNULL(MainIndex.Bunrui5))" +
			                     "AND MainIndex.Bunrui5=" + sCode;
			pb_sSQLstringWhere = pb_sSQLstringWhere + 
			                     " OR(NOT ISNULL(MainIndex.Bunrui6))" +
			                     "AND MainIndex.Bunrui6=" + sCode;
			pb_sSQLstringWhere = pb_sSQLstringWhere + 
			                     " OR(NOT ISNULL(MainIndex.Bunrui7))" +
			                     "AND MainIndex.Bunrui7=" + sCode;
			pb_sSQLstringWhere = pb_sSQLstringWhere + 
			                     " OR(NOT ISNULL(MainIndex.Bunrui8))" +
			                     "AND MainIndex.Bunrui8=" + sCode + ")";
		}
		
		//********************************************************
		//【Method  Name】MakeJokenBunruiNew
		//【Overview   】文理分類の生成
		//
		// 引　数（I/OType, ArgType, Description)
		// Input   , String(), 分類内容
		// Input   , Boolean, Not指定かどうか
		//
		// 返り値：なし
		//********************************************************
		public static void MakeJokenBunruiNew(ref string[] sCode, ref bool bNot)
		{
			//***　文系理系の場合
			if (!string.IsNullOrEmpty(pb_sSQLstringWhere))
			{
				pb_sSQLstringWhere += " AND ";
			}
			
			// As in MakeJokenBunrui, NOT negates the whole group that follows, single or multiple.
			if (bNot)
			{
				pb_sSQLstringWhere += " NOT"; // NOT
			}
			if (Information.UBound(sCode, 1) >= 1)
			{
				pb_sSQLstringWhere += "("; // SW括弧始め
			}
			
			// Each code becomes one parenthesised group over nBunrui1 to nBunrui8, and the groups
			// are joined by OR.
			for (int ii = Information.LBound(sCode, 1); ii <= Information.UBound(sCode, 1); ii++)
			{
				//***　大分類
				if (Strings.Right(sCode[ii], 4) == "0000")
				{
					// The tests run from the longest zero tail down to the shortest, so "10000"
					// takes this branch, giving LEFT(MainIndex.nBunrui1,1)=1, and not a later
					// branch such as the single "0" test, which it would also pass.
					pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
					                     "  (NOT ISNULL(MainIndex.nBunrui1))" +
					                     "AND LEFT(MainIndex.nBunrui1,1)=" + Strings.Left(sCode[ii], 1);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui2))" +
					                     "AND LEFT(MainIndex.nBunrui2,1)=" + Strings.Left(sCode[ii], 1);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui3))" +
					                     "AND LEFT(MainIndex.nBunrui3,1)=" + Strings.Left(sCode[ii], 1);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui4))" +
					                     "AND LEFT(MainIndex.nBunrui4,1)=" + Strings.Left(sCode[ii], 1);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui5))" +
					                     "AND LEFT(MainIndex.nBunrui5,1)=" + Strings.Left(sCode[ii], 1);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui6))" +
					                     "AND LEFT(MainIndex.nBunrui6,1)=" + Strings.Left(sCode[ii], 1);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui7))" +
					                     "AND LEFT(MainIndex.nBunrui7,1)=" + Strings.Left(sCode[ii], 1);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui8))" +
					                     "AND LEFT(MainIndex.nBunrui8,1)=" + Strings.Left(sCode[ii], 1) + ")";
					//***　中分類
				}
				else if (Strings.Right(sCode[ii], 3) == "000")
				{
					// "12000" fails the four-zero test, passes this one, and gives LEFT(col,2)=12.
					pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
					                     "  (NOT ISNULL(MainIndex.nBunrui1))" +
					                     "AND LEFT(MainIndex.nBunrui1,2)=" + Strings.Left(sCode[ii], 2);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui2))" +
					                     "AND LEFT(MainIndex.nBunrui2,2)=" + Strings.Left(sCode[ii], 2);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui3))" +
					                     "AND LEFT(MainIndex.nBunrui3,2)=" + Strings.Left(sCode[ii], 2);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui4))" +
					                     "AND LEFT(MainIndex.nBunrui4,2)=" + Strings.Left(sCode[ii], 2);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui5))" +
					                     "AND LEFT(MainIndex.nBunrui5,2)=" + Strings.Left(sCode[ii], 2);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui6))" +
					                     "AND LEFT(MainIndex.nBunrui6,2)=" + Strings.Left(sCode[ii], 2);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui7))" +
					                     "AND LEFT(MainIndex.nBunrui7,2)=" + Strings.Left(sCode[ii], 2);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui8))" +
					                     "AND LEFT(MainIndex.nBunrui8,2)=" + Strings.Left(sCode[ii], 2) + ")";
					//***　小分類
				}
				else if (Strings.Right(sCode[ii], 2) == "00")
				{
					// "12300" gives LEFT(col,3)=123.
					pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
					                     "  (NOT ISNULL(MainIndex.nBunrui1))" +
					                     "AND LEFT(MainIndex.nBunrui1,3)=" + Strings.Left(sCode[ii], 3);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui2))" +
					                     "AND LEFT(MainIndex.nBunrui2,3)=" + Strings.Left(sCode[ii], 3);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui3))" +
					                     "AND LEFT(MainIndex.nBunrui3,3)=" + Strings.Left(sCode[ii], 3);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui4))" +
					                     "AND LEFT(MainIndex.nBunrui4,3)=" + Strings.Left(sCode[ii], 3);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui5))" +
					                     "AND LEFT(MainIndex.nBunrui5,3)=" + Strings.Left(sCode[ii], 3);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui6))" +
					                     "AND LEFT(MainIndex.nBunrui6,3)=" + Strings.Left(sCode[ii], 3);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui7))" +
					                     "AND LEFT(MainIndex.nBunrui7,3)=" + Strings.Left(sCode[ii], 3);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui8))" +
					                     "AND LEFT(MainIndex.nBunrui8,3)=" + Strings.Left(sCode[ii], 3) + ")";
					//***　細目
				}
				else if (Strings.Right(sCode[ii], 1) == "0")
				{
					// "12340" gives LEFT(col,4)=1234.
					pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
					                     "  (NOT ISNULL(MainIndex.nBunrui1))" +
					                     "AND LEFT(MainIndex.nBunrui1,4)=" + Strings.Left(sCode[ii], 4);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui2))" +
					                     "AND LEFT(MainIndex.nBunrui2,4)=" + Strings.Left(sCode[ii], 4);
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui3))" +
					                     "AND LEFT(MainIndex.nBunrui3,4)=" + Strings.Left(sCode[ii], 4);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui4))" +
					                     "AND LEFT(MainIndex.nBunrui4,4)=" + Strings.Left(sCode[ii], 4);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui5))" +
					                     "AND LEFT(MainIndex.nBunrui5,4)=" + Strings.Left(sCode[ii], 4);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui6))" +
					                     "AND LEFT(MainIndex.nBunrui6,4)=" + Strings.Left(sCode[ii], 4);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui7))" +
					                     "AND LEFT(MainIndex.nBunrui7,4)=" + Strings.Left(sCode[ii], 4);
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui8))" +
					                     "AND LEFT(MainIndex.nBunrui8,4)=" + Strings.Left(sCode[ii], 4) + ")";
				}
				else
				{
					// A code with no trailing zero, such as "12345", must equal a column exactly.
					pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
					                     "  (NOT ISNULL(MainIndex.nBunrui1))" +
					                     "AND MainIndex.nBunrui1=" + sCode[ii];
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui2))" +
					                     "AND MainIndex.nBunrui2=" + sCode[ii];
					pb_sSQLstringWhere = pb_sSQLstringWhere +
					                     " OR(NOT ISNULL(MainIndex.nBunrui3))" +
					                     "AND MainIndex.nBunrui3=" + sCode[ii];
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui4))" +
					                     "AND MainIndex.nBunrui4=" + sCode[ii];
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui5))" +
					                     "AND MainIndex.nBunrui5=" + sCode[ii];
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui6))" +
					                     "AND MainIndex.nBunrui6=" + sCode[ii];
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui7))" +
					                     "AND MainIndex.nBunrui7=" + sCode[ii];
					pb_sSQLstringWhere = pb_sSQLstringWhere + 
					                     " OR(NOT ISNULL(MainIndex.nBunrui8))" +
					                     "AND MainIndex.nBunrui8=" + sCode[ii] + ")";
				}
				// OR between groups works without spaces for the same reason as in
				// MakeJokenBunrui.
				if (ii < Information.UBound(sCode, 1))
				{
					pb_sSQLstringWhere += "OR";
				}
			}
			if (Information.UBound(sCode, 1) >= 1)
			{
				pb_sSQLstringWhere += ")";
			}
			
			// The full statement is rebuilt so that it includes this condition.
			MakeBaseSQL();
		}
		
		//********************************************************
		//【Method  Name】MakeJokenWord
		//【Overview   】フリーワードからのサーチ
		//
		// 引　数（I/OType, ArgType, Description)
		// Input   , Integer, How to Search
		// Input   , String, SearchWord
		//
		// 返り値：なし
		//********************************************************
		public static void MakeJokenWord(int iCase, string sFreeWord)
		{
			//*** SW付加
			if (!string.IsNullOrEmpty(pb_sSQLstringWhere))
			{
				// A new free-word condition is ANDed with whatever conditions are already present.
				pb_sSQLstringWhere += " AND ";
			}
			
			//*** 文中検索かどうか
			bool bPhrase;
			// The length test keeps a lone double quote from counting as a quoted phrase; the
			// single & evaluates all three operands. For example, "\"abc def\"" becomes abc def
			// with bPhrase true, and only case 3 reads bPhrase, while the other cases simply get
			// the stripped text.
			if (Strings.Len(sFreeWord) > 1 & "\"" == Strings.Left(sFreeWord, 1) & "\"" ==  Strings.Right(sFreeWord, 1)) {
				bPhrase = true;
				sFreeWord = sFreeWord.Substring(1, sFreeWord.Length - 2);
			} else {
				bPhrase = false;
			}
			
			//*** SQLで使用できない'を'’'に変換
			sFreeWord = Strings.Replace(sFreeWord, "'", "’", 1, -1, CompareMethod.Text);
			
			//*** SQLで使用できない特殊文字をエスケープする
			if (0 < Strings.InStr(sFreeWord, "[", CompareMethod.Text))
			{
				// The "[" is escaped first because the later replacements add brackets of their
				// own, which would be bracketed again if this ran after them.
				sFreeWord = Strings.Replace(sFreeWord, "[", "[[]", 1, -1, CompareMethod.Text);
			}
			if (0 < Strings.InStr(sFreeWord, "*", CompareMethod.Text))
			{
				// Each wildcard character is wrapped in brackets so that LIKE matches it
				// literally; for example, "a*" becomes "a[*]" and "50%" becomes "50[%]".
				sFreeWord = Strings.Replace(sFreeWord, "*", "[*]", 1, -1, CompareMethod.Text);
			}
			if (0 < Strings.InStr(sFreeWord, "?", CompareMethod.Text))
			{
				sFreeWord = Strings.Replace(sFreeWord, "?", "[?]", 1, -1, CompareMethod.Text);
			}
			if (0 < Strings.InStr(sFreeWord, "#", CompareMethod.Text))
			{
				sFreeWord = Strings.Replace(sFreeWord, "#", "[#]", 1, -1, CompareMethod.Text);
			}
			if (0 < Strings.InStr(sFreeWord, "-", CompareMethod.Text))
			{
				sFreeWord = Strings.Replace(sFreeWord, "-", "[-]", 1, -1, CompareMethod.Text);
			}
			if (0 < Strings.InStr(sFreeWord, "%", CompareMethod.Text))
			{
				sFreeWord = Strings.Replace(sFreeWord, "%", "[%]", 1, -1, CompareMethod.Text);
			}
			if (0 < Strings.InStr(sFreeWord, "_", CompareMethod.Text))
			{
				sFreeWord = Strings.Replace(sFreeWord, "_", "[_]", 1, -1, CompareMethod.Text);
			}
			if (0 < Strings.InStr(sFreeWord, "^", CompareMethod.Text))
			{
				// The "^" is not bracketed but replaced by its full-width form, so the search
				// compares against that full-width character.
				sFreeWord = Strings.Replace(sFreeWord, "^", "＾", 1, -1, CompareMethod.Text);
			}
			//*** 検索条件
			switch (iCase)
			{
				//*** 本文
				case 1:
					// Case 1 looks for the text as a substring in any of three MainIndex text
					// columns.
					pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
					                     "MainIndex.MainMemo LIKE '%" + sFreeWord + "%'" +
					                     " OR MainIndex.ExtraMemo LIKE '%" + sFreeWord + "%'" +
					                     " OR MainIndex.SourceText LIKE '%" + sFreeWord + "%'" + ")";
					break;
					//*** 入試情報
				case 2:
					// The FileIndex columns are reachable because MakeBaseSQL inner joins
					// FileIndex on FileID.
					pb_sSQLstringWhere = pb_sSQLstringWhere + "(" +
					                     "FileIndex.NyushiInfo LIKE '%" + sFreeWord + "%'" +
					                     " OR FileIndex.GakubuInfo LIKE '%" + sFreeWord + "%'" +
					                     ")";
					break;
					//*** 出題文
				case 3:
					if (bPhrase) {
						// A quoted phrase is searched as one substring, spaces included.
						pb_sSQLstringWhere = pb_sSQLstringWhere + "MainIndex.ExamText LIKE '%" + sFreeWord + "%'";
					} else {
						// The text is split at single spaces into at most 5 pieces, and the fifth
						// piece keeps the rest of the text, spaces included; two spaces in a row
						// give an empty piece whose LIKE '%%' matches any non-null text.
						string[] words = Strings.Split(sFreeWord, " ", 5, CompareMethod.Text);
						if (1 < words.Length)
						{
							pb_sSQLstringWhere += "(";
							//*** スペースで区切って AND 条件で繋げる
							for (int ii = Information.LBound(words, 1); ii <= Information.UBound(words, 1) - 1; ii++)
							{
								// Every piece except the last is followed by AND, so "a b c"
								// becomes (ExamText LIKE '%a%' AND ExamText LIKE '%b%' AND
								// ExamText LIKE '%c%').
								pb_sSQLstringWhere = pb_sSQLstringWhere + "MainIndex.ExamText LIKE '%" + words[ii] + "%' AND ";
							}
							pb_sSQLstringWhere = pb_sSQLstringWhere + "MainIndex.ExamText LIKE '%" + words[words.Length - 1] + "%'" + ")";
						} else {
							// With a single piece no parentheses are needed, because one LIKE is
							// already a single condition.
							pb_sSQLstringWhere = pb_sSQLstringWhere + "MainIndex.ExamText LIKE '%" + sFreeWord + "%'";
						}
					}
					break;
					//*** 分野指定
				case 4:
					// These aliases must match the names built in MakeBaseSQL, where BunruiIndex
					// joins Bunrui1 and BunruiIndex_1 to BunruiIndex_7 join Bunrui2 to Bunrui8. A
					// record matches when the class name of any of its eight codes contains the
					// text.
					pb_sSQLstringWhere = pb_sSQLstringWhere + "(BunruiIndex.BunruiName LIKE '%" + sFreeWord + "%'" + " OR ";
					pb_sSQLstringWhere = pb_sSQLstringWhere + " BunruiIndex_1.BunruiName LIKE '%" + sFreeWord + "%'" + " OR ";
					pb_sSQLstringWhere = pb_sSQLstringWhere + " BunruiIndex_2.BunruiName LIKE '%" + sFreeWord + "%'" + " OR ";
					pb_sSQLstringWhere = pb_sSQLstringWhere + " BunruiIndex_3.BunruiName LIKE '%" + sFreeWord + "%'" + " OR ";
					pb_sSQLstringWhere = pb_sSQLstringWhere + " BunruiIndex_4.BunruiName LIKE '%" + sFreeWord + "%'" + " OR ";
					pb_sSQLstringWhere = pb_sSQLstringWhere + " BunruiIndex_5.BunruiName LIKE '%" + sFreeWord + "%'" + " OR ";
					pb_sSQLstringWhere = pb_sSQLstringWhere + " BunruiIndex_6.BunruiName LIKE '%" + sFreeWord + "%'" + " OR ";
					pb_sSQLstringWhere = pb_sSQLstringWhere + " BunruiIndex_7.BunruiName LIKE '%" + sFreeWord + "%'" + ")";
					break;
			}
			
			// The full statement is rebuilt so that it includes this condition.
			MakeBaseSQL();
		}
		
		//********************************************************
		//【Method  Name】MakeBaseSQL
		//【Overview   】検索条件(pb_sSQLstringWhere)から検索用のSQL文全体を作る
		//     MainIndex に FileIndex と BunruiIndex(分類1～8)を結合する
		//
		// 引　数（I/OType, ArgType, Description)
		//
		// 返り値：なし
		//********************************************************
		public static void MakeBaseSQL()
		{
			// The inner join keeps only MainIndex rows that have a FileIndex row, while the left
			// join on Bunrui1 keeps rows whose code is empty or has no class name.
			string sFrom = "(MainIndex INNER JOIN FileIndex ON MainIndex.FileID = FileIndex.FileID)" +
			               " LEFT JOIN BunruiIndex ON MainIndex.Bunrui1 = BunruiIndex.BunruiCode";
			//*** Jetの結合は括弧で囲む
			for (int ii = 1; ii <= 7; ii++)
			{
				// Each pass wraps the FROM text built so far in parentheses, because Jet needs
				// nested parentheses to chain several joins. Pass ii=1 joins Bunrui2 to
				// BunruiIndex_1, and so on up to ii=7, which joins Bunrui8 to BunruiIndex_7.
				sFrom = "(" + sFrom + ") LEFT JOIN BunruiIndex AS BunruiIndex_" + ii +
				        " ON MainIndex.Bunrui" + (ii + 1) + " = BunruiIndex_" + ii + ".BunruiCode";
			}
			// The whole statement is replaced. The ORDER BY that follows the condition is the
			// marker SetWhereHistory searches for to find where the condition ends.
			pb_sSQLstring = "SELECT MainIndex.*, FileIndex.* FROM " + sFrom +
			                " WHERE " + pb_sSQLstringWhere + " ORDER BY MainIndex.FileID";
		}
		
		//********************************************************
		//【Method  Name】RollbackSQLHistory
		//【Overview   】SQLの履歴サーチ
		//
		// 引　数（I/OType, ArgType, Description)
		//
		// 返り値：なし
		//********************************************************
		public static void RollbackSQLHistory()
		{
			// The entry is read at pb_iSearchTreeIndex, whereas AddSQLhistory writes at
			// pb_iSearchTreeIndex + 1; an index outside the array throws IndexOutOfRangeException,
			// which is not caught here.
			pb_sSQLstring = pb_sSQLHistory[pb_iSearchTreeIndex];
			// The WHERE part is restored so that later condition builders append to the restored
			// condition and not to the current one.
			SetWhereHistory(pb_sSQLstring);
		}
		
		//********************************************************
		//【Method  Name】AddSQLhistory
		//【Overview   】SQLを履歴として残しておく
		//
		// 引　数（I/OType, ArgType, Description)
		//
		// 返り値：なし
		//********************************************************
		public static void AddSQLhistory()
		{
			//*** 生成されたSQL文を保存
			pb_iSQLHistoryCount = pb_iSearchTreeIndex + 1;
			// The array is resized to pb_iSQLHistoryCount + 1 elements and the existing entries
			// are copied, so any entries beyond the new length are dropped. For example,
			// pb_iSearchTreeIndex 2 gives a count of 3 and a length of 4, and the statement is
			// stored at index 3.
			pb_sSQLHistory = (string[]) Utils.CopyArray(pb_sSQLHistory, new string[pb_iSQLHistoryCount + 1]);
			// The statement saved is the last one built by MakeBaseSQL.
			pb_sSQLHistory[pb_iSQLHistoryCount] = pb_sSQLstring;
		}
		
		//********************************************************
		//【Method  Name】SetWhereHistory
		//【Overview   】SQL文を分類する
		//
		// 引　数（I/OType, ArgType, Description)
		// Input     , String, 検索情報
		//
		// 返り値：なし
		//********************************************************
		public static void SetWhereHistory(string sSql)
		{
			try
			{
				int iStart, iOrder;
				// IndexOf is zero-based while Strings.Mid is one-based, so the extra 1 added to
				// the length of "WHERE" makes iStart point at the space that follows the keyword.
				iStart = sSql.IndexOf("WHERE");
				iStart = iStart + (Strings.Len("WHERE") + 1);
				// LastIndexOf is used so that the word ORDER inside a search term cannot end the
				// cut early, since MakeBaseSQL always puts ORDER BY last.
				iOrder = sSql.LastIndexOf("ORDER");
				// For "... WHERE x=1 ORDER BY ...", the result is " x=1": the cut keeps the space
				// after WHERE and stops before the space in front of ORDER.
				pb_sSQLstringWhere = Strings.Mid(sSql, iStart, iOrder - iStart);
				return;
			}
			catch (Exception ex)
			{
				// If ORDER is missing, the length is negative and Mid throws, and a null sSql
				// throws as well; both are reported in a message box with the error number and
				// description, and pb_sSQLstringWhere is left unchanged.
				ProjectData.SetProjectError(ex);
				MessageBox.Show("(SetWhereHistory)エラー番号：" + Conversions.ToString(Information.Err().Number) + "\r\n" + Information.Err().Description, MSGTTL_ERR);
				ProjectData.ClearProjectError();
			}
		}
	}
}
