using be.cyladex.nbtbase.csv.annotations;
using be.cyladex.nbtfile.users;

namespace be.cyladex.nbtfile.csv
{
    /// <summary>
    /// This class represents a csv user entry
    /// It is used to import users from csv files to .nbt files
    /// </summary>
    public class UserCsv
    {
        /// <summary>
        /// Position values fix the column order. The importer pairs these properties with User
        /// properties by sorting both on Position, so the indexes must line up with User's.
        /// </summary>
        [Position(0)] 
        public string Name { get; set; }
        [Position(1)] 
        public string ProximityTag { get; set; }
        [Position(2)] 
        public string ProximityCard { get; set; }
        [Position(3)] 
        public string GroupId { get; set; }
        /// <summary>
        /// All columns are kept as raw strings; the importer converts them to the User property
        /// types.
        /// </summary>
        [Position(4)] 
        public string AllowAccessLogging { get; set; }
        [Position(5)] 
        public string Email { get; set; }
        [Position(6)] 
        public string CloudRole { get; set; }
        [Position(7)] 
        public string IsSystemIntegrator { get; set; }
    }
}
