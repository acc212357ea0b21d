/*
 * Applies a plausibility-state reply to a JobStatus in place. First the job-level warnings and
 * infos are appended to the status as "code description" strings. Then each receiver in
 * status.Institutions.ReceiverStates is routed by its Typ to a parser for its institution. Most
 * institutions deliver an array of working states, which ProcessMultipleResponseStates filters by
 * institutionIDRef against the receiver's Idref. Tax and statistics have their own parsers that
 * read one state without that filter. Each parser writes the state, ids, transmission date,
 * credentials and messages onto the receiver, and the returned success flag is the AND of all
 * receiver results.
 */
using System;
using System.Collections.Generic;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using static cytarel.elm.data.data.ElmDetail;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common {
    /// <summary>
    /// Keeps no fields; every call works only on the objects passed in, so one instance can be
    /// reused.
    /// </summary>
    public class ResponseParser {
        /// <summary>
        /// Returns the same status instance it was given, mutated. success starts true and becomes
        /// false only when a receiver parser returns false. One failing receiver does not stop the
        /// loop, so later receivers are still updated. If ps.Item is not a
        /// PlausibleNotificationsType, nothing changes and success stays true.
        /// </summary>
        public JobStatus ParseResponseStatus(JobStatus status, PlausibilityStateType ps, out bool success) {
            success = true;
            // Any exception, such as a failed cast of an Item or a null JobState, is shown to the
            // user and swallowed. The status is then returned with whatever updates were applied
            // before the throw, and success keeps its value at that moment.
            try {
                if (ps.Item is PlausibleNotificationsType psnoti) {
                    // Job-level messages go to the status lists; receiver-level messages from
                    // success states go to each receiver's own lists in the parsers below.
                    AddNotificationsTo(status.Warnings, psnoti.Warning);
                    AddNotificationsTo(status.Infos, psnoti.Info);
                    foreach (var receiver in status.Institutions.ReceiverStates) {
                        if (!ParseOneResponseReceiver(receiver, psnoti)) {
                            success = false;
                        }
                    }
                }

                return status;
            } catch (Exception ex) {
                MessageBoxExt.ShowError(Resources.FehlerBeimInterpretierenDerStatusMeldung + Environment.NewLine + Environment.NewLine + ex.Message);
                return status;
            }
        }

        /// <summary>
        /// Appends one entry per notification: DescriptionCode, a space, then Description, so code
        /// "E1" with text "x" gives "E1 x". A null array adds nothing. Entries are appended, not
        /// merged, so parsing the same reply twice duplicates them.
        /// </summary>
        private void AddNotificationsTo(List<string> infos, NotificationType[] notifications) {
            if (notifications == null) {
                return;
            }

            foreach (var noti in notifications) {
                infos.Add(noti.DescriptionCode + " " + noti.Description);
            }
        }

        /// <summary>
        /// Dispatches on receiver.Typ. Any Typ value without a case falls through the switch,
        /// leaving the receiver untouched and returning true.
        /// </summary>
        private bool ParseOneResponseReceiver(ReceiverStatus receiver, PlausibleNotificationsType psnoti) {
            bool success = true;

            switch (receiver.Typ) {
                case InstitutionType.AHV:
                    if (!ParseAhvResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
                case InstitutionType.UVG:
                    if (!ParseUvgResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
                case InstitutionType.UVGZ:
                    if (!ParseUvgzResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
                case InstitutionType.KTG:
                    if (!ParseKtgResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
                case InstitutionType.BVG:
                    if (!ParseBvgResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
                case InstitutionType.FAK:
                    if (!ParseFakResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
                // Tax and statistics go to dedicated parsers because their JobState members are
                // not WorkingStateMultiType arrays: Tax holds TaxWorkingStateType entries and
                // Statistic is a single state.
                case InstitutionType.TAX:
                    if (!ParseTaxResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
                case InstitutionType.Statistik:
                    if (!ParseBfsResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
                case InstitutionType.QST:
                    if (!ParseQstResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
                case InstitutionType.TaxCrossborder:
                    if (!ParseTaxCrossborderResponse(psnoti, receiver)) {
                        success = false;
                    }

                    break;
            }

            return success;
        }

        /// <summary>
        /// Each of these wrappers only selects the JobState array for its institution; all Idref
        /// filtering and state mapping happens in ProcessMultipleResponseStates.
        /// </summary>
        private bool ParseAhvResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            return ProcessMultipleResponseStates(receiver, psnoti.JobState.AHVAVS);
        }

        private bool ParseQstResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            return ProcessMultipleResponseStates(receiver, psnoti.JobState.TaxAtSource);
        }

        private bool ParseTaxCrossborderResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            return ProcessMultipleResponseStates(receiver, psnoti.JobState.TaxCrossborder);
        }

        private bool ParseFakResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            return ProcessMultipleResponseStates(receiver, psnoti.JobState.FAKCAF);
        }

        private bool ParseBvgResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            return ProcessMultipleResponseStates(receiver, psnoti.JobState.BVGLPP);
        }

        private bool ParseKtgResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            return ProcessMultipleResponseStates(receiver, psnoti.JobState.KTGAMC);
        }

        private bool ParseUvgzResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            return ProcessMultipleResponseStates(receiver, psnoti.JobState.UVGZLAAC);
        }

        private bool ParseUvgResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            return ProcessMultipleResponseStates(receiver, psnoti.JobState.UVGLAA);
        }

        /// <summary>
        /// Only the first element of JobState.Tax is read, and it is applied without comparing
        /// institutionIDRef to receiver.Idref. A null array leaves the receiver unchanged and
        /// returns true. An empty array throws on the index, which ParseResponseStatus catches and
        /// reports.
        /// </summary>
        private bool ParseTaxResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            var success = true;
            TaxWorkingStateType state = null;
            if (psnoti.JobState.Tax != null) {
                state = psnoti.JobState.Tax[0];
            }

            if (state != null) {
                // ItemElementName tells which type Item holds, so the casts depend on it: Error
                // carries an ErrorResponseType, Success a TaxStateSuccessType.
                if (state.ItemElementName == ItemChoiceType10.Error) {
                    var tresp = new SafeErrorResponseType((ErrorResponseType) state.Item);
                    receiver.Status = ResponseState.Error;
                    receiver.ErrorMessage = tresp.EndUserInformation;
                    success = false;
                }

                if (state.ItemElementName == ItemChoiceType10.Processing) {
                    receiver.Status = ResponseState.Processing;
                }

                if (state.ItemElementName == ItemChoiceType10.MinimalResponseState) {
                    receiver.Status = ResponseState.Validating;
                }

                // A success whose code is neither OK nor OKWaCo changes nothing and still returns
                // true. Unlike the multi-state path, this path sets no ResponseState code and no
                // completion credentials.
                if (state.ItemElementName == ItemChoiceType10.Success) {
                    var tresp = (TaxStateSuccessType) state.Item;
                    if (tresp.ResponseState.Code == ResponseCodeType.OK || tresp.ResponseState.Code == ResponseCodeType.OKWaCo) {
                        receiver.Status = ResponseState.Accepted;
                        receiver.ResponseId = tresp.AddresseeContext.ResponseID;
                        receiver.RequestId = tresp.AddresseeContext.RequestID;
                        receiver.TransDate = tresp.AddresseeContext.TransmissionDate;

                        AddNotificationsTo(receiver.Warnings, tresp.ResponseState.Warning);
                        AddNotificationsTo(receiver.Infos, tresp.ResponseState.Info);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Statistic is a single state, so no Idref filter applies: whatever it holds is written to
        /// every receiver of type Statistik. Null means there is no statistics state yet and counts
        /// as success.
        /// </summary>
        private bool ParseBfsResponse(PlausibleNotificationsType psnoti, ReceiverStatus receiver) {
            var state = psnoti.JobState.Statistic;
            if (state == null) { return true; }
            var success = true;
            if (state.ItemElementName == ItemChoiceType9.Error) {
                var tresp = new SafeErrorResponseType((ErrorResponseType) state.Item);
                receiver.Status = ResponseState.Error;
                receiver.ErrorMessage = tresp.EndUserInformation;
                success = false;
            }

            if (state.ItemElementName == ItemChoiceType9.Processing) {
                receiver.Status = ResponseState.Processing;
            }

            if (state.ItemElementName == ItemChoiceType9.MinimalResponseState) {
                receiver.Status = ResponseState.Validating;
            }

            if (state.ItemElementName == ItemChoiceType9.Success) {
                // eigentliche Antwort vom BFS steht im Completion-Element
                // dieses muss erst von der CompletionAndResulType geholt werden.
                var tresp = (SuccessResponseType) state.Item;
                if (tresp.ResponseState.Code == ResponseCodeType.OK || tresp.ResponseState.Code == ResponseCodeType.OKWaCo) {
                    receiver.Status = ResponseState.Accepted;
                    receiver.ResponseId = tresp.AddresseeContext.ResponseID;
                    receiver.RequestId = tresp.AddresseeContext.RequestID;
                    receiver.TransDate = tresp.AddresseeContext.TransmissionDate;
                    receiver.ResponseState = tresp.ResponseState.Code;

                    // The three credential sources are applied in a fixed order, and later ones
                    // overwrite earlier ones. CompletionAndResult sets or clears key, password,
                    // URL and expiry. Result then overrides key and password. DialogAndResult
                    // overrides key and password and puts the literal "Dialog" into Compurl. If
                    // CompletionAndResult is null, earlier receiver values stay unless a later
                    // block sets them.
                    var comresult = tresp.CompletionAndResult;
                    if (comresult != null) {
                        if (comresult.Credentials != null) {
                            receiver.Compkey = comresult.Credentials.Key;
                            receiver.Comppwd = comresult.Credentials.Password;
                        } else {
                            receiver.Compkey = string.Empty;
                            receiver.Comppwd = string.Empty;
                        }

                        if (comresult.Completion != null) {
                            receiver.Compurl = comresult.Completion.Url;
                            receiver.ExpDate = comresult.Completion.ExpiryDate;
                        } else {
                            receiver.Compurl = string.Empty;
                            receiver.ExpDate = null;
                        }
                    }

                    if (tresp.Result?.Credentials != null) {
                        receiver.Compkey = tresp.Result.Credentials.Key;
                        receiver.Comppwd = tresp.Result.Credentials.Password;
                    }

                    if (tresp.DialogAndResult?.Credentials != null) {
                        receiver.Compurl = "Dialog"; // als "Kennzeichnung" abgelegt
                        receiver.Compkey = tresp.DialogAndResult.Credentials.Key;
                        receiver.Comppwd = tresp.DialogAndResult.Credentials.Password;
                    }

                    // Receiver-level warnings and infos are added only for accepted responses.
                    AddNotificationsTo(receiver.Warnings, tresp.ResponseState.Warning);
                    AddNotificationsTo(receiver.Infos, tresp.ResponseState.Info);
                }
            }

            return success;
        }

        /// <summary>
        /// Walks every working state and applies only those whose institutionIDRef equals
        /// receiver.Idref; entries for other institutions of the same kind are ignored. Each match
        /// overwrites Status and the other fields, so the last matching entry in array order
        /// decides the final state. success, however, stays false once any matching error is seen.
        /// Example: entries [Error for A, Success OK for A] leave A Accepted with the error message
        /// still set, and return false. A null array returns true and leaves the receiver as it
        /// was.
        /// </summary>
        private bool ProcessMultipleResponseStates(ReceiverStatus receiver, WorkingStateMultiType[] state) {
            if (state == null) {
                return true;
            }

            var success = true;

            foreach (var s in state) {
                if (s.ItemElementName == ItemChoiceType9.Error) {
                    // The error wrapper is built for every error entry, including ones for other
                    // institutions, but only matching entries are written to the receiver.
                    var tresp = new SafeErrorResponseType((ErrorResponseType) s.Item);
                    if (s.institutionIDRef == receiver.Idref) {
                        receiver.Status = ResponseState.Error;
                        receiver.ErrorMessage = tresp.EndUserInformation;
                        success = false;
                    }
                }

                // Processing and MinimalResponseState map to the receiver's Processing and
                // Validating states respectively.
                if (s.ItemElementName == ItemChoiceType9.Processing && s.institutionIDRef.Equals(receiver.Idref)) {
                    receiver.Status = ResponseState.Processing;
                }

                if (s.ItemElementName == ItemChoiceType9.MinimalResponseState && s.institutionIDRef.Equals(receiver.Idref)) {
                    receiver.Status = ResponseState.Validating;
                }

                // A success entry whose code is neither OK nor OKWaCo is skipped entirely, so the
                // receiver keeps whatever an earlier entry set.
                if (s.ItemElementName == ItemChoiceType9.Success) {
                    var tresp = (SuccessResponseType) s.Item;
                    if (tresp.ResponseState.Code == ResponseCodeType.OK || tresp.ResponseState.Code == ResponseCodeType.OKWaCo) {
                        if (s.institutionIDRef == receiver.Idref) {
                            receiver.Status = ResponseState.Accepted;
                            receiver.ResponseId = tresp.AddresseeContext.ResponseID;
                            receiver.RequestId = tresp.AddresseeContext.RequestID;
                            receiver.TransDate = tresp.AddresseeContext.TransmissionDate;
                            receiver.ResponseState = tresp.ResponseState.Code;

                            // Same credential precedence as in ParseBfsResponse:
                            // CompletionAndResult first, then Result, then DialogAndResult with
                            // the "Dialog" marker in Compurl.
                            var comresult = tresp.CompletionAndResult;
                            if (comresult != null) {
                                if (comresult.Credentials != null) {
                                    receiver.Compkey = comresult.Credentials.Key;
                                    receiver.Comppwd = comresult.Credentials.Password;
                                } else {
                                    receiver.Compkey = string.Empty;
                                    receiver.Comppwd = string.Empty;
                                }

                                if (comresult.Completion != null) {
                                    receiver.Compurl = comresult.Completion.Url;
                                    receiver.ExpDate = comresult.Completion.ExpiryDate;
                                } else {
                                    receiver.Compurl = string.Empty;
                                    receiver.ExpDate = null;
                                }
                            }

                            if (tresp.Result?.Credentials != null) {
                                receiver.Compkey = tresp.Result.Credentials.Key;
                                receiver.Comppwd = tresp.Result.Credentials.Password;
                            }

                            if (tresp.DialogAndResult?.Credentials != null) {
                                receiver.Compurl = "Dialog"; // als "Kennzeichnung" abgelegt
                                receiver.Compkey = tresp.DialogAndResult.Credentials.Key;
                                receiver.Comppwd = tresp.DialogAndResult.Credentials.Password;
                            }

                            // Matching success entries append to the receiver's lists, so two
                            // matching entries add both sets of messages.
                            AddNotificationsTo(receiver.Warnings, tresp.ResponseState.Warning);
                            AddNotificationsTo(receiver.Infos, tresp.ResponseState.Info);
                        }
                    }
                }
            }

            return success;
        }
    }
}
