using System;
using System.Drawing;
using be.cyladex.nbtbase.classes;

namespace Cyladex.SmartLogic
{
    /// <summary>
    /// One element on a page, linking a button to a device address on a central unit.
    /// </summary>
    public class Item
    {                
        
        public int mTextLoc;                        //location of label compared to button 0=over, 1=right, 2=under, 3=left, 4=none
        public byte mFnc;                           //Function of item
        public byte mAct;                           //action type of input
        public byte[] mData;                        //data of item
        public short mLd;                           //item number
        public int mLvl;                            //level of item
        public int mOpt;                            //option parameter
        public int mIcon;                           //icon location 0=left, 1=top, 2=right, 3=bottom
        public int Xpos;                            //Location x
        public int Ypos;                            //Location y
        public int mWidth;                          //width of button
        public int mHeight;                         //height of button
        public int mImgWidth, mImgHeight;           //size of isight camera, size of thermometer 
        public int mPageTarget;                     //target page                             
        public string mTarget;                      //if target is in another page
        public string mName;                        //name of item
        public string mImageName;                   //filename of image
        public byte mCentrale;
        public string mUsername, mPasswoord;        //login/password for cams
        public int mVideoCodec;                     //codec of video stream
        public bool mReadOnly;                      //can perform inputs
        public bool mPwdProtect;                    //password protection        
        public bool mDefaultOpen;                   //in openenvironmentpage
        public bool mShowPopup = false;
        public bool mScaleImage;
        public bool mShowImage;
        public bool mAllDefaultOpen;                //all Default Open set on this NBT
        public Rectangle mDisplayRect;
        public object mButton;                      //Button control where item is linked to, used to set text when something changes on it
        public object mLabel;
        public Installation mInstallation;
        
        public Item(byte cen, byte fnc, short ld, int lvl, int opt, byte act, byte[] data, int icon, string img, bool showpic, bool scalepic,
            int imgWidth, int imgHeight, int xp, int yp,int width,int height, string name, int text, bool defopen, Rectangle display, bool readOnly, bool pwdprotect, string target, int pagetarget, bool alldefopen, Installation inst)
        {
            mCentrale = cen;
            mFnc = fnc;
            mLd = ld;
            mLvl = lvl;
            mOpt = opt;
            mAct = act;
            mData = data;
            mIcon = icon;
            mImageName = img;
            mShowImage = showpic;
            mScaleImage = scalepic;
            mImgWidth = imgWidth;
            mImgHeight = imgHeight;
            Xpos = xp;
            Ypos = yp;
            mWidth = width;
            mHeight = height;
            mName = name;
            mTextLoc = text;
            mDefaultOpen = defopen;
            mAllDefaultOpen = alldefopen;
            mDisplayRect = display;
            mReadOnly = readOnly;
            mPwdProtect = pwdprotect;
            mTarget = target;
            mPageTarget = pagetarget;
            mInstallation = inst;
        }

        /// <summary>
        /// Equal on function, number, central and installation; the hash code does not follow that,
        /// so hashed collections treat equal items as different.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Item)
            {
                Item tdsItem = (Item)obj;
                if (tdsItem.mFnc == mFnc && tdsItem.mLd == mLd && tdsItem.mCentrale == mCentrale && tdsItem.mInstallation.Equals(mInstallation))
                    return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public TTAdres GetTTAdres()
        {
            return new TTAdres(mCentrale, mFnc, mLd);
        }

        /// <summary>
        /// For a historic chart item the charted address comes from level, option and two data
        /// bytes, not from the item's own address.
        /// </summary>
        public TTAdres GetChartAddress()
        {
            TTAdres res;
            if (mFnc == 216 && mAct == 112) // set chart historic
            {
                //d8=fnc, d9=adr0, da=adr1
                res = new TTAdres((byte)mLvl, (byte)mOpt, (short)((mData[0] << 8) | mData[1]));
                if (res.mFnc == 20)
                {
                    // keep only relay part of fnc20 address
                    res.mNr = (short)(res.mNr & 0x0fff);
                }
                return res;
            }
            else
                return GetTTAdres();
        }
    }
}
