/*
 * Returns string.Empty for a null string, else the string itself.
 */
namespace LawOfficeUserInterface
{
    public static class StringExtensions
    {
        public static string EmptyIfNull(this string instance)
        {
            return instance ?? string.Empty;
        }
    }
}
