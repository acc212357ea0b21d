#region Using Directives
using System.Runtime.CompilerServices;
#endregion

namespace Torrovel.Privolia.Foundation.Service
{
    /// <summary>
    /// Suiteify services need a common instance, thus we create them in a static class that is shared by all brands.
    /// </summary>
    public static class ServiceFactoryRegistry
    {
        #region Static Constructor

        /// <summary>
        /// Runs before the first access to ServiceFactory, so the default factory is in place
        /// unless it is replaced afterwards.
        /// </summary>
        static ServiceFactoryRegistry()
        {
            if (ServiceFactory == null)
            {
                ServiceFactory = new ServiceFactory();
            }
        }

        #endregion

        #region Public Static Properties

        /// <summary>
        /// Replace this before ServiceRegistry is first touched, because ServiceRegistry reads it
        /// only once, in its static constructor.
        /// </summary>
        public static IServiceFactory ServiceFactory
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return serviceFactory; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { serviceFactory = value; }
        }

        #endregion

        #region Private Static Fields

        private static IServiceFactory serviceFactory;

        #endregion
    }
}
