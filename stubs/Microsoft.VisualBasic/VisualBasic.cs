// Stand-in for the Visual Basic runtime (Microsoft.VisualBasic.dll), which Debian's Mono ships
// only as a reference assembly with nothing to run. It holds just the members that Xam14H_S calls,
// each written from its callers and VB's documented behaviour; the registry is Mono's own.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.VisualBasic
{
    public enum CompareMethod { Binary = 0, Text = 1 }

    public enum MsgBoxStyle { OkOnly = 0, Exclamation = 48 }

    public enum MsgBoxResult { Ok = 1, Cancel, Abort, Retry, Ignore, Yes, No }

    public sealed class Strings
    {
        public static string Left(string str, int Length)
        {
            if (Length < 0) throw new ArgumentException("Length must be zero or greater.", nameof(Length));
            str = str ?? "";
            return Length >= str.Length ? str : str.Substring(0, Length);
        }

        public static string Right(string str, int Length)
        {
            if (Length < 0) throw new ArgumentException("Length must be zero or greater.", nameof(Length));
            str = str ?? "";
            return Length >= str.Length ? str : str.Substring(str.Length - Length);
        }

        public static int Len(string Expression) => Expression == null ? 0 : Expression.Length;

        public static string Mid(string str, int Start, int Length)
        {
            if (Start <= 0) throw new ArgumentException("Start must be greater than zero.", nameof(Start));
            if (Length < 0) throw new ArgumentException("Length must be zero or greater.", nameof(Length));
            str = str ?? "";
            if (Start > str.Length) return "";
            return str.Substring(Start - 1, Math.Min(Length, str.Length - Start + 1));
        }

        public static int InStr(string String1, string String2, CompareMethod Compare = CompareMethod.Binary)
        {
            if (string.IsNullOrEmpty(String1)) return 0;
            return Find(String1, String2 ?? "", 0, Compare) + 1;
        }

        public static string Replace(string Expression, string Find, string Replacement, int Start = 1, int Count = -1, CompareMethod Compare = CompareMethod.Binary)
        {
            if (Count < -1) throw new ArgumentException("Count must be -1 or greater.", nameof(Count));
            if (Start <= 0) throw new ArgumentException("Start must be greater than zero.", nameof(Start));
            if (string.IsNullOrEmpty(Expression) || Start > Expression.Length) return null;
            string s = Expression.Substring(Start - 1);
            if (string.IsNullOrEmpty(Find) || Count == 0) return s;
            StringBuilder sb = new StringBuilder();
            int from = 0, at;
            while (Count-- != 0 && (at = Strings.Find(s, Find, from, Compare)) >= 0)
            {
                sb.Append(s, from, at - from).Append(Replacement);
                from = at + Find.Length;
            }
            return sb.Append(s, from, s.Length - from).ToString();
        }

        public static string[] Split(string Expression, string Delimiter = " ", int Limit = -1, CompareMethod Compare = CompareMethod.Binary)
        {
            if (string.IsNullOrEmpty(Expression)) return new string[] { "" };
            if (string.IsNullOrEmpty(Delimiter) || Limit == 1) return new string[] { Expression };
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            int from = 0, at;
            while ((Limit <= 0 || parts.Count < Limit - 1) && (at = Find(Expression, Delimiter, from, Compare)) >= 0)
            {
                parts.Add(Expression.Substring(from, at - from));
                from = at + Delimiter.Length;
            }
            parts.Add(Expression.Substring(from));
            return parts.ToArray();
        }

        /// <summary>
        /// Style is passed straight to the .NET ToString, so VB's named formats such as "Short
        /// Date" are not handled here, unlike in the VB runtime.
        /// </summary>
        public static string Format(object Expression, string Style = "")
        {
            if (!string.IsNullOrEmpty(Style) && Expression is IFormattable f) return f.ToString(Style, null);
            return Expression == null ? "" : Convert.ToString(Expression);
        }

        // 0-based position of find in s from start, or -1; Text compares as VB's text compare does
        private static int Find(string s, string find, int start, CompareMethod Compare)
        {
            if (Compare == CompareMethod.Binary) return s.IndexOf(find, start, StringComparison.Ordinal);
            return CultureInfo.CurrentCulture.CompareInfo.IndexOf(s, find, start, TextOptions);
        }

        internal const CompareOptions TextOptions = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;
    }

    public sealed class Information
    {
        public static int UBound(Array Array, int Rank = 1) => Array.GetUpperBound(Rank - 1);

        public static int LBound(Array Array, int Rank = 1) => Array.GetLowerBound(Rank - 1);

        public static ErrObject Err() => CompilerServices.ProjectData.Err;
    }

    public sealed class ErrObject
    {
        internal Exception Exception;

        public int Number
        {
            get
            {
                if (Exception == null) return 0;
                if (Exception is NullReferenceException) return 91;
                if (Exception is InvalidCastException || Exception is FormatException) return 13;
                if (Exception is IndexOutOfRangeException) return 9;
                if (Exception is OverflowException) return 6;
                if (Exception is DivideByZeroException) return 11;
                if (Exception is OutOfMemoryException) return 7;
                if (Exception is System.IO.FileNotFoundException) return 53;
                return 5;
            }
        }

        public string Description => Exception == null ? "" : Exception.Message;
    }

    public sealed class Conversion
    {
        /// <summary>
        /// Unlike VB's Val, this version does not read "&amp;H" or "&amp;O" prefixes: "&amp;H10"
        /// gives 0 here, where VB gives 16.
        /// </summary>
        public static double Val(string InputStr)
        {
            string s = Regex.Replace(InputStr ?? "", "[ \t\n\r]", "");
            Match m = Regex.Match(s, @"^[+-]?(\d+\.?\d*|\.\d+)([eEdD][+-]?\d+)?");
            return m.Success ? double.Parse(m.Value.Replace('d', 'e').Replace('D', 'e'), CultureInfo.InvariantCulture) : 0;
        }
    }

    public sealed class DateAndTime
    {
        public static DateTime Now => DateTime.Now;
    }

    public sealed class Interaction
    {
        public static object IIf(bool Expression, object TruePart, object FalsePart) => Expression ? TruePart : FalsePart;

        public static MsgBoxResult MsgBox(object Prompt, MsgBoxStyle Buttons = MsgBoxStyle.OkOnly, object Title = null)
        {
            string sTitle = Title == null ? Assembly.GetEntryAssembly()?.GetName().Name : CompilerServices.Conversions.ToString(Title);
            return (MsgBoxResult)MessageBox.Show(CompilerServices.Conversions.ToString(Prompt), sTitle,
                (MessageBoxButtons)((int)Buttons & 0x7), (MessageBoxIcon)((int)Buttons & 0x70));
        }
    }
}

