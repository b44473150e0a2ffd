/*
 * Delegate passing the UserModel and a PreviewCancelEventArgs typed to a bool value.
 */
using be.cyladex.nbtfile.CustomEventArgs;

namespace be.cyladex.nbtfile.users
{
    public delegate void PreviewIsSystemIntegratorChangedHandler(UserModel sender, PreviewCancelEventArgs<bool> e);
}
