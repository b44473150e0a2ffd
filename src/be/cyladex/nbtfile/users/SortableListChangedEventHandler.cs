/*
 * Event delegate with an object sender and SortableListChangedEventArgs, following the usual .NET
 * sender-and-args shape.
 */
namespace be.cyladex.nbtfile.users
{
    public delegate void SortableListChangedEventHandler(object sender, SortableListChangedEventArgs e);  
}