namespace Microsoft.VisualBasic.CompilerServices
{
    public sealed class Conversions
    {
        public static string ToString(object Value) => Value == null ? null : Convert.ToString(Value);

        public static bool ToBoolean(object Value)
        {
            if (Value is string s)
            {
                if (bool.TryParse(s.Trim(), out bool b)) return b;
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out double d)) return d != 0;
                throw new InvalidCastException("Conversion from string \"" + s + "\" to type 'Boolean' is not valid.");
            }
            return Value != null && Convert.ToBoolean(Value);
        }

        /// <summary>
        /// A non-numeric string such as "x" throws FormatException here, whereas VB's
        /// Conversions.ToInteger throws InvalidCastException.
        /// </summary>
        public static int ToInteger(object Value) => Convert.ToInt32(Convert.ToDouble(Value));

        public static DateTime ToDate(string Value)
        {
            if (DateTime.TryParse(Value, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out DateTime d)) return d;
            throw new InvalidCastException("Conversion from string \"" + Value + "\" to type 'Date' is not valid.");
        }
    }

    public sealed class Operators
    {
        public static int CompareString(string Left, string Right, bool TextCompare)
        {
            int i = TextCompare ? CultureInfo.CurrentCulture.CompareInfo.Compare(Left ?? "", Right ?? "", Strings.TextOptions)
                                : string.CompareOrdinal(Left ?? "", Right ?? "");
            return Math.Sign(i);
        }

        public static object ConcatenateObject(object Left, object Right) => Conversions.ToString(Left) + Conversions.ToString(Right);
    }

    public sealed class ProjectData
    {
        internal static readonly ErrObject Err = new ErrObject();

        public static void SetProjectError(Exception ex) => Err.Exception = ex;

        public static void ClearProjectError() => Err.Exception = null;
    }

    public sealed class Utils
    {
        public static Array CopyArray(Array arySrc, Array aryDest)
        {
            if (arySrc != null) Array.Copy(arySrc, aryDest, Math.Min(arySrc.Length, aryDest.Length));
            return aryDest;
        }
    }
}

namespace Microsoft.VisualBasic.Devices
{
    public class Computer
    {
        public MyServices.RegistryProxy Registry { get; } = new MyServices.RegistryProxy();
    }
}

namespace Microsoft.VisualBasic.MyServices
{
    public class RegistryProxy
    {
        // Nothing when the key itself is missing, as on Windows (Mono's Registry.GetValue gives the default)
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            // Any root other than HKEY_LOCAL_MACHINE is treated as HKEY_CURRENT_USER here. VB's
            // registry access reads other roots such as HKEY_CLASSES_ROOT, and rejects an unknown
            // root name.
            Microsoft.Win32.RegistryKey hive = keyName.StartsWith("HKEY_LOCAL_MACHINE\\") ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser;
            using (Microsoft.Win32.RegistryKey key = hive.OpenSubKey(keyName.Substring(keyName.IndexOf('\\') + 1)))
                return key?.GetValue(valueName, defaultValue);
        }

        public void SetValue(string keyName, string valueName, object value) => Microsoft.Win32.Registry.SetValue(keyName, valueName, value);
    }
}
