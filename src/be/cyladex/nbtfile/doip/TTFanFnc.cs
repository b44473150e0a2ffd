/*
 * Holds a fan function that pairs a light output with a fan output, plus a setting number and a
 * delay. Print writes the display heading, then one row for the light set and one for the fan set,
 * and then a label for the setting. The fan row also carries a delay string, which the selector
 * builds from this function. GetAllFunctionSets hands out both sets, light first and fan second.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;
using be.cyladex.nbtfile.usercontrols;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// A fan function at address kind 7 that links a fan output to a light output. mSetting 0
    /// prints the first setting and any other value prints the second.
    /// </summary>
    public class TTFanFnc : TTDevice, ICloneable, IPrintable
    {
        // Methods
        public TTFanFnc(TTFncSet light, TTFncSet fan, string name, short nr, int setting, int delay) : base(name, new TTAdres(0, 7, nr))
        {
            // The sets passed in are stored as they are, so the caller and this function share
            // them.
            this.mOutplight = light;
            this.mOutpfan = fan;
            this.mSetting = setting;
            this.mDelay = delay;
        }

        /// <summary>
        /// A new function gets two empty sets, setting 0 and delay 0, so Print shows the first
        /// setting label.
        /// </summary>
        public TTFanFnc(string name, short nr) : base(name, new TTAdres(0, 7, nr))
        {
            this.mOutpfan = new TTFncSet();
            this.mOutplight = new TTFncSet();
            this.mSetting = 0;
            this.mDelay = 0;
        }
        /// <summary>
        /// The constructor builds the address with centrale 0, and Centrale is not copied onto the
        /// result here.
        /// </summary>
        public override object Clone()
        {
            // Both function sets are cloned so that the copy does not share them with the
            // original.
            return new TTFanFnc((TTFncSet)this.mOutplight.Clone(), (TTFncSet)this.mOutpfan.Clone(), string.Copy(this.Name), this.mAdres.mNr, this.mSetting, this.mDelay);
        }

        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames funFnc = new ShortNames();
            string displayString = this.GetDisplayString(true, true, tabel);
            element.AddText(displayString, 4, 1);
            element.AddBlankLine(6);
            FncSelector selector = new FncSelector();
            selector.setTables(tabel);
            selector.setFncSet(this.mOutplight, -1);
            string[] columns = new string[] { selector.GetLevelString(), funFnc.FncShort[this.mOutplight.mFnc], tabel.MakeString(this.mOutplight.mFnc, this.mOutplight.Load, this.mOutplight.Centrale) };
            element.AddText(columns, new int[] { 10, 80, 120 }, 3);
            // A fresh selector is built so that nothing left from the light row carries over into
            // the fan row.
            selector = new FncSelector();
            selector.setTables(tabel);
            // The selector needs this function to build the fan delay string.
            selector.mFunction = this;
            selector.setFncSet(this.mOutpfan, -1);
            columns = new string[] { selector.GetLevelString(), funFnc.FncShort[this.mOutpfan.mFnc], tabel.MakeString(this.mOutpfan.mFnc, this.mOutpfan.Load, this.mOutpfan.Centrale), selector.GetDelayString() };
            element.AddText(columns, new int[] { 10, 80, 120, 5 }, 3);
            ResourceManager s = new ResourceManager("be.cyladex.resources.Resources.TwoFunctionForm", typeof(ProsoftNames).Assembly);
            string settingLabel = "";
            // Only 0 picks the first label, so 1, 2 or a negative value all print the second.
            if (this.mSetting == 0)
            {
                settingLabel = s.GetString("FAN_SETTING_1");
            }
            else
            {
                settingLabel = s.GetString("FAN_SETTING_2");
            }
            element.AddData("FAN_SETTING_LABEL", settingLabel, 3, 10);
            element.AddBlankLine();
        }

        // Properties
        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return new List<TTFncSet>()
        {
            this.mOutplight,
            this.mOutpfan
        };
        }

        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }

        // Fields
        public TTFncSet mOutplight;
        public TTFncSet mOutpfan;
        public int mSetting;
        public int mDelay;
    }


}
