/*
 * Describes how a motor-driven output moves. Each MotorType pairs a MotorTypes value with
 * localized name and description texts, texts for the 0 and 100 positions, the arrow pointing
 * toward 0, and a slat flag. GetMotorTypes builds the catalogue from the OutputDefForm resources.
 * The short constructor copies name, description and slat flag from that catalogue but keeps the
 * caller's texts and arrow. GetCorrespondingArrow flips an arrow, and GetOledArrowName turns
 * either direction into its OLED name string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace be.cyladex.nbtfile.classes
{
    public class MotorType : be.cyladex.nbtbase.classes.CmbObject
    {
        /// <summary>
        /// Values run from 1 to 20 with no gaps, and GetMotorTypes lists them in this order. So
        /// when slatted types are included, the entry for value n sits at list position n - 1.
        /// </summary>
        public enum MotorTypes
        {
            ROLLER_BLINDS = 1,
            AMERICAN_STORES = 2,
            CURTAINS_LEFT = 3,
            CURTAINS_RIGHT = 4,
            DOUBLE_CURTAINS = 5,
            SLATTED_BLINDS_HORIZONTAL = 6,
            SLATTED_BLINDS_VERTICAL_LEFT = 7,
            SLATTED_BLINDS_VERTICAL_RIGHT = 8,
            SLATTED_BLINDS_VERTICAL_DOUBLE = 9,
            ROLLER_SHUTTER = 10,
            DOUBLE_SHUTTERS = 11,
            GARAGE_DOOR = 12,
            SLIDING_GATE_LEFT = 13,
            SLIDING_GATE_RIGHT = 14,
            DOUBLE_GATE = 15,
            SINGLE_GATE = 16,
            AWNING = 17,
            FIXED_SLATS_HORIZONTAL = 18,
            FIXED_SLATS_VERTICAL = 19,
            ROOF_WINDOW = 20
        }

        public string Description { get; set; }
        /// <summary>
        /// Arrow that points toward position 0. The arrow toward 100 is not stored; it is derived
        /// through GetCorrespondingArrow.
        /// </summary>
        public be.cyladex.nbtbase.constants.Arrows ArrowTowardsZero { get; set; }
        public string ZeroText { get; set; }
        public string HundredText { get; set; }
        /// <summary>
        /// Only the constructors set this, so Clone has to pass it on explicitly.
        /// </summary>
        public bool HasSlats { get; private set; }
        private short mMotorArea;
        private byte mMotorAxisDiameter;

        /// <summary>
        /// Casts Index back to MotorTypes. An int outside 1 to 20 does not throw here; it yields an
        /// unnamed enum value.
        /// </summary>
        public MotorTypes TypeOfMotor
        {
            get
            {
                return (MotorTypes)this.Index;
            }
        }

        /// <summary>
        /// The base gets an empty name first. Name, HasSlats and Description then come from the
        /// matching catalogue entry, while the zero text, hundred text and arrow are the caller's.
        /// Each call builds all 20 catalogue entries, and each entry does its own resource reads.
        /// </summary>
        public MotorType(MotorTypes key, string zeroText, string hundredText, be.cyladex.nbtbase.constants.Arrows toZero)
            : base((int)key,"")
        {
            MotorType mt = GetBaseMotorType(key);
            this.Name = mt.Name;
            this.HasSlats = mt.HasSlats;
            this.Description = mt.Description;            
            this.ZeroText = zeroText;
            this.HundredText = hundredText;
            this.ArrowTowardsZero = toZero;
        }

        /// <summary>
        /// Takes every value as given and does no resource lookup. The catalogue entries are built
        /// with this constructor, which stops GetBaseMotorType from calling back into itself.
        /// </summary>
        public MotorType(MotorTypes key, string name, string description, string zeroText, string hundredText, be.cyladex.nbtbase.constants.Arrows toZero, bool hasSlats = false)
            :base((int)key, name)
        {            
            this.Description = description;
            this.ZeroText = zeroText;
            this.HundredText = hundredText;
            this.ArrowTowardsZero = toZero;
            this.HasSlats = hasSlats;
        }

        /// <summary>
        /// Copies through the full constructor, so no resource lookup runs. The type, both texts,
        /// description, arrow and slat flag are carried over.
        /// </summary>
        public override object Clone()
        {
            return new MotorType((MotorTypes)this.Index, this.Name, this.Description, this.ZeroText, this.HundredText, this.ArrowTowardsZero,this.HasSlats);
        }

        /// <summary>
        /// Searches the full list, slatted types included. That list holds every declared value, so
        /// the roller-blind default is returned only for an int outside the enum.
        /// </summary>
        private MotorType GetBaseMotorType(MotorTypes key)
        {
            List<MotorType> motorTypes = GetMotorTypes(true);
            foreach (MotorType motorType in motorTypes)
            {
                if (motorType.Index == (int)key)
                    return motorType;
            }
            return GetDefaultMotorType();
        }

        /// <summary>
        /// Builds fresh objects on every call: 20 entries when includeSlattedTypes is true, and 16
        /// when it is false, because the four slatted blinds (values 6 to 9) are left out. Callers
        /// may change the returned objects without affecting later lists.
        /// </summary>
        public static List<MotorType> GetMotorTypes(bool includeSlattedTypes)
        {
            List<MotorType> list = new List<MotorType>();
            list.Add(GetDefaultMotorType());
            list.Add(GetMotorDescription(MotorTypes.AMERICAN_STORES, "AMERICAN_STORES", "AMERICAN_STORES_DESC", "UP", "DOWN", be.cyladex.nbtbase.constants.Arrows.UpDown_up));
            list.Add(GetMotorDescription(MotorTypes.CURTAINS_LEFT, "CURTAINS_LEFT", "CURTAINS_LEFT_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_left));
            list.Add(GetMotorDescription(MotorTypes.CURTAINS_RIGHT, "CURTAINS_RIGHT", "CURTAINS_RIGHT_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_right));
            list.Add(GetMotorDescription(MotorTypes.DOUBLE_CURTAINS, "DOUBLE_CURTAINS", "DOUBLE_CURTAINS_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_open));
            if (includeSlattedTypes)
            {
                list.Add(GetDefaultSlattedMotorType());
                list.Add(GetMotorDescription(MotorTypes.SLATTED_BLINDS_VERTICAL_LEFT, "SLATTED_BLINDS_VERTICAL_LEFT", "SLATTED_BLINDS_VERTICAL_LEFT_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_left, true));
                list.Add(GetMotorDescription(MotorTypes.SLATTED_BLINDS_VERTICAL_RIGHT, "SLATTED_BLINDS_VERTICAL_RIGHT", "SLATTED_BLINDS_VERTICAL_RIGHT_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_right, true));
                list.Add(GetMotorDescription(MotorTypes.SLATTED_BLINDS_VERTICAL_DOUBLE, "SLATTED_BLINDS_VERTICAL_DOUBLE", "SLATTED_BLINDS_VERTICAL_DOUBLE_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_open, true));
            }
            list.Add(GetMotorDescription(MotorTypes.ROLLER_SHUTTER, "ROLLER_SHUTTER", "ROLLER_SHUTTER_DESC", "UP", "DOWN", be.cyladex.nbtbase.constants.Arrows.UpDown_up));
            list.Add(GetMotorDescription(MotorTypes.DOUBLE_SHUTTERS, "DOUBLE_SHUTTERS", "DOUBLE_SHUTTERS_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_open));
            list.Add(GetMotorDescription(MotorTypes.GARAGE_DOOR, "GARAGE_DOOR", "GARAGE_DOOR_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.UpDown_up));
            list.Add(GetMotorDescription(MotorTypes.SLIDING_GATE_LEFT, "SLIDING_GATE_LEFT", "SLIDING_GATE_LEFT_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_left));
            // Mirrors SLIDING_GATE_LEFT with the right arrow.
            list.Add(GetMotorDescription(MotorTypes.SLIDING_GATE_RIGHT, "SLIDING_GATE_RIGHT", "SLIDING_GATE_RIGHT_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_right));
            list.Add(GetMotorDescription(MotorTypes.DOUBLE_GATE, "DOUBLE_GATE", "DOUBLE_GATE_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.LeftRight_open));
            // SINGLE_GATE and both fixed-slat types use MotorCW as their arrow toward 0.
            list.Add(GetMotorDescription(MotorTypes.SINGLE_GATE, "SINGLE_GATE", "SINGLE_GATE_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.MotorCW));
            // The awning is the only entry whose arrow toward 0 is UpDown_down.
            list.Add(GetMotorDescription(MotorTypes.AWNING, "AWNING", "AWNING_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.UpDown_down));
            list.Add(GetMotorDescription(MotorTypes.FIXED_SLATS_HORIZONTAL, "FIXED_SLATS_HORIZONTAL", "FIXED_SLATS_HORIZONTAL_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.MotorCW));
            list.Add(GetMotorDescription(MotorTypes.FIXED_SLATS_VERTICAL, "FIXED_SLATS_VERTICAL", "FIXED_SLATS_VERTICAL_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.MotorCW));
            list.Add(GetMotorDescription(MotorTypes.ROOF_WINDOW, "ROOF_WINDOW", "ROOF_WINDOW_DESC", "OPEN", "CLOSED", be.cyladex.nbtbase.constants.Arrows.UpDown_up));
            return list;
        }

        /// <summary>
        /// Roller blinds (value 1) is the first list entry and also the fallback of
        /// GetBaseMotorType.
        /// </summary>
        internal static MotorType GetDefaultMotorType()
        {
            return GetMotorDescription(MotorTypes.ROLLER_BLINDS, "ROLLER_BLINDS", "ROLLER_BLINDS_DESC", "UP", "DOWN", be.cyladex.nbtbase.constants.Arrows.UpDown_up);
        }

        /// <summary>
        /// Horizontal slatted blinds is the first slatted entry and has HasSlats true.
        /// </summary>
        internal static MotorType GetDefaultSlattedMotorType()
        {
            return GetMotorDescription(MotorTypes.SLATTED_BLINDS_HORIZONTAL, "SLATTED_BLINDS_HORIZONTAL", "SLATTED_BLINDS_HORIZONTAL_DESC", "UP", "DOWN", be.cyladex.nbtbase.constants.Arrows.UpDown_up, true);
        }

        /// <summary>
        /// Creates a new ResourceManager for the OutputDefForm resources in the assembly of
        /// ProsoftNames and reads the four keys in the current UI culture.
        /// ResourceManager.GetString returns null for a missing key, so any of the four texts may
        /// be null.
        /// </summary>
        private static MotorType GetMotorDescription(MotorTypes type, string nameResource, string descriptionResource, string zeroTextResource, string hundredTextResource, be.cyladex.nbtbase.constants.Arrows toZero, bool hasSlats = false)
        {
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("be.cyladex.resources.Resources.OutputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            return new MotorType(type, rm.GetString(nameResource), rm.GetString(descriptionResource), rm.GetString(zeroTextResource), rm.GetString(hundredTextResource), toZero, hasSlats);
        }

        /// <summary>
        /// Returns the opposite arrow. Clockwise and counter-clockwise, open and close, up and
        /// down, left and right, and plus and minus all swap. Any value not listed falls through to
        /// UpDown_up. Example: ROLLER_SHUTTER's UpDown_up gives UpDown_down.
        /// </summary>
        public static be.cyladex.nbtbase.constants.Arrows GetCorrespondingArrow(be.cyladex.nbtbase.constants.Arrows arrow)
        {
            switch (arrow)
            {
                case be.cyladex.nbtbase.constants.Arrows.MotorCCW:
                    return be.cyladex.nbtbase.constants.Arrows.MotorCW;
                case be.cyladex.nbtbase.constants.Arrows.LeftRight_open:
                    return be.cyladex.nbtbase.constants.Arrows.LeftRight_close;
                case be.cyladex.nbtbase.constants.Arrows.UpDown_open:
                    return be.cyladex.nbtbase.constants.Arrows.UpDown_close;
                case be.cyladex.nbtbase.constants.Arrows.MotorCW:
                    return be.cyladex.nbtbase.constants.Arrows.MotorCCW;
                case be.cyladex.nbtbase.constants.Arrows.UpDown_down:
                    return be.cyladex.nbtbase.constants.Arrows.UpDown_up;
                case be.cyladex.nbtbase.constants.Arrows.LeftRight_left:
                    return be.cyladex.nbtbase.constants.Arrows.LeftRight_right;
                case be.cyladex.nbtbase.constants.Arrows.PlusMinus_minus:                    
                    return be.cyladex.nbtbase.constants.Arrows.PlusMinus_plus;
                case be.cyladex.nbtbase.constants.Arrows.LeftRight_close:
                    return be.cyladex.nbtbase.constants.Arrows.LeftRight_open;
                case be.cyladex.nbtbase.constants.Arrows.UpDown_close:
                    return be.cyladex.nbtbase.constants.Arrows.UpDown_open;
                case be.cyladex.nbtbase.constants.Arrows.PlusMinus_plus:
                    return be.cyladex.nbtbase.constants.Arrows.PlusMinus_minus;
                case be.cyladex.nbtbase.constants.Arrows.LeftRight_right:
                    return be.cyladex.nbtbase.constants.Arrows.LeftRight_left;
                case be.cyladex.nbtbase.constants.Arrows.UpDown_up:
                    return be.cyladex.nbtbase.constants.Arrows.UpDown_down;
                default:
                    return be.cyladex.nbtbase.constants.Arrows.UpDown_up;
            }
        }

        /// <summary>
        /// true names the arrow toward 0 and false names its opposite. Example: CURTAINS_LEFT has
        /// LeftRight_left, so true gives "LeftRight-left" and false gives "LeftRight-right".
        /// </summary>
        internal string GetOledArrowName(bool up)
        {
            if (up)
                return GetOledArrowName(ArrowTowardsZero);
            else
                return GetOledArrowName(GetCorrespondingArrow(ArrowTowardsZero));
        }

        /// <summary>
        /// Maps the twelve paired arrows to their OLED name strings; any other arrow gives an empty
        /// name.
        /// </summary>
        private string GetOledArrowName(be.cyladex.nbtbase.constants.Arrows arrow)
        {
            switch (arrow)
            {
                case be.cyladex.nbtbase.constants.Arrows.MotorCW:
                    return "motor-cw";
                case be.cyladex.nbtbase.constants.Arrows.MotorCCW:
                    return "motor-ccw";
                case be.cyladex.nbtbase.constants.Arrows.LeftRight_close:
                    return "LeftRight-close";
                case be.cyladex.nbtbase.constants.Arrows.LeftRight_open:
                    return "LeftRight-open";
                case be.cyladex.nbtbase.constants.Arrows.UpDown_close:
                    return "UpDown-close";
                case be.cyladex.nbtbase.constants.Arrows.UpDown_open:
                    return "UpDown-open";
                case be.cyladex.nbtbase.constants.Arrows.UpDown_down:
                    return "UpDown-down";
                case be.cyladex.nbtbase.constants.Arrows.UpDown_up:
                    return "UpDown-up";
                case be.cyladex.nbtbase.constants.Arrows.LeftRight_left:
                    return "LeftRight-left";
                case be.cyladex.nbtbase.constants.Arrows.LeftRight_right:
                    return "LeftRight-right";
                case be.cyladex.nbtbase.constants.Arrows.PlusMinus_minus:
                    return "PlusMinus-minus";
                case be.cyladex.nbtbase.constants.Arrows.PlusMinus_plus:
                    return "PlusMinus-plus";
                default:
                    return "";
            }
        }

        public short MotorArea
        {
            get
            {
                if (this.NeedsDimensionCorrectedRuntimes())
                {
                    return 9810;
                }
                return 0;
            }
            set
            {
                this.mMotorArea = value;
            }
        }

        public byte MotorAxisDiameter
        {
            get
            {
                if (this.NeedsDimensionCorrectedRuntimes())
                {
                    return 62;
                }
                return 0;
            }
            set
            {
                this.mMotorAxisDiameter = value;
            }
        }

        private bool NeedsDimensionCorrectedRuntimes()
        {
            return false;
        }
    }


}
