/*
 * Delegate passing the UserModel, the new unsigned ID and a CancelEventArgs handlers can cancel.
 */
using System.ComponentModel;

namespace be.cyladex.nbtfile.users
{
    public delegate void ProximityIDChangedEventHandler(UserModel sender, uint newID, CancelEventArgs e);
}
