/*
 * Turns a GetResultFromDeclareSalaryResponse into a single ReceiverResult status and stores it for
 * a detail record. ProcessResult calls ParseResponse and derives a release flag from the status
 * with GetFreigabeStatus. It then passes detail.Id, the status and the flag to
 * IDatabaseAccess.UpdateDetailStatus. ParseResponse tries the institution parsers in turn; a
 * parser claims the response by type-testing SalaryResult.Item. It then maps the inner item to
 * DataPlausible, Error, Processing, Send or, for FAK, Dialog. Error items go through a shared
 * helper that also records the message.
 */
using System;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;
using cytarel.elm.data.interfaces;
using cytarel.elm.transmitter.gui.views.data;
using cytarel.elm.transmitter.gui.views.Properties;

namespace cytarel.elm.transmitter.gui.views.common {
    /// <summary>
    /// Keeps no fields, so one instance can be reused across responses.
    /// </summary>
    class ResultProcessor {
        /// <summary>
        /// A null response returns without touching the database. Parse errors are shown to the
        /// user inside ParseResponse but do not stop the update, so a partially filled or default
        /// ReceiverResult can still be written.
        /// </summary>
        internal void ProcessResult(IDatabaseAccess databaseAccess, ElmDetail detail, GetResultFromDeclareSalaryResponse response) {
            if (response == null) {
                return;
            }

            var result = ParseResponse(response);
            var freigabeStatus = GetFreigabeStatus(result);

            databaseAccess.UpdateDetailStatus(detail.Id, result.ResultStatus, freigabeStatus);
        }

        /// <summary>
        /// Maps the status to the flag passed on to UpdateDetailStatus. Send gives false, and
        /// DataPlausible and Error give true. Every other status, such as Processing or Dialog,
        /// gives null.
        /// </summary>
        private static bool? GetFreigabeStatus(ReceiverResult result) {
            bool? freigabeStatus = null;

            switch (result.ResultStatus) {
                case ResultStatusType.Send:
                    freigabeStatus = false;
                    break;
                case ResultStatusType.DataPlausible:
                case ResultStatusType.Error:
                    freigabeStatus = true;
                    break;
            }

            return freigabeStatus;
        }

        /// <summary>
        /// Parsers are tried in a fixed order, and the first one whose outer type test matches ends
        /// the search, even if it could not classify the inner item. If none matches, the new
        /// ReceiverResult is returned with its default ResultStatus. A null SalaryResult throws on
        /// the first access to Item; that exception is caught, reported in a message box, and the
        /// default result is returned.
        /// </summary>
        internal ReceiverResult ParseResponse(GetResultFromDeclareSalaryResponse response) {
            var receiver = new ReceiverResult();
            var salaryResult = response.SalaryResult;

            try {
                if (ParseAhvResult(salaryResult, receiver)) {
                    return receiver;
                }

                if (ParseUvgResult(salaryResult, receiver)) {
                    return receiver;
                }

                if (ParseUvgzResult(salaryResult, receiver)) {
                    return receiver;
                }

                if (ParseKtgResult(salaryResult, receiver)) {
                    return receiver;
                }

                if (ParseFakResult(salaryResult, receiver)) {
                    return receiver;
                }

                if (ParseBfsResult(salaryResult, receiver)) {
                    return receiver;
                }

                if (ParseQstResult(salaryResult, receiver)) {
                    return receiver;
                }

                if (ParseGrenzgangResult(salaryResult, receiver)) {
                    return receiver;
                }
            } catch (Exception ex) {
                MessageBoxExt.ShowError(Resources.FehlerBeimInterpretierenDerResultMeldung + Environment.NewLine + Environment.NewLine + ex.Message);
            }

            return receiver;
        }

        /// <summary>
        /// Each Parse*Result follows the same pattern. It returns false if SalaryResult.Item is not
        /// this institution's result type. Otherwise it classifies result.Item as success, error,
        /// processing or minimal state and returns true. An inner item matching none of these
        /// leaves ResultStatus unchanged but still returns true.
        /// </summary>
        private bool ParseAhvResult(SalaryResultType salaryResult, ReceiverResult receiver) {
            if (salaryResult.Item is AHVAVSSalaryResultType result) {
                if (result.Item is AHVAVSSuccessType) {
                    receiver.ResultStatus = ResultStatusType.DataPlausible;
                } else if (!ParseErrorResponseType(result.Item, receiver)) {
                    if (result.Item is AHVAVSProcessingType) {
                        receiver.ResultStatus = ResultStatusType.Processing;
                    } else if (result.Item is AHVAVSMinimalResultStateType) {
                        receiver.ResultStatus = ResultStatusType.Send;
                    }
                }

                return true;
            }

            return false;
        }

        private static bool ParseUvgResult(SalaryResultType salaryResult, ReceiverResult receiver) {
            if (salaryResult.Item is UVGLAASalaryResultType result) {
                if (result.Item is UVGLAASuccessType) {
                    receiver.ResultStatus = ResultStatusType.DataPlausible;
                } else if (!ParseErrorResponseType(result.Item, receiver)) {
                    if (result.Item is UVGLAAProcessingType) {
                        receiver.ResultStatus = ResultStatusType.Processing;
                    } else if (result.Item is UVGLAAMinimalResultStateType) {
                        receiver.ResultStatus = ResultStatusType.Send;
                    }
                }

                return true;
            }

            return false;
        }

