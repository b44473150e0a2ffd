/*
 * Serializable record of licence, PC, activation and device strings, compared field by field.
 */
using System;

namespace be.cyladex.guitable.guitable
{
    [Serializable]
    public class GuiLicense
    {
        public string mLicCode;
        public string mPcCode;
        public string mActCode;
        /// <summary>
        /// Data saved without this field loads with it null, not "", because field initializers do
        /// not run during deserialization.
        /// </summary>
        [System.Runtime.Serialization.OptionalField]
        public string mDeviceName = "";

        public GuiLicense(string lic, string pc, string act, string dev)
        {
            mLicCode = lic;
            mPcCode = pc;
            mActCode = act;
            mDeviceName = dev;
        }

        public override bool Equals(object o)
        {
            // Exact type match, so instances of subclasses are never equal.
            if (o.GetType() != typeof(GuiLicense)) return false;
            GuiLicense g = (GuiLicense)o;
            if (g.mLicCode == mLicCode
                && g.mActCode == mActCode
                && g.mDeviceName == mDeviceName
                && g.mPcCode == mPcCode
                ) return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
