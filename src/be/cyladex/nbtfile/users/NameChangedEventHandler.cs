/*
 * Delegate giving the target UserGroupModelBase, the new name string and a CancelEventArgs
 * handlers can cancel.
 */
using System.ComponentModel;

namespace be.cyladex.nbtfile.users
{
    public delegate void NameChangedEventHandler(UserGroupModelBase target, string newName, CancelEventArgs e);
}
