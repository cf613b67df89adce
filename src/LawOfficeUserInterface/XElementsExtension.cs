/*
 * Reads XML elements with fallbacks: a missing element yields a default, and element text is
 * converted to T, returning the default when conversion fails.
 */
namespace LawOfficeUserInterface
{
    public static class XElementsExtension
    {
        public static System.Xml.Linq.XElement NullIfEmpty(this System.Xml.Linq.XElement element,
            string defaultValue)
        {
            // A null element becomes a new element holding defaultValue as its text.
            return element ?? new System.Xml.Linq.XElement("elment", defaultValue);
        }

        public static T DefaultIfEmptyOrNull<T>(this System.Xml.Linq.XElement element,
            T defaultValue)
        {
            return element.NullIfEmpty<T>(defaultValue);
        }

        public static T NullIfEmpty<T>(this System.Xml.Linq.XElement element, object defValue)
        {
            if (element == null || element.Value == null)
            {
                return (T)defValue;
            }
            try
            {
                return (T)System.Convert.ChangeType(element.Value, typeof(T));
            }
            catch
            {
                // Any conversion failure returns defValue, which must itself cast to T.
                return (T)defValue;
            }
        }
    }
}
