/*
 * Holds three speed settings, each pairing a fixed label with an editable value, and saves or
 * loads the editable values through a small ASCII file in a given directory. WriteToFile writes a
 * marker line, three "s;key;value" lines and the marker again. ReadFromFile reads those lines
 * back, using the key to pick a position in the table, and then deletes the file. Both methods
 * rely on the entry order the constructor sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace be.cyladex.nbtfile.Mitsubishi
{
    public class MitsubishiSpeedObject
    {
        public string mTTSpeed { get; set; }
        public string mMitsubishi { get; set; }

        public MitsubishiSpeedObject(string tt, string mitsu)
        {
            mTTSpeed = tt;
            mMitsubishi = mitsu;
        }
    }

    public class MitsubishiSpeedTable
    {
        /// <summary>
        /// Order matters: both file methods address entries by position 0, 1 and 2, never by
        /// mTTSpeed.
        /// </summary>
        public List<MitsubishiSpeedObject> mSpeedTable { get; set; } 

        public MitsubishiSpeedTable()
        {
            mSpeedTable = new List<MitsubishiSpeedObject>();
            mSpeedTable.Add(new MitsubishiSpeedObject("LOW", "LOW"));
            mSpeedTable.Add(new MitsubishiSpeedObject("MEDIUM", "MID2"));
            mSpeedTable.Add(new MitsubishiSpeedObject("HIGH", "HIGH"));
        }

        internal bool WriteToFile(string dir)
        {
            try
            {
                // Passing false overwrites any existing file instead of appending to it.
                StreamWriter outfile = new StreamWriter(dir + "\\mitsubishi.ini", false, System.Text.ASCIIEncoding.ASCII);
                outfile.WriteLine("TTHIF");
                // Keys 97, 98 and 99 go with positions 0, 1 and 2; with the defaults this line is
                // "s;97;LOW".
                outfile.WriteLine("s;" + 97.ToString() + ";" + mSpeedTable[0].mMitsubishi);
                outfile.WriteLine("s;" + 98.ToString() + ";" + mSpeedTable[1].mMitsubishi);
                outfile.WriteLine("s;" + 99.ToString() + ";" + mSpeedTable[2].mMitsubishi);
                outfile.WriteLine("TTHIF");
                outfile.Flush();
                outfile.Close();
            }
            catch (IOException)
            {
                // Only IOException becomes a false result; other exceptions reach the caller.
                return false;
            }
            return true;
        }

        internal void ReadFromFile(string dir)
        {
            if (!File.Exists(dir + "\\mitsubishi.ini"))
                return;

            try
            {
                StreamReader infile = new StreamReader(dir + "\\mitsubishi.ini", System.Text.ASCIIEncoding.ASCII);

                // If the first line is not the marker, the table keeps its current values.
                if (infile.ReadLine() != "TTHIF")
                    return;

                string line;
                while ((line = infile.ReadLine()) != null)
                {
                    // Splitting "s;98;MID2" gives "s", "98", "MID2": field 1 picks the position
                    // and field 2 becomes the new value.
                    if (line.Split(new char[] { ';' })[0] == "s")
                    {
                        int i = 0;
                        switch (int.Parse(line.Split(new char[] { ';' })[1]))
                        {
                            case 97: i = 0;
                                break;
                            case 98: i = 1;
                                break;
                            case 99: i = 2;
                                break;
                        }
                        mSpeedTable[i].mMitsubishi = line.Split(new char[] { ';' })[2];
                    }
                }
                infile.Close();
                // The file is deleted once it has been read, so a later call finds nothing and
                // leaves the table unchanged.
                File.Delete(dir + "\\mitsubishi.ini");
            }
            catch (IOException) { }
        }
    }
}
