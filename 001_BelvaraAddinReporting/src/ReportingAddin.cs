/*
 * Entry point of the reporting add-in. OnConnect creates one ReportFactory and registers it
 * globally, so report names can be resolved through it. OnDisconnect unregisters that same
 * instance and drops the reference. The info properties describe the add-in from its executing
 * assembly and resources.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using Belvara.Components;
using Belvara.Components.Addin;
using Belvara.Components.Reporting;
using Belvara.DAL.Database;
using Belvara.Addin.Reporting.Properties;
using Belvara.Addin.Reporting.ReportData;
using Belvara.Addin.Reporting.Query;
using Belvara.Addin.Reporting.Query.BuchungslisteGenerator;
using Belvara.Addin.Reporting.Query.OPListe;
using Belvara.Addin.Reporting.Query.KontenPlanGenerator;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator;
using Belvara.Addin.Reporting.Query.KontoBuchungenGenerator;
using Belvara.Addin.Reporting.Query.BuchungenGenerator;

namespace Belvara.Addin.Reporting
{
    #region ReportingAddin

    /// <summary>
    /// Reporting Addin main entry class
    /// </summary>
    public sealed class ReportingAddin : AddinBase, IBelvaraAddinInfo
    {
        #region data

        /// <summary>
        /// Holds the registered instance so that OnDisconnect can unregister exactly the object
        /// that was registered.
        /// </summary>
        ReportFactory factory = null;

        #endregion // data

        #region Addin Schnittstelle

        /// <summary>
        /// OnConnect is called by the BELVARA global environment to
        /// tell the AddIn it's being integrated in the systems
        /// </summary>
        /// <param name="application">A reference to the BELVARA Application object</param>
        /// <param name="cookie">Unique ID from BELVARA.GLOBAL to identify the instance of the AddIn</param>
        public override void OnConnect(IApplication application, int cookie)
        {
            factory = new ReportFactory();
            ReportFactoryRegistry.RegisterReportFactory(factory);
        }

        public override void OnDisconnect()
        {
            // Unregistering must happen before the field is cleared, because the registry needs
            // the same reference that was registered.
            ReportFactoryRegistry.UnregisterReportFactory(factory);
            factory = null;
        }

        #endregion //Addin Schnittstelle


        #region IBelvaraAddinInfo Members

        public string Name
        {
            get
            {
                // The name is read from the assembly that contains this class.
                return Assembly.GetExecutingAssembly().GetName().Name;
            }
        }

        public string Version
        {
            get
            {
                // The version is the file version of the assembly file at Filepath, not the
                // assembly version.
                return FileVersionInfo.GetVersionInfo(this.Filepath).FileVersion.ToString();
            }
        }

        public string Filepath
        {
            get
            {
                return Assembly.GetExecutingAssembly().Location;
            }
        }

        public int Filesize
        {
            get
            {
                // Always reports 0, whatever the real file size.
                return 0;
            }
        }

        public DateTime Filedate
        {
            // Returns the time of each call, so the value changes on every read.
            get { return DateTime.Now; }
        }

        public string Descr
        {
            // The description comes from the resource file, so it follows the resource culture.
            get { return Resources.AddinDescription; }
        }

        public string AdditionalInfo
        {
            get { return String.Empty; }
        }


        #endregion
    }

    #endregion //class ReportingAddin
}
