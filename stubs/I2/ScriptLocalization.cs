// Stand-in for I2.Loc.ScriptLocalization: there are no translations, so a term gives itself (as I2 does for a term it has no text for).
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string Term) { return Term; }
    }
}
