namespace Belvara.Components.Addin
{
    /// <summary>The host application an add-in is connected to.</summary>
    public interface IApplication
    {
    }

    /// <summary>Base of the add-ins the accounting program loads: the host connects and disconnects them.</summary>
    public abstract class AddinBase
    {
        /// <summary>Called by the host when the add-in is integrated; cookie identifies this instance.</summary>
        public abstract void OnConnect(IApplication application, int cookie);

        /// <summary>Called by the host before the add-in is unloaded.</summary>
        public abstract void OnDisconnect();
    }

    /// <summary>What the host shows about an add-in.</summary>
    public interface IBelvaraAddinInfo
    {
        string Name { get; }
        string Version { get; }
        string Filepath { get; }
        int Filesize { get; }
        System.DateTime Filedate { get; }
        string Descr { get; }
        string AdditionalInfo { get; }
    }
}
