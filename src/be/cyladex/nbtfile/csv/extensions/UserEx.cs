/*
 * Converts between users and UserCsv rows by reflection. Properties on each side are sorted by
 * their Position attribute, and the i-th property of one type is paired with the i-th of the
 * other. A semicolon-separated line can also be parsed into a UserCsv.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using be.cyladex.nbtbase.csv.annotations;
using be.cyladex.nbtfile.users;

namespace be.cyladex.nbtfile.csv.extensions
{
    public static class UserEx
    {
        public static UserCsv ToUserCsv(this User user)
        {
            // Every public property here must carry a Position attribute, or First throws. The
            // sorted order is the column order.
            List<PropertyInfo> attribsUserCsv =
                typeof(UserCsv).GetProperties().OrderBy(propInfo => propInfo.GetCustomAttributes(typeof(Position), false).OfType<Position>().First().PositionValue).ToList();
            UserCsv userCsv = new UserCsv();
            List<PropertyInfo> attribsUser = user.GetType().GetProperties().OrderBy(propInfo => propInfo.GetCustomAttributes(typeof(Position), false).OfType<Position>().First().PositionValue).ToList();

            // User must have at least as many positioned properties as UserCsv, in the matching
            // order. Each value is copied as its ToString text, and null values leave the target
            // property unset.
            for (int i = 0; i < attribsUserCsv.Count(); i++)
            {
                if (attribsUser[i].GetValue(user) != null)
                    userCsv.GetType().GetProperty(attribsUserCsv[i].Name).SetValue(userCsv, attribsUser[i].GetValue(user).ToString());
            }
            return userCsv;
        }

        public static UserCsv FromCsvToUserCsv(this string user)
        {
            if (string.IsNullOrEmpty(user)) throw new ArgumentException("Invallid or empty line encountered in CSV file.");
            List<PropertyInfo> attribs = typeof(UserCsv).GetProperties().OrderBy(propInfo => propInfo.GetCustomAttributes(typeof(Position), false).OfType<Position>().First().PositionValue).ToList();
            // Capping the split at the property count keeps any extra semicolons inside the last
            // field. With three properties, "a;b;c;d" gives "a", "b" and "c;d". A line with fewer
            // fields than properties throws when the loop indexes past the end.
            List<string> entity = user.Split(new[] { ';' }, attribs.Count()).ToList();
            UserCsv userCsv = new UserCsv();
            for (int i = 0; i < attribs.Count(); i++)
                userCsv.GetType().GetProperty(attribs[i].Name).SetValue(userCsv, entity[i]);
            return userCsv;

        }
    }
}
