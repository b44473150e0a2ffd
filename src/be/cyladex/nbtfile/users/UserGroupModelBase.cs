/*
 * Binds a UserGroupBase to the UI layer. It exposes the object's id, name and access rules and
 * passes name edits through a cancellable preview event before storing them. The wrapped object is
 * kept in mObject, and subclasses supply the group id.
 */
using System;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using System.ComponentModel;
using be.cyladex.nbtfile.classes;

namespace be.cyladex.nbtfile.users
{
    public abstract class UserGroupModelBase : ViewModelBase
    {
        public const string NAME_PROPERTY = "Name";
        public const string ACCESS_DEFINED_PROPERTY = "AccessDefined";

        #region Properties

        public String ID
        {
            get
            {
                return mObject.mId.ToString() ?? "";
            }
        }

        public String Name
        {
            get
            {
                return mObject.Name;
            }
            set
            {
                if (mObject.Name != value)
                {
                    CancelEventArgs cancel = new CancelEventArgs();
                    // Handlers can veto the new name through the CancelEventArgs.
                    if (PreviewNameChange != null) PreviewNameChange(this, value, cancel);

                    if (!cancel.Cancel)
                        mObject.Name = value;

                    // Raised even after a veto, so bound views re-read and show the unchanged
                    // name.
                    OnPropertyChanged(NAME_PROPERTY);
                }
            }
        }

        public AccessRuleList AccesRules
        {
            // Returns the wrapped object's live list, so edits through it change the object
            // directly.
            get { return mObject.AccessRules; }
        }



        #endregion

        #region Variables

        internal UserGroupBase mObject;

        #endregion

        #region Constructors

        public UserGroupModelBase(UserGroupBase data)
            : base(data as ICloneable)
        {
            this.mObject = data as UserGroupBase;
        }

        #endregion

        #region Functions

        public int GetId()
        {
            return mObject.mId;
        }

        public abstract int GetGroupId();

        #endregion

        #region Events

        internal event NameChangedEventHandler PreviewNameChange;

        #endregion
    }
}
