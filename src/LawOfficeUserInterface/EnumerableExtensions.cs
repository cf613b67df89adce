using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LawOfficeUserInterface
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Returns a reference to an empty collection if the given collection is <c>null</c>
        /// </summary>
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> collection)
        {
            return collection ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Returns whether the given collection is <c>null</c> or empty
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            // Any() starts enumerating, so a deferred query runs up to its first element.
            return collection == null || !collection.Any();
        }

        ///<summary>
        /// Performs an Enumerable Conversion from base elements to new elements of Derived Type
        ///</summary>
        ///<typeparam name="T">Type to convert from (ElementType must be equal or inherit from TBase type)</typeparam>
        ///<typeparam name="TDerived">Type to convert to (must inherit from TBase type, must have a default constructor, and special conversions options)</typeparam>
        ///<param name="collection">Collection of T</param>
        ///<param name="bindingFlags">Options for setting type properties</param>
        ///<param name="propertiesToIgnore">Properties to Ignore in conversion</param>
        ///<returns>A collection of TDerived converted from T</returns>
        ///<exception cref="ArgumentNullException">If <i>tBase</i> is null.</exception>
        public static IEnumerable<TDerived> ToDerived<T, TDerived>(this IEnumerable<T> collection, BindingFlags bindingFlags,
            ICollection<string> propertiesToIgnore, Func<TDerived, T, TDerived> fAfterProcess)
            where TDerived : T, new()
        {
            if (collection == null)
                throw new ArgumentNullException("tBase");

            // Getters and setters are looked up among non-public members only when the flags ask
            // for NonPublic.
            bool allowNonPublic = (bindingFlags & BindingFlags.NonPublic) == BindingFlags.NonPublic;
            // For arrays the runtime element type is used, so properties declared on a more
            // derived element type are read too. Other collections use T. This query is evaluated
            // again for every element.
            var properties =
                (collection.GetType().GetElementType() ?? typeof(T)).GetProperties(bindingFlags)
                    .Where(propBase => propertiesToIgnore == null || !propertiesToIgnore.Contains(propBase.Name))
                    .Where(propBase => propBase.GetGetMethod(allowNonPublic) != null);

            // The conversion runs at once into a list rather than lazily, and a null collection
            // has already thrown above.
            List<TDerived> result = new List<TDerived>();
            foreach (var tBase in collection)
            {
                TDerived tDerived = new TDerived();
                foreach (PropertyInfo propBase in properties)
                {
                    // A property is copied only when TDerived has one with the same name and
                    // exactly the same type, with a setter and no index parameters. Values are
                    // assigned as they are, so reference-type values are shared between source and
                    // result.
                    PropertyInfo propDerived = typeof(TDerived).GetProperty(propBase.Name, bindingFlags, null, propBase.PropertyType, new Type[0],
                                                                            null);
                    if (propDerived != null && propDerived.GetSetMethod(allowNonPublic) != null && propBase.GetIndexParameters().Length == 0 &&
                        propDerived.GetIndexParameters().Length == 0)
                        propDerived.SetValue(tDerived, propBase.GetValue(tBase, null), null);
                }

                // The callback's return value replaces the converted item, so the callback may
                // return a different instance.
                if (fAfterProcess != null)
                {
                    tDerived = fAfterProcess(tDerived, tBase);
                }

                result.Add(tDerived);
            }

            return result;
        }

        ///<summary>
        /// Performs an Enumerable Conversion from base elements to new elements of Derived Type
        ///</summary>
        ///<typeparam name="T">Type to convert from (ElementType must be equal or inherit from TBase type)</typeparam>
        ///<typeparam name="TDerived">Type to convert to (must inherit from TBase type, must have a default constructor, and special conversions options)</typeparam>
        ///<param name="collection">Collection of T</param>
        ///<returns>A collection of TDerived converted from T</returns>
        ///<exception cref="ArgumentNullException">If <i>tBase</i> is null.</exception>
        public static IEnumerable<TDerived> ToDerived<T, TDerived>(this IEnumerable<T> collection)
            where TDerived : T, new()
        {
            // The default flags include non-public instance properties, so private properties with
            // getters and setters are copied as well.
            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return collection.ToDerived<T, TDerived>(bindingFlags);
        }

        ///<summary>
        /// Performs an Enumerable Conversion from base elements to new elements of Derived Type
        ///</summary>
        ///<typeparam name="T">Type to convert from (ElementType must be equal or inherit from TBase type)</typeparam>
        ///<typeparam name="TDerived">Type to convert to (must inherit from TBase type, must have a default constructor, and special conversions options)</typeparam>
        ///<param name="collection">Collection of T</param>
        ///<param name="propertiesToIgnore">Properties to Ignore in conversion</param>
        ///<returns>A collection of TDerived converted from T</returns>
        ///<exception cref="ArgumentNullException">If <i>tBase</i> is null.</exception>
        public static IEnumerable<TDerived> ToDerived<T, TDerived>(this IEnumerable<T> collection, ICollection<string> propertiesToIgnore)
            where TDerived : T, new()
        {
            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return collection.ToDerived<T, TDerived>(bindingFlags, propertiesToIgnore, null);
        }

        ///<summary>
        /// Performs an Enumerable Conversion from base elements to new elements of Derived Type
        ///</summary>
        ///<typeparam name="T">Type to convert from (ElementType must be equal or inherit from TBase type)</typeparam>
        ///<typeparam name="TDerived">Type to convert to (must inherit from TBase type, must have a default constructor, and special conversions options)</typeparam>
        ///<param name="collection">Collection of T</param>
        ///<param name="propertiesToIgnore">Properties to Ignore in conversion</param>
        ///<param name="fAfterProcess">Method to execute after conversion has done</param>
        ///<returns>A collection of TDerived converted from T</returns>
        ///<exception cref="ArgumentNullException">If <i>tBase</i> is null.</exception>
        public static IEnumerable<TDerived> ToDerived<T, TDerived>(this IEnumerable<T> collection, ICollection<string> propertiesToIgnore, Func<TDerived, T, TDerived> fAfterProcess)
            where TDerived : T, new()
        {
            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return collection.ToDerived(bindingFlags, propertiesToIgnore, fAfterProcess);
        }

        ///<summary>
        /// Performs an Enumerable Conversion from base elements to new elements of Derived Type
        ///</summary>
        ///<typeparam name="T">Type to convert from (ElementType must be equal or inherit from TBase type)</typeparam>
        ///<typeparam name="TDerived">Type to convert to (must inherit from TBase type, must have a default constructor, and special conversions options)</typeparam>
        ///<param name="collection">Collection of T</param>
        ///<param name="bindingFlags">Options for setting type properties</param>
        ///<returns>A collection of TDerived converted from T</returns>
        ///<exception cref="ArgumentNullException">If <i>tBase</i> is null.</exception>
        public static IEnumerable<TDerived> ToDerived<T, TDerived>(this IEnumerable<T> collection, BindingFlags bindingFlags)
            where TDerived : T, new()
        {
            return collection.ToDerived<T, TDerived>(bindingFlags, null, null);
        }

        public static byte[] Unzip(this byte[] zip)
        {
            // Only the first entry of the zip is returned, read with a 4 KiB buffer.
            return TORMETO.LawOfficeUserInterfaceAutoUpdater.Helpers.SharpZipHelper.Unzip(zip);
        }

        public static byte[] Unzip(this byte[] zip, int sizeBuffer)
        {
            // sizeBuffer is the length in bytes of the copy buffer.
            return TORMETO.LawOfficeUserInterfaceAutoUpdater.Helpers.SharpZipHelper.Unzip(sizeBuffer, zip);
        }
    }
}
