/*
 * Wraps a Group for binding. The parameterless constructor wraps a new empty group.
 * RestoreModelState copies the saved state into the same Group object rather than replacing it, so
 * existing references stay valid.
 */
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.users
{
    public class GroupModel : UserGroupModelBase
    {
        public GroupModel()
            : this(new Group())
        { }

        internal GroupModel(Group group)
            : base(group)
        { }

        internal Group GetGroup()
        {
            return (Group)mObject;
        }

        public override void RestoreModelState()
        {
            Group g = (Group)ModelState;
            g.CopyStateTo(GetGroup());
        }

        public override string ToString()
        {
            return mObject.Name;
        }

        public override int GetGroupId()
        {
            return GetId();
        }
    }
}
