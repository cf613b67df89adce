/*
 * Gathers general extension helpers: setting or resetting properties to their declared defaults,
 * null-aware checks over collections, indexed iteration, a fixed-point combinator used to walk
 * hierarchies recursively, and joining items into a delimited string. The two default-value
 * helpers build a delegate for each type on first use. They store it in a static dictionary keyed
 * by the runtime type and reuse it for every later object of that type. Traverse depends on Y to
 * call its own lambda for each item's children.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel;

namespace LawOfficeUserInterface
{
    public static class Extensions
    {
        /// <summary>
        /// Both caches are keyed by exact runtime type, so a derived type gets its own entry.
        /// Entries are added once and never replaced.
        /// </summary>
        private static Dictionary<Type, Action<object>> _typesInitializers = new Dictionary<Type, Action<object>>();
        private static Dictionary<Type, Action<object>> _typesResetters = new Dictionary<Type, Action<object>>();

        #region DefaultValues
        public static void ApplyDefaultValues(this object _this)
        {
            Action<object> typeInitializer;

            if (!_typesInitializers.TryGetValue(_this.GetType(), out typeInitializer))
            {
                // The empty lambda gives += a delegate to combine onto, so a type with no
                // defaulted properties still caches a no-op.
                typeInitializer = (o) =>
                {
                };

                var paramExp = Expression.Parameter(typeof(object), "this");
                PropertyInfo[] properties = _this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (PropertyInfo prop in properties)
                {
                    // Only a public setter can be called here; a property with a non-public
                    // setter keeps its value.
                    if (prop.GetSetMethod() != null)
                    {
                        var attrs =
                           prop.GetCustomAttributes(typeof(DefaultValueAttribute), false)
                           as DefaultValueAttribute[];

                        if (attrs != null && attrs.Length > 0 && attrs[0] != null)
                        {
                            // Compiles ((Type)this).set_Prop((PropType)defaultValue) for each
                            // property that has a public setter and a DefaultValueAttribute
                            // declared on it. Each setter call is chained into the type's
                            // delegate, so later calls run the setters without reflection lookups.
                            var constant = Expression.Convert(Expression.Constant(attrs[0].Value), prop.PropertyType);
                            if (constant != null)
                            {
                                var exp = Expression.Lambda<Action<object>>(
                                    Expression.Call(Expression.TypeAs(paramExp, _this.GetType()), prop.GetSetMethod(), constant), paramExp);
                                typeInitializer += exp.Compile();
                            }
                        }
                    }
                }
                _typesInitializers.Add(_this.GetType(), typeInitializer);
            }

            typeInitializer(_this);
        }

        public static void ResetDefaultValues(this object _this)
        {
            Action<object> typeResetter;

            if (!_typesResetters.TryGetValue(_this.GetType(), out typeResetter))
            {
                typeResetter = (o) =>
                {
                };

                // Descriptors are taken from the first instance seen and reused for the whole
                // type. Each captured descriptor checks CanResetValue against the object passed in
                // at call time.
                PropertyDescriptorCollection collection = TypeDescriptor.GetProperties(_this);
                foreach (PropertyDescriptor info in collection)
                {
                    typeResetter += (o) => { if (info.CanResetValue(o)) info.ResetValue(o); };
                }
                _typesResetters.Add(_this.GetType(), typeResetter);
            }

            typeResetter(_this);
        }
        #endregion

        #region Enumerable
        public static bool ContainsOnlyEmpty<TSource>(this IEnumerable<TSource> source)
        {
            // A null source gives false, while an empty one gives true because All holds when
            // there are no items; { null, null } gives true.
            return source != null ? source.All(t => t == null) : false;
        }

        public static bool ContainsNonEmpty<TSource>(this IEnumerable<TSource> source)
        {
            return source != null ? source.Any(t => t != null) : false;
        }

        public static bool NotEmpty(this object obj)
        {
            // Checks run in this order, so anything implementing ICollection is measured by Count
            // first. Any other non-null object counts as non-empty when its ToString is non-empty:
            // "" gives false and 0 gives true.
            if (obj != null && obj is ICollection)
            {
                return ((ICollection)obj).Count > 0;
            }
            else if (obj != null && obj is IDictionary)
            {
                return ((IDictionary)obj).Keys.Count > 0;
            }
            else if (obj != null && obj is Array)
            {
                return ((Array)obj).Length > 0;
            }
            else
            {
                return obj != null &&
                    !String.IsNullOrEmpty(obj.ToString());
            }
        }

        public static IList<T> Clone<T>(this IList<T> listToClone) where T : ICloneable
        {
            // Returns a new list of clones cast back to T; a null element throws when its Clone is
            // called.
            return listToClone.Select(item => (T)item.Clone()).ToList();
        }

        public static void Iterate<T>(this IEnumerable<T> enumerable, Action<T> callback)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException("enumerable");
            }
            enumerable.IterateHelper(((x, i) => callback(x)));
        }

        public static void Iterate<T>(this IEnumerable<T> enumerable, Action<T, int> callback)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException("enumerable");
            }
            enumerable.IterateHelper(callback);
        }

        private static void IterateHelper<T>(this IEnumerable<T> enumerable,
            Action<T, int> callback)
        {
            // The index starts at 0 and rises by one per element, in enumeration order.
            var index = 0;
            foreach (var cur in enumerable)
            {
                callback(cur, index);
                ++index;
            }
        }
        #endregion

        #region Recursive Collection
        /// <summary>
        /// Permite a execução de funções recursivas em lambdas.
        /// </summary>
        /// <example>
        /// <code>
        /// 
        /// //Elevar um número ao fatorial:
        /// var elevaAoFatorial = Extensions.Y<int, int>(f => x => x == 0 ? 1 : x * f(x - 1));
        /// 
        /// var valor = elevaAoFatorial(5); //valor = 120;
        /// 
        /// // ou
        /// 
        /// //Transformar um Enumerable em um âmbito recursivo
        /// var query = from.. in base
        /// select ..
        /// .....
        /// .Traverse(i => true);
        /// 
        /// </code>
        /// </example>
        /// <typeparam name="A">Tipo do dominio.</typeparam>
        /// <typeparam name="R">Tipo da imagem.</typeparam>
        /// <param name="f">Função que possui a recursividade.</param>
        /// <returns></returns>
        public static Func<A, R> Y<A, R>(Func<Func<A, R>, Func<A, R>> f)
        {
            // The named delegate Recursive lets a lambda take itself as an argument. rec(rec)
            // yields a function that, on each call, hands f a fresh r(r) as the recursive step.
            Recursive<A, R> rec = r => a => f(r(r))(a);
            return rec(rec);
        }
        private delegate Func<A, R> Recursive<A, R>(Recursive<A, R> r);

        #region Recursive Enumerable
        // Percorre TODOS os níveis de uma coleção, INCLUINDO o nivel raiz.
        public static IEnumerable<T> Traverse<T>(this IEnumerable<T> source,
            Func<T, bool> predicate)
            where T: IHierarchical<T>
        {
            // Eagerly returns every item at this level that passes the predicate, then, for each
            // item in turn, all of its matching descendants. An item that fails is left out, but
            // its children are still visited. For roots A (with child B) and C, all passing, the
            // result is A, C, B.
            return Y((Func<IEnumerable<T>, IEnumerable<T>> f) => (items) =>
            {
                var c = new List<T>(items.Where(predicate));
                c.AddRange(items.SelectMany<T, T>(i => f(i.Children)));
                return c;
            })(source);
        }
        #endregion
        #endregion

        #region String
        /// <summary>
        /// Each char overload converts the delimiter to a string; the IEnumerable overload first
        /// copies the sequence into a List.
        /// </summary>
        public static string ToString<T>(this List<T> list, char delimiter)
        {
            return ToString(list, delimiter.ToString());
        }
        public static string ToString<T>(this IEnumerable<T> enumerable, char delimiter)
        {
            return ToString(enumerable.ToList(), delimiter.ToString());
        }
        public static string ToString<T>(this List<T> list, string delimiter)
        {
            // An empty list yields "". Otherwise the items are joined by calling ToString on each,
            // so [1, 2, 3] with "," gives "1,2,3", and a null item throws.
            if (list.Count > 0)
            {
                var result = list[0].ToString();
                for (var i = 1; i < list.Count; i++)
                {
                    result += delimiter + list[i].ToString();
                }
                return result;
            }
            return "";
        }
        #endregion
    }
}