        private static bool ParseUvgzResult(SalaryResultType salaryResult, ReceiverResult receiver) {
            if (salaryResult.Item is UVGZLAACSalaryResultType result) {
                if (result.Item is UVGZLAACSuccessType) {
                    receiver.ResultStatus = ResultStatusType.DataPlausible;
                } else if (!ParseErrorResponseType(result.Item, receiver)) {
                    if (result.Item is UVGZLAACProcessingType) {
                        receiver.ResultStatus = ResultStatusType.Processing;
                    } else if (result.Item is UVGZLAACMinimalResultStateType) {
                        receiver.ResultStatus = ResultStatusType.Send;
                    }
                }

                return true;
            }

            return false;
        }

        private static bool ParseKtgResult(SalaryResultType salaryResult, ReceiverResult receiver) {
            if (salaryResult.Item is KTGAMCSalaryResultType result) {
                if (result.Item is KTGAMCSuccessType) {
                    receiver.ResultStatus = ResultStatusType.DataPlausible;
                } else if (!ParseErrorResponseType(result.Item, receiver)) {
                    if (result.Item is KTGAMCProcessingType) {
                        receiver.ResultStatus = ResultStatusType.Processing;
                    } else if (result.Item is KTGAMCMinimalResultStateType) {
                        receiver.ResultStatus = ResultStatusType.Send;
                    }
                }

                return true;
            }

            return false;
        }

        private static bool ParseFakResult(SalaryResultType salaryResult, ReceiverResult receiver) {
            if (salaryResult.Item is FAKCAFSalaryResultType result) {
                if (result.Item is FAKCAFSuccessType) {
                    receiver.ResultStatus = ResultStatusType.DataPlausible;
                } else if (!ParseErrorResponseType(result.Item, receiver)) {
                    if (result.Item is FAKCAFProcessingType) {
                        receiver.ResultStatus = ResultStatusType.Processing;
                    } else if (result.Item is FAKCAFMinimalResultStateType) {
                        // For FAK the same minimal-state type appears under different element
                        // names. Only the MinimalResultState element means Send; any other element
                        // name for that type is treated as Dialog.
                        if (result.ItemElementName == ItemChoiceType15.MinimalResultState) {
                            receiver.ResultStatus = ResultStatusType.Send;
                        } else {
                            receiver.ResultStatus = ResultStatusType.Dialog;
                        }
                    }
                }

                return true;
            }

            return false;
        }

        private static bool ParseBfsResult(SalaryResultType salaryResult, ReceiverResult receiver) {
            if (salaryResult.Item is StatisticSalaryResultType result) {
                if (result.Item is StatisticSuccessType) {
                    receiver.ResultStatus = ResultStatusType.DataPlausible;
                } else if (!ParseErrorResponseType(result.Item, receiver)) {
                    if (result.Item is StatisticProcessingType) {
                        receiver.ResultStatus = ResultStatusType.Processing;
                    } else if (result.Item is StatisticReducedSalaryResultType) {
                        receiver.ResultStatus = ResultStatusType.Send;
                    }
                }

                return true;
            }

            return false;
        }

        private static bool ParseQstResult(SalaryResultType salaryResult, ReceiverResult receiver) {
            if (salaryResult.Item is TaxAtSourceSalaryResultType result) {
                if (result.Item is TaxAtSourceResultSuccessType) {
                    receiver.ResultStatus = ResultStatusType.DataPlausible;
                } else if (!ParseErrorResponseType(result.Item, receiver)) {
                    if (result.Item is TaxAtSourceProcessingType) {
                        receiver.ResultStatus = ResultStatusType.Processing;
                    } else if (result.Item is TaxAtSourceMinimalResultStateType) {
                        receiver.ResultStatus = ResultStatusType.Send;
                    }
                }

                return true;
            }

            return false;
        }

        private static bool ParseGrenzgangResult(SalaryResultType salaryResult, ReceiverResult receiver) {
            if (salaryResult.Item is TaxCrossborderSalaryResultType result) {
                if (result.Item is TaxCrossborderResultSuccessType) {
                    receiver.ResultStatus = ResultStatusType.DataPlausible;
                } else if (!ParseErrorResponseType(result.Item, receiver)) {
                    if (result.Item is TaxAtSourceProcessingType) {
                        receiver.ResultStatus = ResultStatusType.Processing;
                    } else if (result.Item is TaxAtSourceMinimalResultStateType) {
                        receiver.ResultStatus = ResultStatusType.Send;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true and records Error when obj is an ErrorResponseType. The message prefers
        /// EndUserInformation and falls back to DetailInformation only when that is null, so an
        /// empty end-user text is kept as it is.
        /// </summary>
        private static bool ParseErrorResponseType(object obj, ReceiverResult receiver) {
            if (obj is ErrorResponseType result) {
                receiver.ResultStatus = ResultStatusType.Error;
                receiver.Errormsg = result.EndUserInformation ?? result.DetailInformation;
                return true;
            }

            return false;
        }
    }
}
