/*
 * Extends TaskCompletionSource with a settable Tag of type TTag, so a value can travel with the
 * pending task; each constructor passes its arguments straight to the base.
 */
using System.Threading.Tasks;

namespace be.cyladex.nbtbase.classes
{ 
    public class TaskCompletionSourceTagged<TTag, TResult> : TaskCompletionSource<TResult>
    {

        public TTag Tag { get; set; }

        public TaskCompletionSourceTagged()
        { }

        public TaskCompletionSourceTagged(object state)
            : base(state)
        { }

        public TaskCompletionSourceTagged(TaskCreationOptions creationOptions)
            : base(creationOptions)
        { }

        public TaskCompletionSourceTagged(object state, TaskCreationOptions creationOptions)
            : base(state, creationOptions)
        { }
    }
}
