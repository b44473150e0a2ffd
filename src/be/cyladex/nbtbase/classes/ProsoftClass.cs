/*
 * Converts device codes and raw sensor or dimmer values into display values and back, and sorts
 * type codes into group numbers. The methods keep no state of their own. The three public static
 * fields are shared by the whole process. The conversion methods come in pairs, so a value written
 * with ConvertPercToDimVal, ConvertTempToSensVal or ConvertLuxToSensVal reads back through the
 * matching opposite method. GetFloatValue and RoundLuxFloat reuse the same lux curve and rounding
 * bands for floats.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace be.cyladex.nbtbase.classes
{
    public static class ProsoftClass
    {
        public static string FileName = "";
        public static Boolean mStopRead = false;

        public static int[] Version = { 3, 0, 0, 0 };

        /// <summary>
        /// Only codes 0, 1 and 3 have a name; any other code gives an empty string, not an
        /// exception.
        /// </summary>
        public static string GetSystemName(int system)
        {
            switch (system)
            {
                case 1:
                    return "COMPACT";

                case 0:
                    return "PROJECT";

                case 3:
                    return "MICROS";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Builds a new group on every call, with entries keyed 60 and 240; each label joins a
        /// fixed text prefix to a resource string, so a missing resource leaves just the prefix.
        /// </summary>
        public static InterfaceGroup GetAVInterfaceGroup(System.Resources.ResourceManager groupData, System.Resources.ResourceManager interfaceData)
        {
            InterfaceGroup mCat = new InterfaceGroup(true, groupData.GetString("InterfaceCategory_AudioInput"));
            mCat.AddData(60, "TDS14065: " + interfaceData.GetString("TDS14065AV"));
            mCat.AddData(240, "TDS15240: " + interfaceData.GetString("TDS15240"));
            return mCat;
        }

        /// <summary>
        /// Most type codes give one group number, and some give two in a fixed order: 24 gives [1,
        /// 8] and 207 gives [8, 2], so a caller reading only the first element gets 1 or 8.
        /// </summary>
        public static List<int> GetListGroup(int type)
        {
            var returnList = new List<int>();

            switch (type)
            {
                //studios
                case 9:
                case 10:
                case 17:
                case 18:
                case 19:
                case 20:
                case 34:
                case 55:
                case 56:
                case 57:
                case 220:
                case 244:
                case 245:
                    // buttons
                    returnList.Add(8);
                    break;
                case 207:
                case 221:
                    // commfunctions
                    returnList.Add(8);
                    returnList.Add(2);
                    break;

                // motors

                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 111:
                case 112:
                case 113:
                case 114:
                case 151:
                case 152:
                case 153:
                case 154:
                case 159:
                case 243:
                case 248:
                case 249:
                    returnList.Add(11);
                    break;

                // OPU

                case 201:
                case 202:
                case 206:
                    returnList.Add(12);
                    break;

                // DIM
                case 106:
                case 131:
                case 140:
                case 155:
                case 156:
                case 157:
                case 158:
                case 204:
                case 242:
                case 250:
                case 251:
                case 252:
                case 253:
                    returnList.Add(13);
                    break;

                // relay
                case 14:
                case 15:
                case 22:
                case 23:
                case 27:
                case 28:
                case 36:
                case 37:
                case 40:
                case 41:
                case 46:
                case 60:
                case 240:
                    returnList.Add(4);
                    break;

                // regulator
                case 11:
                case 12:
                case 21:
                case 42:
                case 45:
                case 49:
                case 58:
                case 59:
                case 241:
                case 246:
                case 247:
                case 256:
                case 258:
                    returnList.Add(2);
                    break;

                // LD
                case 1:
                case 2:
                case 4:
                case 5:
                case 6:
                case 8:
                case 13:
                case 16:
                case 25:
                case 26:
                case 29:
                case 32:
                case 33:
                case 35:
                case 38:
                case 39:
                case 43:
                case 44:
                case 51:
                    returnList.Add(1);
                    break;

                // CEI
                case 24:
                    returnList.Add(1);
                    returnList.Add(8);
                    break;

                // GLD
                case 47:
                case 48:
                case 50:
                case 52:
                case 53:
                case 54:
                case 61:
                case 62:
                case 64:
                case 81:
                case 82:
                    returnList.Add(1);
                    returnList.Add(2);
                    break;

                case 30:
                case 31:
                case 63:
                case 264:
                    returnList.Add(8);
                    returnList.Add(2);
                    break;
            }
            // When no case matched, a single -1 marks the type as unknown, so the list is never
            // empty.
            if (returnList.Count == 0) returnList.Add(-1);
            return returnList;
        }

        /// <summary>
        /// ScreenType only matters for proIcon 11, which gives 10 on screen type 51 and otherwise
        /// 5, like proIcon 3; CanReturnNone only matters for codes without a case.
        /// </summary>
        public static int GetScreenIconNr(int proIcon, int ScreenType, bool CanReturnNone)
        {
            switch (proIcon)
            {
                case 2:
                    return 1;

                case 12:
                    return 7;

                case 7:
                    return 3;

                case 4:
                case 5:
                case 6:
                case 8:
                    return 4;

                case 3:
                    return 5;

                case 11:
                    if (ScreenType == 51) return 10;
                    return 5;

                case 9:
                    return 6;

                case 13:
                    return 9;

                case 1:
                    return 2;
                default:
                    // Unknown codes give 0 when that is allowed, otherwise 2, the same icon as
                    // proIcon 1.
                    if (CanReturnNone)
                        return 0;
                    else
                        return 2;
            }
        }

        /// <summary>
        /// A level found in the table returns its index, which is the percentage: 127 is at index
        /// 50 and 255 at index 100. The table rises strictly, so only one index can match.
        /// </summary>
        public static int ConvertDimValToPerc(int val)
        {
            int[] dimValues =
                {
                    0, 2, 5, 7, 10, 12, 15, 17, 20, 22, 25, 28, 30, 33, 35, 38, 40, 43, 45, 48, 51, 53, 56, 58, 61, 63,
                    66,
                    68, 71, 73, 76, 79, 81, 84, 86, 89, 91, 94, 96, 99, 102, 104, 107, 109, 112, 114, 117, 119, 122, 124,
                    127,
                    130, 132, 135, 137, 140, 142, 145, 147, 150, 153, 155, 158, 160, 163, 165, 168, 170, 173, 175, 178,
                    181,
                    183, 186, 188, 191, 193, 196, 198, 201, 204, 206, 209, 211, 214, 216, 219, 221, 224, 226, 229, 232,
                    234,
                    237, 239, 242, 244, 247, 249, 252, 255
                };
            for (int i = 0; i < dimValues.Length; i++)
            {
                if (val == dimValues[i]) return i;
            }
            // 3 is not in the table, so it reaches this line; this mirrors ConvertPercToDimVal,
            // which turns 255 into 3.
            if (val == 3) return 255;
            // Other levels are scaled linearly without clamping; for example 100 gives 100 / 255 *
            // 100 = 39.2, rounded to 39.
            return (int)Math.Round(((double)val / 255.0) * 100.0, 0);
        }

        /// <summary>
        /// Indexes 0 to 100 read the same levels as ConvertDimValToPerc's table, so 50 gives 127;
        /// the range check also keeps the lookup inside the array.
        /// </summary>
        public static int ConvertPercToDimVal(int val)
        {
            int[] dimValues =
                {
                    0, 2, 5, 7, 10, 12, 15, 17, 20, 22, 25, 28, 30, 33, 35, 38, 40, 43, 45, 48, 51, 53, 56, 58, 61, 63,
                    66,
                    68, 71, 73, 76, 79, 81, 84, 86, 89, 91, 94, 96, 99, 102, 104, 107, 109, 112, 114, 117, 119, 122, 124,
                    127,
                    130, 132, 135, 137, 140, 142, 145, 147, 150, 153, 155, 158, 160, 163, 165, 168, 170, 173, 175, 178,
                    181,
                    183, 186, 188, 191, 193, 196, 198, 201, 204, 206, 209, 211, 214, 216, 219, 221, 224, 226, 229, 232,
                    234,
                    237, 239, 242, 244, 247, 249, 252, 255, 3
                };
            if (val >= 0 && val <= 100)
                return dimValues[val];
            // Any other value outside 0 to 100 gives 0.
            if (val == 255) return 3;
            return 0;
        }

        /// <summary>
        /// Raw values step in half degrees from -40, so 100 gives 10.0 and 239 gives 79.5; 240 and
        /// above return -40.
        /// </summary>
        public static double ConvertSensValToTemp(int val)
        {
            if (val >= 240)
                return -40;
            return (val / 2.0) - 40;
        }

        /// <summary>
        /// The shifted, doubled temperature is truncated toward zero, so 21.3 gives 122.6 and then
        /// 122; values outside -40 to 80 give 0.
        /// </summary>
        public static int ConvertTempToSensVal(double val)
        {
            if (val < -40 || val > 80) return 0;
            return (int)((double)(val + 40) * 2);
        }

        public static int ConvertSensValToHum(int val)
        {
            if (val <= 100) return val;
            return 0;
        }

        /// <summary>
        /// Math.Round uses the to-even rule at .5, so 44.5 gives 44 and 45.5 gives 46.
        /// </summary>
        public static int ConvertHumToSensVal(double val)
        {
            if (val < 0 || val > 100) return 0;
            return (int)Math.Round(val, 0);
        }

        /// <summary>
        /// lux = 10^(val / 40) - 1, so every 40 steps multiply lux + 1 by ten: 80 gives 99 and 240
        /// gives 999999. Values above 240 return 0.
        /// </summary>
        public static double ConvertSensValToLux(int val)
        {
            double doubleval = 0;
            if (val <= 240)
            {
                doubleval = Math.Pow(10, (double)(val / 40.0)) - 1;
                if (doubleval == 255) doubleval = 254;

                // Rounding narrows as values grow: whole lux above 20, one decimal from 1 to 20,
                // two decimals below 1. For example 20 gives 2.162, rounded to 2.2.
                if (doubleval > 20)
                {
                    doubleval = Math.Round(doubleval, 0);
                }
                else if (doubleval >= 1)
                {
                    doubleval = Math.Round(doubleval, 1);
                }
                else
                {
                    doubleval = Math.Round(doubleval, 2);
                }
            }
            return doubleval;
        }

        /// <summary>
        /// log10(lux + 1) * 40 is truncated, so 99 lux gives 80 but 98 lux gives 79.8 and then 79.
        /// Negatives give 0, and values above 999999 are capped at 240.
        /// </summary>
        public static int ConvertLuxToSensVal(double val)
        {
            if (val < 0) return 0;
            if (val > 999999) return 240;
            return (int)((Math.Log10(val + 1)) * 40);
        }


        /// <summary>
        /// The formula depends on type. Type 111 with 2930 gives (2930 - 2730) / 10 = 20. Type 1
        /// with 120 gives (120 - 80) / 2 = 20, or 60 when delta skips the offset. Unlisted types
        /// return b unchanged.
        /// </summary>
        public static float GetFloatValue(int b, bool delta, int type)
        {
            switch (type)
            {
                case 111:
                    return (float)(b - 2730) / 10f;

                case 1:
                case 6:
                case 12:
                case 101:
                case 104:
                case 105:
                case 106:
                    if (delta != true)
                        return (float)(b - 80) / 2f;
                    else
                        return (float)(b) / 2f;

                // Same curve as ConvertSensValToLux, but always two decimals and no cut-off above
                // 240.
                case 3:
                case 4:
                case 5:
                case 11:
                    return (float)Math.Round((float)(Math.Pow(10d, b / 40.0) - 1), 2);

                default:
                    return (float)b;
            }
        }

        /// <summary>
        /// Rounds lux floats by size: two decimals up to 1, one decimal below 20, whole numbers
        /// from 20 up. Math.Round uses the to-even rule, so 20.5 gives 20.
        /// </summary>
        public static float RoundLuxFloat(float value)
        {
            if (value <= 1)
            {
                return (float)Math.Round(value, 2);
            }
            if (value < 20)
            {
                return (float)Math.Round(value, 1);
            }
            else
            {
                return +(float)Math.Round(value);
            }
            
        }

    }
}
