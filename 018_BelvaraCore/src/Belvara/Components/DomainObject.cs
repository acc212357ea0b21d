using System.ComponentModel;

namespace Belvara.Components
{
    /// <summary>Marker of all domain objects.</summary>
    public interface IDomainObject
    {
    }

    /// <summary>An object that can be locked for editing, by type and ID.</summary>
    public interface ILockable
    {
        string LockableObjectId { get; }
        LockableObjectType LockableObjectType { get; }
    }

    /// <summary>An object whose stored rows carry a revision (optimistic versioning).</summary>
    public interface IRevisionable
    {
    }

    /// <summary>
    /// Base of the domain objects: change tracking (IsDirty) and property change notification.
    /// </summary>
    public abstract class AbstractDomainObject : IDomainObject, ILockable, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>True once a value was changed after the object was read.</summary>
        public bool IsDirty { get; set; }

        public abstract string LockableObjectId { get; }

        public abstract LockableObjectType LockableObjectType { get; }

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
