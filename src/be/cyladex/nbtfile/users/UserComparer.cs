/*
 * Orders UserModel rows for sorting. Null models sort first, then the rows are ordered by a
 * proximity number or by any UserModel property found through a descriptor, with the user name as
 * tie-breaker and fallback. The constructor picks the mode, Compare guards against null models,
 * and CompareModels switches on the mode. CompareModels catches every exception, so any value it
 * cannot compare falls back to name order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace be.cyladex.nbtfile.users
{
    public class UserComparer : IComparer<UserModel>
    {
        UserPropertyColumnIndex mIndex;
        PropertyDescriptor prop;
        string mPropertyName = null;

        public UserComparer(UserPropertyColumnIndex index)
        {
            this.mIndex = index;
        }

        public UserComparer(PropertyDescriptor prop)
        {
            this.prop = prop;
            this.mIndex = UserPropertyColumnIndex.Generic;
        }

        public UserComparer(string propertyName)
        {
            this.mIndex = UserPropertyColumnIndex.Generic;
            this.mPropertyName = propertyName;
            this.prop = TypeDescriptor.GetProperties(typeof(UserModel))[propertyName];
        }

        public int Compare(UserModel x, UserModel y)
        {
            if (x == null && y == null)
                return 0;

            // A null model comes first, e.g. (null, model) gives -1.
            if (x == null)
                return -1;

            if (y == null)
                return 1;
            return CompareModels(x, y);
        }

        private int CompareModels(UserModel x, UserModel y)
        {
            try
            {
                switch (mIndex)
                {
                    case UserPropertyColumnIndex.Generic:
                        // A null descriptor, as from an unknown property name, goes straight to
                        // name order.
                        if (prop != null)
                        {
                            // When both values are null, CompareForNull throws and the catch below
                            // compares names. A value that is not IComparable also ends there
                            // through the failed cast.
                            int result = CompareNullSafe((IComparable)prop.GetValue(x), prop.GetValue(y));

                            if (result != 0) return result;
                        }

                        return x.Name.CompareTo(y.Name);
                    case UserPropertyColumnIndex.ProximityCard:
                        // Equal card numbers return 0 with no name tie-break. Both null throws and
                        // ends in name order. Cards 5 and null give 1.
                        return Compare(x.GetUser().ProximityCard, y.GetUser().ProximityCard);
                    case UserPropertyColumnIndex.ProximityTag:
                        return Compare(x.GetUser().ProximityTag, y.GetUser().ProximityTag);
                }
            }
            catch (Exception)
            {
                //ignore exception and continue with the name
            }
            return x.Name.CompareTo(y.Name);
        }

        private class UncomparableException : Exception
        {

            public UncomparableException() : base()
            {
            }
        }

        private int CompareForNull(object x, object y)
        {
            if (x == null && y == null)
            {
                // Throwing here makes CompareModels fall back to name order when neither side has
                // a value.
                throw new UncomparableException();
            }

            if (x == null)
                return -1;

            if (y == null)
                return 1;

            // 0 means both sides are present, not that they are equal; callers then do the real
            // comparison.
            return 0;
        }

        private int CompareNullSafe(IComparable x, object y)
        {
            int result = CompareForNull(x, y);
            if (0 == result)
            {
                return x.CompareTo(y);
            }
            return result;
        }

        private int Compare(uint? x, uint? y)
        {
            int result = CompareForNull(x, y);
            if (0 == result)
            {
                return ((uint)x).CompareTo(((uint)y));
            }
            return result;
        }
    }
}
