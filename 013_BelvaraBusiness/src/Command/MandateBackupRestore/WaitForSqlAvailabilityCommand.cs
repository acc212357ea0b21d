/*
 * Waits until the first configured database accepts connections while a wait dialog runs on its
 * own STA thread. Execute blocks until the form is shown, then polls by opening a connection,
 * pausing between failed attempts. It then closes the dialog through Invoke and, if every attempt
 * failed, flags a timeout in the command options.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using Belvara.Business.UI.SqlWaitDialog;
using Belvara.Components;
using Belvara.Components.Command;
using Belvara.Components.Configuration.Application;
using Torrovel.Privolia.Foundation.Service;

namespace Belvara.Business.Command.MandateBackupRestore
{
	internal class WaitForSqlAvailabilityCommand : AbstractCommand
	{
		public static readonly string commandName = typeof(WaitForSqlAvailabilityCommand).FullName;

		public static readonly string optionNameSqlAvailabilityTimeout = "SqlAvailabilityTimeout";

		public WaitForSqlAvailabilityCommand()
			: base(WaitForSqlAvailabilityCommand.commandName)
		{
		}

		public override void Execute()
		{
			DbmsConfiguration[] dbmsConfigurations = (DbmsConfiguration[])ServiceRegistry.ConfigurationService.GetValue(ConfigurationConstants.DbmsConfigurations);
			// With no configuration, the command returns without showing the dialog or setting the
			// flag.
			if (dbmsConfigurations.Length < 1)
			{
				return;
			}

			// A 2-second connect timeout keeps each failed attempt short.
			string cs = new SqlConnectionStringBuilder(dbmsConfigurations[0].ConnectionString)
			{
				ConnectTimeout = 2
			}.ConnectionString;

			SqlWaitDialog waitDialog = null;
			ManualResetEventSlim dialogReady = new ManualResetEventSlim(false);

			Thread dialogThread = new Thread(() =>
			{
				waitDialog = new SqlWaitDialog();
				waitDialog.Shown += (s, e) => dialogReady.Set();
				Application.Run(waitDialog);
			});
			dialogThread.SetApartmentState(ApartmentState.STA);
			dialogThread.IsBackground = true;
			dialogThread.Start();

			// Wait until the dialog is actually shown on screen
			dialogReady.Wait();

			bool available = false;
			// At most 36 attempts with 35 pauses of 50 × 100 ms give about 175 seconds of waiting
			// plus connect time. Only SqlException is swallowed; any other exception leaves
			// Execute.
			for (int i = 0; i < 36 && !available; i++)
			{
				try
				{
					using (SqlConnection conn = new SqlConnection(cs))
					{
						conn.Open();
						available = true;
					}
				}
				catch (SqlException)
				{
				}

				// Wait 5 seconds, pumping messages
				if (!available && i < 35)
				{
					for (int j = 0; j < 50; j++)
					{
						Application.DoEvents();
						Thread.Sleep(100);
					}
				}
			}

			// Close the dialog from its own thread
			if (waitDialog != null && waitDialog.IsHandleCreated)
			{
				// Close must run on the dialog's own UI thread, so it is marshalled with
				// Invoke. Closing the form ends Application.Run on that thread.
				waitDialog.Invoke((Action)(() => waitDialog.Close()));
			}

			if (!available)
			{
				// A successful connection leaves the option untouched.
				base.CommandOptions.SetValue(WaitForSqlAvailabilityCommand.optionNameSqlAvailabilityTimeout, true);
			}
		}
	}
}
