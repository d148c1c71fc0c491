/*
 * Small extension helpers: a deep copy through serialization, page selection on queries, distinct
 * by a selected key, and flattening an exception chain. Distinct relies on the private
 * GenericComparer, which compares and hashes the selected keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Infrastructure
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// performs a deep-clone using the DataContractSerializer.
        /// </summary>
        public static T DeepClone<T>(this T source)
        {
            // The serializer is built for the static type T, so the object and everything it
            // references must be serializable by DataContractSerializer under that type.
            var dcs = new DataContractSerializer(typeof(T));
            using (var ms = new System.IO.MemoryStream())
            {
                dcs.WriteObject(ms, source);
                // Writing leaves the position at the end; rewinding lets ReadObject start from the
                // first byte.
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                return (T)dcs.ReadObject(ms);
            }
        }

        /// <summary>
        /// Implements paging capability on a IQueryable collection
        /// </summary>
        public static IQueryable<T> ToPagedQuery<T>(this IQueryable<T> query, int pageSize, int pageNumber)
        {
            // pageNumber starts at 1: pageSize 20 and pageNumber 3 skip 40 items and take items 41
            // to 60.
            return query.Skip(pageSize * (pageNumber - 1)).Take(pageSize);
        }

        /// <summary>
        /// Returns distinct elements from a sequence by using a specified 
        /// rule chech if the value is unique
        /// </summary>
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source, Func<T, object> uniqueCheckerMethod)
        {
            // Items whose keys are equal by Equals count as duplicates, and the first of each is
            // kept.
            return source.Distinct(new GenericComparer<T>(uniqueCheckerMethod));
        }

        public static IEnumerable<Exception> GetListOfMyselfAndInnerExceptions(this Exception ex)
        {
            // Outermost exception first: ex wrapping a, which wraps b, gives ex, a, b. Only
            // InnerException is followed, so an AggregateException adds just its first inner
            // exception.
            var exceptionList = new List<Exception> { ex };
            for (var innerException = ex; innerException.InnerException != null; innerException = innerException.InnerException)
            {
                exceptionList.Add(innerException.InnerException);
            }
            return exceptionList;
        }

        #region Private Class

        private class GenericComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, object> _UniqueCheckerMethod;
            public GenericComparer(Func<T, object> uniqueCheckerMethod)
            {
                this._UniqueCheckerMethod = uniqueCheckerMethod;
            }
            bool IEqualityComparer<T>.Equals(T x, T y)
            {
                // The key selector must not return null, since Equals is called on its result.
                return _UniqueCheckerMethod.Invoke(x).Equals(_UniqueCheckerMethod.Invoke(y));
            }
            int IEqualityComparer<T>.GetHashCode(T obj)
            {
                return _UniqueCheckerMethod.Invoke(obj).GetHashCode();
            }
        }

        #endregion
    }
}
