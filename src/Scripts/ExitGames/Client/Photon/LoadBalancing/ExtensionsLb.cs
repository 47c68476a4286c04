// ----------------------------------------------------------------------------
// <summary>
//   Loadbalancer specific extensions for common classes.
// </summary>
// ----------------------------------------------------------------------------

namespace ExitGames.Client.Photon.LoadBalancing
{
    using System.Collections;


    /// <summary>
    /// Class for Extension methods. Contains util functions for the client lib.
    /// </summary>
    /// <remarks>
    /// This class is sealed.
    /// </remarks>
    public static class Extensions
    {
        /// <summary>
        /// Merges all keys from addHash into the target. Adds new keys and updates the values of existing keys in target.
        /// </summary>
        /// <param name="target">The IDictionary to update.</param>
        /// <param name="addHash">The IDictionary containing data to merge into target.</param>
        public static void Merge(this System.Collections.IDictionary target, System.Collections.IDictionary addHash)
        {
            if (addHash == null || target.Equals(addHash))
            {
                return;
            }

            foreach (object key in addHash.Keys)
            {
                target[key] = addHash[key];
            }
        }

        /// <summary>
        /// Merges all keys of type string from addHash into the target. Adds new keys and updates values of existing keys in target.
        /// </summary>
        /// <param name="target">The IDictionary to update.</param>
        /// <param name="addHash">The IDictionary containing string-typed keys with data to merge into target.</param>
        public static void MergeStringKeys(this System.Collections.IDictionary target, System.Collections.IDictionary addHash)
        {
            if (addHash == null || target.Equals(addHash))
            {
                return;
            }

            foreach (object key in addHash.Keys)
            {
                // only merge keys of type string
                if (key is string)
                {
                    target[key] = addHash[key];
                }
            }
        }

        /// <summary>
        /// Creates a new Hashtable with all string-typed keys of the original.
        /// </summary>
        public static Hashtable StripToStringKeys(this System.Collections.IDictionary original)
        {
            Hashtable target = new Hashtable();
            foreach (object key in original.Keys)
            {
                if (key is string)
                {
                    target[key] = original[key];
                }
            }

            return target;
        }

        /// <summary>
        /// Removes all keys with null-reference as value. Changes the original IDictionary!
        /// </summary>
        public static void StripKeysWithNullValues(this System.Collections.IDictionary original)
        {
            object[] keys = new object[original.Count];
            original.Keys.CopyTo(keys, 0);
            foreach (object key in keys)
            {
                if (original[key] == null)
                {
                    original.Remove(key);
                }
            }
        }

        /// <summary>
        /// Checks if an int-array contains a certain value.
        /// </summary>
        public static bool Contains(this int[] target, int nr)
        {
            if (target == null)
            {
                return false;
            }

            for (int index = 0; index < target.Length; index++)
            {
                if (target[index] == nr)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
