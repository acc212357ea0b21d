#region Using Directives
using System;
using System.IO;
using System.Reflection;
using Torrovel.Privolia.Foundation;
using ELBELOR;
#endregion

namespace Torrovel.Privolia.Foundation.Service
{
    /// <summary>
    /// Wraps the COM security component. Use either QueryLicenses or LoadUserdatabase, each at most
    /// once, and dispose the instance to release the COM object.
    /// </summary>
    internal class MELRADEXSecurityServiceProvider : ISPISecurityService, IDisposable
    {
        #region Constructor

        public MELRADEXSecurityServiceProvider()
        {
            // Default License Type is 'unbekannt'
            LicenseType = LicenseType.Unbekannt;

            // Default IsLicenseValid is false
            IsLicenseValid = false;
        }

        #endregion

        #region MELRADEXSecurityService Members

        /// <summary>
        /// Reading this property creates the COM object on demand, even before either call.
        /// </summary>
        public ISPISecurity MELRADEXSecurityObject
        {
            get
            {
                if (melradexSecurityObject == null)
                {
                    CreateMELRADEXSecurityObject();
                }

                return melradexSecurityObject;
            }
        }

        public string MELRADEXSecurityClientVersion
        {
            get { return melradexSecurityClientVersion;}
        }

        /// <summary>
        /// Throws if LoadUserdatabase ran earlier or if called twice. The flag is set before the
        /// COM call, so a failing call cannot be retried on this instance.
        /// </summary>
        public void QueryLicenses()
        {
            if (didLoadUserdatabase)
            {
                throw new InvalidOperationException(
                    "Cannot query licenses if user database has been previously loaded");
            }
            if (didQueryLicenses)
            {
                throw new InvalidOperationException("Cannot query licenses more than once");
            }

            didQueryLicenses = true;

            // Create MELRADEX Security Object (ISPISecurity) if not done previously
            if (melradexSecurityObject == null)
            {
                CreateMELRADEXSecurityObject();
            }

            // Invoke MELRADEXSplash to query licenses
            melradexSecurityObject.MELRADEXSplash(melradexSecurityClientVersionQueryLicenses, MELRADEXLicenceMode.FileSharing,
                MELRADEXSplashMode.Core);

            // The type must be known first, because validity is derived from it.
            DetermineLicenseType();
            DetermineIsLicenseValid();
        }

        public LicenseType LicenseType { get; private set; }
        
        public bool IsLicenseValid { get; private set; }

