/*
 * Delegate passing the UserModel and a CancelEventArgs whose Cancel flag handlers can set.
 */
using System.ComponentModel;

namespace be.cyladex.nbtfile.users
{
    public delegate void AllowLoggingEnabledEventHandler(UserModel sender, CancelEventArgs e);
}
