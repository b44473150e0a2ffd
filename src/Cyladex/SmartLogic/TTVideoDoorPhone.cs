/*
 * Holds one door-phone entry: its call id, stream URL, DTMF codes, controller address and, with
 * the longer constructor, login and video codec. The CallID setter stores "-1" as null, and Equals
 * lets a string call id match an entry, so lists can be searched by id.
 */
using System;


namespace Cyladex.SmartLogic
{
    public class TTVideoDoorPhone
    {
        private string mCallID;
        public string mUrl;
        public string mName;
        public string mDTMFDoorCode;
        public string mDTMFTalkCode;
        public string mDTMFStopCode;

        public string mUsername;
        public string mPasswoord;

        public int mCen;
        public int mFnc;
        public int mLd;

        public int mVideocodec;

        public bool mHasVideo;

        public string CallID
        {
            get { return mCallID; }
            // Throws NullReferenceException when given null, because Equals is called on the
            // value.
            set
            {
                if (value.Equals("-1"))
                    mCallID = null;
                else
                    mCallID = value;
            }
        }

        public TTVideoDoorPhone(string callid, string url, int cen, int fnc, int ld, string name, string dtmfDoor, string dtmfTalk, string dtmfStop)
        {
            CallID = callid;
            mUrl = url;
            mCen = cen;
            mFnc = fnc;
            mLd = ld;
            mName = name;
            mDTMFDoorCode = dtmfDoor;
            mDTMFTalkCode = dtmfTalk;
            mDTMFStopCode = dtmfStop;
            mHasVideo = false;

        }

        /// <summary>
        /// Only this constructor marks the entry as having video.
        /// </summary>
        public TTVideoDoorPhone(string callid, string url, int cen, int fnc, int ld, string name, string dtmfDoor, string dtmfTalk, string dtmfStop,
            string username, string passwoord, int videocodec)
        {
            CallID = callid;
            mUrl = url;
            mCen = cen;
            mFnc = fnc;
            mLd = ld;
            mName = name;
            mDTMFDoorCode = dtmfDoor;
            mDTMFTalkCode = dtmfTalk;
            mDTMFStopCode = dtmfStop;

            mUsername = username;
            mPasswoord = passwoord;
            mVideocodec = videocodec;
            mHasVideo = true;
        }

        /// <summary>
        /// A door counts as openable by DTMF code or by controller function and output. A null code
        /// also counts as present, since only the empty string is rejected.
        /// </summary>
        public bool HasDoorFunction()
        {
            if (mDTMFDoorCode != "")
                return true;
            else if (mFnc > 0 && mLd > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Non-string arguments, and any comparison while no call id is set, fall back to object
        /// reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is string)
            {
                if (mCallID != null)
                    return mCallID.Equals((string)obj);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
