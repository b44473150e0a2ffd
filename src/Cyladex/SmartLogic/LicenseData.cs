/*
 * Carries the license byte from a port license report, together with its Installation, through the
 * TDSQueue.
 */
namespace Cyladex.SmartLogic
{
    public class LicenseData
    {
        public byte mLic;
        public Installation mInstallation;

        public LicenseData(byte lic, Installation inst)
        {
            mLic = lic;
            mInstallation = inst;
        }
    }
}