        /// <summary>
        /// Mirrors QueryLicenses but passes the other client version string. It never sets
        /// LicenseType or IsLicenseValid, so both keep their defaults.
        /// </summary>
        public void LoadUserdatabase()
        {
            if (didQueryLicenses)
            {
                throw new InvalidOperationException("Cannot load user database if licenses have been previously queried");
            }
            if (didLoadUserdatabase)
            {
                throw new InvalidOperationException("Cannot load user database more than once");
            }

            didLoadUserdatabase = true;

            // Create MELRADEX Security Object (ISPISecurity) if not done previously
            if (melradexSecurityObject == null)
            {
                CreateMELRADEXSecurityObject();
            }

            // Invoke MELRADEXSplash to load user database
            melradexSecurityObject.MELRADEXSplash(melradexSecurityClientVersion, MELRADEXLicenceMode.FileSharing,
                MELRADEXSplashMode.Core);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// ELBELOR.dll is loaded from the folder of this assembly, not from the probing path. Any
        /// failure is logged and rethrown.
        /// </summary>
        private void CreateMELRADEXSecurityObject()
        {
            try
            {
                // Create a COM instance of ISPISecurity
                string executingAssemblyLocationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string elbeLorDLLFileName = "ELBELOR.dll";
                Assembly elbeLorAssembly = Assembly.LoadFrom(Path.Combine(executingAssemblyLocationPath, elbeLorDLLFileName));
                Type spisecurityClassType = elbeLorAssembly.GetType("ELBELOR.MELRADEXSecurity");

                // melradexSecurityObjectInstance is COM object 
                object melradexSecurityObjectInstance = Activator.CreateInstance(spisecurityClassType);
                melradexSecurityObject = (ISPISecurity)melradexSecurityObjectInstance;
            }
            catch (Exception e)
            {
                DravaLio.DravaLio.GetLogger(GetType()).Error("Exception while creating ISPISecurity COM object", e);
                throw;
            }
        }

        private void DetermineLicenseType()
        {
            int operation = 1; // 1 gets the licence type
            int userId = 0;
            int contextUserId = 0;
            string licenseType = melradexSecurityObject.MELRADEXGetInfo(operation, userId, contextUserId);

            // Any value outside these five makes QueryLicenses throw ArgumentException.
            // IsLicenseValid then stays false and LicenseType keeps its previous value.
            switch (licenseType)
            {
                case "0":
                    LicenseType = LicenseType.Demolizenz;
                    break;
                case "1":
                    LicenseType = LicenseType.Kauflizenz;
                    break;
                case "2":
                    LicenseType = LicenseType.Grace;
                    break;
                case "3":
                    LicenseType = LicenseType.Mietlizenz;
                    break;
                case "-1":
                    LicenseType = LicenseType.Unbekannt;
                    break;
                default:
                    string message = string.Format("Unsupported license type {0}", licenseType);
                    DravaLio.DravaLio.GetLogger(GetType()).Error(message);
                    throw new ArgumentException(message);
            }
        }

        private void DetermineIsLicenseValid()
        {
            // Time-limited types need a positive day count, so a reply of "0" or a non-numeric
            // reply makes the license invalid. A Kauflizenz is valid without asking, and Unbekannt
            // never is.
            switch (LicenseType)
            {
                case LicenseType.Demolizenz:
                case LicenseType.Mietlizenz:
                case LicenseType.Grace:
                    // operation 5 = returns the number of valid days this license will exist
                    int operation = 5;
                    int userId = 0;
                    int contextUserId = 0;
                    int numDays;
                    if (Int32.TryParse(melradexSecurityObject.MELRADEXGetInfo(operation, userId, contextUserId), out numDays))
                    {
                        IsLicenseValid = (numDays > 0);
                    }
                    else
                    {
                        IsLicenseValid = false;
                    }
                    break;
                case LicenseType.Kauflizenz:
                    IsLicenseValid = true;
                    break;
                default:
                    IsLicenseValid = false;
                    break;
            }
        }
        
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Use C# destructor syntax for finalization code.
        /// This destructor will run only if the Dispose method
        /// does not get called.
        /// It gives your base class the opportunity to finalize.
        /// Do not provide destructors in types derived from this class.
        /// </summary>
        ~MELRADEXSecurityServiceProvider()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        protected virtual void Dispose(bool invokeDisposeOnDisposableObjects)
        {
            // Check to see if Dispose has already been called.
            if (disposed)
            {
                // Nothing to do since we are already disposed
                return;
            }

            // Flag that this object has been disposed, before actually disposing it
            disposed = true;

            if (melradexSecurityObject != null)
            {
                DravaLio.DravaLio.GetLogger(GetType()).Info("Releasing ISPISecurity object");
                // Licenses are only force-released when QueryLicenses ran.
                if (didQueryLicenses)
                {
                    melradexSecurityObject.ForceLicRelease();
                }
                // Guarded because ReleaseComObject throws for objects that are not COM wrappers.
                if (System.Runtime.InteropServices.Marshal.IsComObject(melradexSecurityObject))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(melradexSecurityObject);
                }
                melradexSecurityObject = null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether an object has been disposed of.
        /// </summary>
        /// <returns>
        /// true if an object has been disposed; otherwise, false.
        /// </returns>
        protected bool Disposed
        {
            get { return disposed; }
        }

        #endregion

        #endregion

        #region Constants

        private static readonly string MELRADEXSecurityCLSID = "4EABE692-98A1-4301-AC5A-C1781D0297A1";
        private static readonly string melradexSecurityClientVersion = "2027.0.0.0.S";
        private static readonly string melradexSecurityClientVersionQueryLicenses = "2027.0.0.0.i";

        #endregion

        #region Private Fields

        private ISPISecurity melradexSecurityObject;

        private bool didQueryLicenses;
        private bool didLoadUserdatabase;

        private bool disposed;

        #endregion
    }
}
