// Stand-in for the obfuscator's hidden string table of the 008 forms (control names, resource
// keys, one culture name). The strings stay hidden: every entry answers "", so controls get no
// name, ApplyResources finds nothing (the .resx are missing too) and the culture is the invariant one.
namespace ElmeVex
{
    static class ConstantStrings
    {
        public static string GetTextAt0Len12() { return ""; }
        public static string GetTextAt1020Len24() { return ""; }
        public static string GetTextAt108Len20() { return ""; }
        public static string GetTextAt128Len18() { return ""; }
        public static string GetTextAt12Len28() { return ""; }
        public static string GetTextAt146Len10() { return ""; }
        public static string GetTextAt156Len12() { return ""; }
        public static string GetTextAt172Len18() { return ""; }
        public static string GetTextAt198Len32() { return ""; }
        public static string GetTextAt230Len20() { return ""; }
        public static string GetTextAt250Len28() { return ""; }
        public static string GetTextAt278Len34() { return ""; }
        public static string GetTextAt312Len38() { return ""; }
        public static string GetTextAt350Len32() { return ""; }
        public static string GetTextAt382Len10() { return ""; }
        public static string GetTextAt402Len30() { return ""; }
        public static string GetTextAt40Len38() { return ""; }
        public static string GetTextAt432Len20() { return ""; }
        public static string GetTextAt482Len18() { return ""; }
        public static string GetTextAt506Len12() { return ""; }
        public static string GetTextAt518Len12() { return ""; }
        public static string GetTextAt530Len36() { return ""; }
        public static string GetTextAt566Len22() { return ""; }
        public static string GetTextAt588Len46() { return ""; }
        public static string GetTextAt634Len44() { return ""; }
        public static string GetTextAt678Len42() { return ""; }
        public static string GetTextAt720Len18() { return ""; }
        public static string GetTextAt738Len32() { return ""; }
        public static string GetTextAt770Len32() { return ""; }
        public static string GetTextAt78Len30() { return ""; }
        public static string GetTextAt802Len12() { return ""; }
        public static string GetTextAt814Len42() { return ""; }
        public static string GetTextAt856Len18() { return ""; }
        public static string GetTextAt874Len12() { return ""; }
        public static string GetTextAt886Len20() { return ""; }
        public static string GetTextAt906Len18() { return ""; }
        public static string GetTextAt924Len16() { return ""; }
        public static string GetTextAt940Len30() { return ""; }
        public static string GetTextAt970Len12() { return ""; }
        public static string GetTextAt982Len38() { return ""; }
    }
}
