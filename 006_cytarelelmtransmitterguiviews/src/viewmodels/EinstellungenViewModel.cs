/*
 * Backs the settings window. It loads the transfer mode, and whether it may be changed, from the
 * plugin's database access, and lets the user save a changed mode. It also offers two connection
 * checks against the service through SwissdecConnector. Ping sends an unprotected request and
 * compares clock times. The interoperability check sends a signed and encrypted request with two
 * decimals and an umlaut string, then shows locally computed results beside the returned ones.
 * Both checks report their outcome in a message box and clean up the proxy's files in a finally
 * block.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.Windows;
using System.Windows.Input;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.data.proxy;
using cytarel.elm.data.service;
using cytarel.elm.transmitter.gui.views.common;
using cytarel.elm.transmitter.gui.views.models;
using cytarel.elm.transmitter.gui.views.Properties;
using PluginFactory = cytarel.elm.transmitter.gui.views.common.PluginFactory;

namespace cytarel.elm.transmitter.gui.views.viewmodels
{
    public class EinstellungenViewModel : NotifyPropertyChanged
    {
        public EinstellungenViewModel()
        {
            // Must be set before InitData, which reads the transfer mode and its modifiability
            // from it.
            DatabaseAccess = PluginFactory.Plugin.DatabaseAccess;
            Data = InitData();
            // Ping and the interop check read Data when the command runs, so they use the mode
            // currently chosen in the window, not the stored one.
            PingCommand = new RelayCommand(o => Ping(Data.TransferMode), null);
            SaveCommand = new RelayCommand(Save, null);
            InteropCommand = new RelayCommand(o => CheckInteroperability(Data), null);
        }

        private static void CheckInteroperability(EinstellungenModel settings)
        {
            var connector = new SwissdecConnector(PluginFactory.Plugin, settings.TransferMode);
            var client = connector.GetProxy(ProtectionLevel.EncryptAndSign);
            try
            {
                // FirstOperand is fixed, while SecondOperand comes from the user-editable
                // DecimalValue, which starts at 2.25.
                var interop = new CheckInteroperabilityRequest
                {
                    FirstOperand = 999000000000.00m,
                    SecondOperand = settings.DecimalValue,
                    MonitoringID = PluginFactory.Plugin.Config.MonitoringId,
                    UmlautString = "ÄËÖÜÁÉÓÚÀÈÒÙÂÊÔÛ",
                    SystemDateTime = DateTime.Now,
                    UserAgent = connector.GetUserAgent()
                };
                CheckInteroperabilityResponse response;
                using (new WaitCursor())
                {
                    response = client.CheckInteroperability(interop);
                }
                // A null response gets its own message; exceptions thrown by the call end in the
                // catch below.
                if (response == null)
                {
                    MessageBoxExt.ShowError(Properties.Resources.DieInteroperabilitaetspruefungIstFehlgeschlagen);
                    return;
                }
                ReportInteropResuls(interop, response);
            }
            catch (Exception e)
            {
                MessageBoxExt.Show(e);
            }
            finally
            {
                // Runs on every path, including the early return for a null response.
                SalaryDeclarationProcessor.CleanupProxyFiles(client);
            }
        }

        private static void ReportInteropResuls(CheckInteroperabilityRequest interop, CheckInteroperabilityResponse response)
        {
            var interopModel = new InteropModel
            {
                Zeitabweichung = interop.SystemDateTime - response.SystemDateTime,
                Distributor =
                {
                    Addition = interop.FirstOperand + interop.SecondOperand,
                    Umlaut = interop.UmlautString.ToLower(),
                    Subtraktion = interop.FirstOperand - interop.SecondOperand
                },
                Transmitter =
                {
                    Addition = response.AdditionResult,
                    Subtraktion = response.SubtractionResult,
                    Umlaut = response.UmlautString
                }
            };
            Controls.ShowDialog<InteropResult>(350, 450, () => new InteropResult(interopModel));
        }

        private void Save(object parameter)
        {
            try
            {
                // If storing the mode throws, the error is shown and the window stays open.
                DatabaseAccess.TransferMode = Data.TransferMode;
            }
            catch (Exception e)
            {
                MessageBoxExt.Show(e);
                return;
            }

            // With a non-Window parameter the mode is still stored, but nothing is closed.
            var win = parameter as Window;
            if (win != null)
            {
                win.DialogResult = true;
                win.Close();
            }
        }

        private static void Ping(ElmUrl mode)
        {
            using (new WaitCursor())
            {
                var connector = new SwissdecConnector(PluginFactory.Plugin, mode);
                var client = connector.GetProxy(ProtectionLevel.None);

                try
                {
                    var request = new PingRequest
                    {
                        SystemDateTime = DateTime.Now,
                        UserAgent = connector.GetUserAgent(),
                        MonitoringID = PluginFactory.Plugin.Config.MonitoringId,
                    };

                    var response = client.Ping(request);

                    // A default DateTime in the response counts the same as no answer.
                    if (response == null || response.SystemDateTime == DateTime.MinValue)
                    {
                        MessageBoxExt.ShowError(Properties.Resources.FehlerPingLiefertKeineAntwortZurueck);
                        return;
                    }

                    var dif = (request.SystemDateTime - response.SystemDateTime);
                    // The tolerance is two minutes either way. A difference of -3 min 7 s exceeds
                    // it and is shown as "00:03:07.00h". The seconds apply the "00.00" format to
                    // an integer, so the fraction is always ".00".
                    if (Math.Abs(dif.TotalMinutes) > 2)
                    {
                        var strTime =
                            $"{Math.Abs(dif.Hours):D2}"
                            + $":{Math.Abs(dif.Minutes):D2}"
                            + $":{Math.Abs(dif.Seconds):00.00}h";
                        MessageBoxExt.ShowError(string.Format(Properties.Resources.FehlerVerbindungstestErgibtZuGrosseZeitdifferenz, strTime));
                        return;
                    }
                }
                catch (WebException)
                {
                    MessageBoxExt.ShowError(Properties.Resources.FehlerVerbindungKonnteNichtHergestelltWerden);
                    return;
                }
                catch (IOException)
                {
                    // An IOException is reported as a wrong data-exchange setting rather than as a
                    // connection failure.
                    MessageBoxExt.ShowError(Properties.Resources.FehlerUnterEinstellungenIstDatenaustauschFalsch);
                    return;
                }
                catch (Exception e)
                {
                    MessageBoxExt.ShowError(e.Message);
                    return;
                }
                finally
                {
                    SalaryDeclarationProcessor.CleanupProxyFiles(client);
                }
            }
            // Reached only when no check returned early, and shown after the wait cursor is
            // disposed.
            MessageBoxExt.Show(Properties.Resources.VerbindungErfolgreichGetestet, null, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private EinstellungenModel InitData()
        {
            return new EinstellungenModel
            {
                CanModifyTransferMode = DatabaseAccess.CanModifyTransferMode,
                TransferMode = DatabaseAccess.TransferMode,
                DecimalValue = 2.25m
            };
        }

        public EinstellungenModel Data { get; private set; }
        protected IDatabaseAccess DatabaseAccess { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand PingCommand { get; private set; }
        public ICommand InteropCommand { get; private set; }
    }
}
