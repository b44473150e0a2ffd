using System;
using System.ComponentModel;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// Base of the editing models: keeps a copy of the model as it was when editing began, so
    /// RestoreModelState can put it back; PropertyChanged and ObjectsAreEquals come from ModelBase.
    /// </summary>
    public abstract class ViewModelBase : ModelBase
    {
        protected ViewModelBase(ICloneable model)
        {
            ModelState = model == null ? null : model.Clone();
        }

        /// <summary>The copy taken when the model was handed in.</summary>
        public object ModelState { get; private set; }

        /// <summary>Copies the saved state back into the model.</summary>
        public abstract void RestoreModelState();
    }
}
