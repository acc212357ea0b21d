/*
 * Builds and inspects nested dialog objects for nine dialog families: UVGLAA, UVGZLAAC,
 * TaxAtSource, Tax, Statistic, KTGAMC, FAKCAF, BVGLPP and AHVAVS. Each family wraps its payload as
 * DialogType.Item → family dialog type → Item that is either a success variant or a processing
 * variant. CreateProcessingDialog reads an incoming success or processing dialog and produces a
 * new processing dialog carrying the same addressee and institution data plus an optional
 * expected-availability time. GetIsSuccess, IsProcessing and GetStoryId answer questions about a
 * dialog by trying each family in a fixed order. For each question the first family whose type
 * matches decides the answer. All members are static and hold no shared state, so they can be
 * called in any order.
 */
using cytarel.elm.data;
using System;

namespace cytarel.elm.transmitter.gui.views.data.helper
{
    /// <summary>
    /// Stateless helper; every public or internal entry point fans out to one private method per
    /// dialog family and stops at the first that applies.
    /// </summary>
    public class DialogTypeHelper
    {
        /// <summary>
        /// Picks the family by the runtime type of dialog.Item and delegates to that family's
        /// builder. A null dialog or an Item of no known family yields null, so callers must handle
        /// a null result. The input is only read, and the returned object is new. Example: Item is
        /// a TaxDialogType wrapping a TaxSuccessDialogType and expectedAvailability is null; the
        /// result is a new DialogType → TaxDialogType → TaxProcessingType with AddresseeContext and
        /// InstitutionCantonID taken over and ExpectedAvailabilitySpecified false.
        /// </summary>
        public static DialogType CreateProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            // The null-conditional makes a null dialog fail every type test instead of throwing.
            // The tests run top to bottom and the first match returns, so the order of these
            // checks decides which builder runs.
            if (dialog?.Item is UVGLAADialogType)
            {
                return CreateUVGLAAProcessingDialog(dialog, expectedAvailability);
            }
            if (dialog?.Item is UVGZLAACDialogType)
            {
                return CreateUGVZLAAProcessingDialog(dialog, expectedAvailability);
            }
            if (dialog?.Item is TaxAtSourceDialogType)
            {
                return CreateTaxAtSourceProcessingDialog(dialog, expectedAvailability);
            }
            if (dialog?.Item is TaxDialogType)
            {
                return CreateTaxProcessingDialog(dialog, expectedAvailability);
            }
            if (dialog?.Item is StatisticDialogType)
            {
                return CreateStatisticProcessingDialog(dialog, expectedAvailability);
            }
            if (dialog?.Item is KTGAMCDialogType)
            {
                return CreateKTGAMCProcessingDialog(dialog, expectedAvailability);
            }
            if (dialog?.Item is FAKCAFDialogType)
            {
                return CreateFAKCAFProcessingDialog(dialog, expectedAvailability);
            }
            if (dialog?.Item is BVGLPPDialogType)
            {
                return CreateBVGLPPProcessingDialog(dialog, expectedAvailability);
            }
            if (dialog?.Item is AHVAVSDialogType)
            {
                return CreateAHVAVSProcessingDialog(dialog, expectedAvailability);
            }

            // Reached when dialog is null, Item is null or Item belongs to none of the nine
            // families.
            return null;
        }

        /// <summary>
        /// Builds a UVGLAA processing dialog. This method, like each sibling builder, assumes
        /// dialog.Item is already known to be the matching family type; it is only reached through
        /// CreateProcessingDialog, which has checked that. Called directly with another Item type,
        /// the cast below would give null and the member access would throw.
        /// </summary>
        private static DialogType CreateUVGLAAProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            // Fresh wrapper and payload objects are created, so the caller's dialog is never
            // modified; only AddresseeContext and Institution are taken over from it.
            UVGLAADialogType transmitterDialogType = new UVGLAADialogType();
            UVGLAAProcessingType responseType = new UVGLAAProcessingType();

            // Case one: the incoming dialog is a success reply. Its addressee context and
            // institution are carried into the new processing payload.
            UVGLAASuccessDialogType success = (dialog.Item as UVGLAADialogType).Item as UVGLAASuccessDialogType;
            if (success != null)
            {
                responseType.AddresseeContext = success.AddresseeContext;
                responseType.Institution = success.Institution;
            }

            // Case two: the incoming dialog is already a processing reply, for example one built
            // earlier by this method. Its values are carried forward so a refreshed processing
            // dialog keeps the same addressee. This block runs after the success block, so if both
            // casts matched, these values would be the ones kept. If neither matched, both fields
            // stay at the payload's defaults.
            UVGLAAProcessingType processing = (dialog.Item as UVGLAADialogType).Item as UVGLAAProcessingType;
            if (processing != null)
            {
                responseType.AddresseeContext = processing.AddresseeContext;
                responseType.Institution = processing.Institution;
            }

            // Both the flag and the value are set. ExpectedAvailability alone cannot express "no
            // time"; the Specified flag marks whether the value is meaningful. It is set to false
            // explicitly when no time was given.
            if (expectedAvailability != null)
            {
                responseType.ExpectedAvailabilitySpecified = true;
                responseType.ExpectedAvailability = expectedAvailability.Value;
            }
            else
            {
                responseType.ExpectedAvailabilitySpecified = false;
            }

            // Nesting order is result → family dialog → processing payload. The assignments only
            // link references, so setting result.Item before filling transmitterDialogType.Item
            // gives the same final tree.
            DialogType result = new DialogType();
            result.Item = transmitterDialogType;
            transmitterDialogType.Item = responseType;
            return result;
        }

        /// <summary>
        /// UVGZLAAC counterpart of the UVGLAA builder with the same steps: a success or processing
        /// source gives AddresseeContext and Institution, the processing source is applied last,
        /// and the availability flag follows whether expectedAvailability has a value. It is
        /// reached from CreateProcessingDialog only after dialog.Item was confirmed as
        /// UVGZLAACDialogType.
        /// </summary>
        private static DialogType CreateUGVZLAAProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            UVGZLAACDialogType transmitterDialogType = new UVGZLAACDialogType();
            UVGZLAACProcessingType responseType = new UVGZLAACProcessingType();

            // The inner Item is tested against the success type; a mismatch gives null and skips
            // the copy.
            UVGZLAACSuccessDialogType success = (dialog.Item as UVGZLAACDialogType).Item as UVGZLAACSuccessDialogType;
            if (success != null)
            {
                responseType.AddresseeContext = success.AddresseeContext;
                responseType.Institution = success.Institution;
            }

            UVGZLAACProcessingType processing = (dialog.Item as UVGZLAACDialogType).Item as UVGZLAACProcessingType;
            if (processing != null)
            {
                responseType.AddresseeContext = processing.AddresseeContext;
                responseType.Institution = processing.Institution;
            }

            if (expectedAvailability != null)
            {
                responseType.ExpectedAvailabilitySpecified = true;
                responseType.ExpectedAvailability = expectedAvailability.Value;
            }
            else
            {
                responseType.ExpectedAvailabilitySpecified = false;
            }

            DialogType result = new DialogType();
            result.Item = transmitterDialogType;
            transmitterDialogType.Item = responseType;
            return result;
        }

        /// <summary>
        /// TaxAtSource builder; same shape and the same AddresseeContext and Institution fields as
        /// the UVGLAA builder. CreateProcessingDialog checks TaxAtSource before Tax, which matters
        /// only if one family type can also pass the other's type test.
        /// </summary>
        private static DialogType CreateTaxAtSourceProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            TaxAtSourceDialogType transmitterDialogType = new TaxAtSourceDialogType();
            TaxAtSourceProcessingType responseType = new TaxAtSourceProcessingType();

            TaxAtSourceSuccessDialogType success = (dialog.Item as TaxAtSourceDialogType).Item as TaxAtSourceSuccessDialogType;
            if (success != null)
            {
                responseType.AddresseeContext = success.AddresseeContext;
                responseType.Institution = success.Institution;
            }

            TaxAtSourceProcessingType processing = (dialog.Item as TaxAtSourceDialogType).Item as TaxAtSourceProcessingType;
            if (processing != null)
            {
                responseType.AddresseeContext = processing.AddresseeContext;
                responseType.Institution = processing.Institution;
            }

            if (expectedAvailability != null)
            {
                responseType.ExpectedAvailabilitySpecified = true;
                responseType.ExpectedAvailability = expectedAvailability.Value;
            }
            else
            {
                responseType.ExpectedAvailabilitySpecified = false;
            }

            DialogType result = new DialogType();
            result.Item = transmitterDialogType;
            transmitterDialogType.Item = responseType;
            return result;
        }

        /// <summary>
        /// Tax builder. Unlike most families, the Tax payloads carry InstitutionCantonID instead of
        /// Institution, so that is the field taken over here.
        /// </summary>
        private static DialogType CreateTaxProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            TaxDialogType transmitterDialogType = new TaxDialogType();
            TaxProcessingType responseType = new TaxProcessingType();

            TaxSuccessDialogType success = (dialog.Item as TaxDialogType).Item as TaxSuccessDialogType;
            if (success != null)
            {
                responseType.AddresseeContext = success.AddresseeContext;
                // InstitutionCantonID is the Tax counterpart of Institution in the other builders.
                responseType.InstitutionCantonID = success.InstitutionCantonID;
            }

            TaxProcessingType processing = (dialog.Item as TaxDialogType).Item as TaxProcessingType;
            if (processing != null)
            {
                responseType.AddresseeContext = processing.AddresseeContext;
                responseType.InstitutionCantonID = processing.InstitutionCantonID;
            }

            if (expectedAvailability != null)
            {
                responseType.ExpectedAvailabilitySpecified = true;
                responseType.ExpectedAvailability = expectedAvailability.Value;
            }
            else
            {
                responseType.ExpectedAvailabilitySpecified = false;
            }

            DialogType result = new DialogType();
            result.Item = transmitterDialogType;
            transmitterDialogType.Item = responseType;
            return result;
        }

        /// <summary>
        /// Statistic builder. Its payloads have no institution field here, so only AddresseeContext
        /// is carried over, plus the expected-availability pair.
        /// </summary>
        private static DialogType CreateStatisticProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            StatisticDialogType transmitterDialogType = new StatisticDialogType();
            StatisticProcessingType responseType = new StatisticProcessingType();

            StatisticSuccessDialogType success = (dialog.Item as StatisticDialogType).Item as StatisticSuccessDialogType;
            if (success != null)
            {
                responseType.AddresseeContext = success.AddresseeContext;
            }

            StatisticProcessingType processing = (dialog.Item as StatisticDialogType).Item as StatisticProcessingType;
            if (processing != null)
            {
                responseType.AddresseeContext = processing.AddresseeContext;
            }

            if (expectedAvailability != null)
            {
                responseType.ExpectedAvailabilitySpecified = true;
                responseType.ExpectedAvailability = expectedAvailability.Value;
            }
            else
            {
                responseType.ExpectedAvailabilitySpecified = false;
            }

            DialogType result = new DialogType();
            result.Item = transmitterDialogType;
            transmitterDialogType.Item = responseType;
            return result;
        }

        /// <summary>
        /// KTGAMC builder; same steps as the UVGLAA builder, with AddresseeContext and Institution
        /// from a success or processing source.
        /// </summary>
        private static DialogType CreateKTGAMCProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            KTGAMCDialogType transmitterDialogType = new KTGAMCDialogType();
            KTGAMCProcessingType responseType = new KTGAMCProcessingType();

            KTGAMCSuccessDialogType success = (dialog.Item as KTGAMCDialogType).Item as KTGAMCSuccessDialogType;
            if (success != null)
            {
                responseType.AddresseeContext = success.AddresseeContext;
                responseType.Institution = success.Institution;
            }

            KTGAMCProcessingType processing = (dialog.Item as KTGAMCDialogType).Item as KTGAMCProcessingType;
            if (processing != null)
            {
                responseType.AddresseeContext = processing.AddresseeContext;
                responseType.Institution = processing.Institution;
            }

            if (expectedAvailability != null)
            {
                responseType.ExpectedAvailabilitySpecified = true;
                responseType.ExpectedAvailability = expectedAvailability.Value;
            }
            else
            {
                responseType.ExpectedAvailabilitySpecified = false;
            }

            DialogType result = new DialogType();
            result.Item = transmitterDialogType;
            transmitterDialogType.Item = responseType;
            return result;
        }

        /// <summary>
        /// FAKCAF builder; same steps as the UVGLAA builder, with AddresseeContext and Institution
        /// from a success or processing source.
        /// </summary>
        private static DialogType CreateFAKCAFProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            FAKCAFDialogType transmitterDialogType = new FAKCAFDialogType();
            FAKCAFProcessingType responseType = new FAKCAFProcessingType();

            FAKCAFSuccessDialogType success = (dialog.Item as FAKCAFDialogType).Item as FAKCAFSuccessDialogType;
            if (success != null)
            {
                responseType.AddresseeContext = success.AddresseeContext;
                responseType.Institution = success.Institution;
            }

            FAKCAFProcessingType processing = (dialog.Item as FAKCAFDialogType).Item as FAKCAFProcessingType;
            if (processing != null)
            {
                responseType.AddresseeContext = processing.AddresseeContext;
                responseType.Institution = processing.Institution;
            }

            if (expectedAvailability != null)
            {
                responseType.ExpectedAvailabilitySpecified = true;
                responseType.ExpectedAvailability = expectedAvailability.Value;
            }
            else
            {
                responseType.ExpectedAvailabilitySpecified = false;
            }

            DialogType result = new DialogType();
            result.Item = transmitterDialogType;
            transmitterDialogType.Item = responseType;
            return result;
        }

        /// <summary>
        /// BVGLPP builder; same steps as the UVGLAA builder, with AddresseeContext and Institution
        /// from a success or processing source.
        /// </summary>
        private static DialogType CreateBVGLPPProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            BVGLPPDialogType transmitterDialogType = new BVGLPPDialogType();
            BVGLPPProcessingType responseType = new BVGLPPProcessingType();

            BVGLPPSuccessDialogType success = (dialog.Item as BVGLPPDialogType).Item as BVGLPPSuccessDialogType;
            if (success != null)
            {
                responseType.AddresseeContext = success.AddresseeContext;
                responseType.Institution = success.Institution;
            }

            BVGLPPProcessingType processing = (dialog.Item as BVGLPPDialogType).Item as BVGLPPProcessingType;
            if (processing != null)
            {
                responseType.AddresseeContext = processing.AddresseeContext;
                responseType.Institution = processing.Institution;
            }

            if (expectedAvailability != null)
            {
                responseType.ExpectedAvailabilitySpecified = true;
                responseType.ExpectedAvailability = expectedAvailability.Value;
            }
            else
            {
                responseType.ExpectedAvailabilitySpecified = false;
            }

            DialogType result = new DialogType();
            result.Item = transmitterDialogType;
            transmitterDialogType.Item = responseType;
            return result;
        }

        /// <summary>
        /// AHVAVS builder; the last family tried by CreateProcessingDialog, with the same steps as
        /// the UVGLAA builder.
        /// </summary>
        private static DialogType CreateAHVAVSProcessingDialog(DialogType dialog, DateTime? expectedAvailability)
        {
            AHVAVSDialogType transmitterDialogType = new AHVAVSDialogType();
            AHVAVSProcessingType responseType = new AHVAVSProcessingType();

            AHVAVSSuccessDialogType success = (dialog.Item as AHVAVSDialogType).Item as AHVAVSSuccessDialogType;
            if (success != null)
            {
                responseType.AddresseeContext = success.AddresseeContext;
                responseType.Institution = success.Institution;
            }

            AHVAVSProcessingType processing = (dialog.Item as AHVAVSDialogType).Item as AHVAVSProcessingType;
            if (processing != null)
            {
                responseType.AddresseeContext = processing.AddresseeContext;
                responseType.Institution = processing.Institution;
            }

            if (expectedAvailability != null)
            {
                responseType.ExpectedAvailabilitySpecified = true;
                responseType.ExpectedAvailability = expectedAvailability.Value;
            }
            else
            {
                responseType.ExpectedAvailabilitySpecified = false;
            }

            DialogType result = new DialogType();
            result.Item = transmitterDialogType;
            transmitterDialogType.Item = responseType;
            return result;
        }

        /// <summary>
        /// True when the dialog is a success reply of any of the nine families. A null dialog, a
        /// null Item, an unknown family or a non-success inner item (for example a processing
        /// payload) gives false. The checks are independent, so their order changes only how many
        /// run, not the result.
        /// </summary>
        public static bool GetIsSuccess(DialogType dialog)
        {
            if (GetIsUVGLAASuccess(dialog))
            {
                return true;
            }
            if (GetIsUVGZLAACSuccess(dialog))
            {
                return true;
            }
            if (GetIsTaxAtSourceSuccess(dialog))
            {
                return true;
            }
            if (GetIsTaxSuccess(dialog))
            {
                return true;
            }
            if (GetIsStatisticSuccess(dialog))
            {
                return true;
            }
            if (GetIsKTGAMCSuccess(dialog))
            {
                return true;
            }
            if (GetIsFAKCAFSuccess(dialog))
            {
                return true;
            }
            if (GetIsBVGLPPSuccess(dialog))
            {
                return true;
            }
            if (GetIsAHVAVSSuccess(dialog))
            {
                return true;
            }

            // No family reported a success payload.
            return false;
        }

        /// <summary>
        /// Both levels must match: dialog.Item must be the UVGLAA dialog type and its own Item the
        /// UVGLAA success type. A UVGLAA processing payload therefore returns false here.
        /// </summary>
        private static bool GetIsUVGLAASuccess(DialogType dialog)
        {
            // The as-cast turns a null dialog, a null Item or another family into null, so the
            // method never throws on those inputs.
            UVGLAADialogType transmitterDialogType = dialog?.Item as UVGLAADialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is UVGLAASuccessDialogType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// UVGZLAAC success test; the same two-level type check as the UVGLAA version.
        /// </summary>
        private static bool GetIsUVGZLAACSuccess(DialogType dialog)
        {
            UVGZLAACDialogType transmitterDialogType = dialog?.Item as UVGZLAACDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is UVGZLAACSuccessDialogType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// TaxAtSource success test; the same two-level type check.
        /// </summary>
        private static bool GetIsTaxAtSourceSuccess(DialogType dialog)
        {
            TaxAtSourceDialogType transmitterDialogType = dialog?.Item as TaxAtSourceDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is TaxAtSourceSuccessDialogType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tax success test; a TaxAtSource dialog does not pass here unless it is also a
        /// TaxDialogType.
        /// </summary>
        private static bool GetIsTaxSuccess(DialogType dialog)
        {
            TaxDialogType transmitterDialogType = dialog?.Item as TaxDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is TaxSuccessDialogType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Statistic success test; the same two-level type check.
        /// </summary>
        private static bool GetIsStatisticSuccess(DialogType dialog)
        {
            StatisticDialogType transmitterDialogType = dialog?.Item as StatisticDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is StatisticSuccessDialogType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// KTGAMC success test; the same two-level type check.
        /// </summary>
        private static bool GetIsKTGAMCSuccess(DialogType dialog)
        {
            KTGAMCDialogType transmitterDialogType = dialog?.Item as KTGAMCDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is KTGAMCSuccessDialogType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// FAKCAF success test; the same two-level type check.
        /// </summary>
        private static bool GetIsFAKCAFSuccess(DialogType dialog)
        {
            FAKCAFDialogType transmitterDialogType = dialog?.Item as FAKCAFDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is FAKCAFSuccessDialogType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// BVGLPP success test; the same two-level type check.
        /// </summary>
        private static bool GetIsBVGLPPSuccess(DialogType dialog)
        {
            BVGLPPDialogType transmitterDialogType = dialog?.Item as BVGLPPDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is BVGLPPSuccessDialogType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// AHVAVS success test; the same two-level type check.
        /// </summary>
        private static bool GetIsAHVAVSSuccess(DialogType dialog)
        {
            AHVAVSDialogType transmitterDialogType = dialog?.Item as AHVAVSDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is AHVAVSSuccessDialogType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the dialog's inner payload is a processing type of any family. Any dialog
        /// returned by CreateProcessingDialog satisfies this, because each builder nests a
        /// processing payload inside the matching family type. Null and unknown input gives false.
        /// Visible inside the assembly only.
        /// </summary>
        internal static bool IsProcessing(DialogType dialog)
        {
            if (GetIsUVGLAAProcessing(dialog))
            {
                return true;
            }
            if (GetIsUVGZLAACProcessing(dialog))
            {
                return true;
            }
            if (GetIsTaxAtSourceProcessing(dialog))
            {
                return true;
            }
            if (GetIsTaxProcessing(dialog))
            {
                return true;
            }
            if (GetIsStatisticProcessing(dialog))
            {
                return true;
            }
            if (GetIsKTGAMCProcessing(dialog))
            {
                return true;
            }
            if (GetIsFAKCAFProcessing(dialog))
            {
                return true;
            }
            if (GetIsBVGLPPProcessing(dialog))
            {
                return true;
            }
            if (GetIsAHVAVSProcessing(dialog))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires the UVGLAA dialog type outside and the UVGLAA processing type inside; a success
        /// payload gives false here and true in GetIsUVGLAASuccess.
        /// </summary>
        private static bool GetIsUVGLAAProcessing(DialogType dialog)
        {
            UVGLAADialogType transmitterDialogType = dialog?.Item as UVGLAADialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is UVGLAAProcessingType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// UVGZLAAC processing test; the same two-level check.
        /// </summary>
        private static bool GetIsUVGZLAACProcessing(DialogType dialog)
        {
            UVGZLAACDialogType transmitterDialogType = dialog?.Item as UVGZLAACDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is UVGZLAACProcessingType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// TaxAtSource processing test; the same two-level check.
        /// </summary>
        private static bool GetIsTaxAtSourceProcessing(DialogType dialog)
        {
            TaxAtSourceDialogType transmitterDialogType = dialog?.Item as TaxAtSourceDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is TaxAtSourceProcessingType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tax processing test; the same two-level check.
        /// </summary>
        private static bool GetIsTaxProcessing(DialogType dialog)
        {
            TaxDialogType transmitterDialogType = dialog?.Item as TaxDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is TaxProcessingType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Statistic processing test; the same two-level check.
        /// </summary>
        private static bool GetIsStatisticProcessing(DialogType dialog)
        {
            StatisticDialogType transmitterDialogType = dialog?.Item as StatisticDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is StatisticProcessingType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// KTGAMC processing test; the same two-level check.
        /// </summary>
        private static bool GetIsKTGAMCProcessing(DialogType dialog)
        {
            KTGAMCDialogType transmitterDialogType = dialog?.Item as KTGAMCDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is KTGAMCProcessingType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// FAKCAF processing test; the same two-level check.
        /// </summary>
        private static bool GetIsFAKCAFProcessing(DialogType dialog)
        {
            FAKCAFDialogType transmitterDialogType = dialog?.Item as FAKCAFDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is FAKCAFProcessingType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// BVGLPP processing test; the same two-level check.
        /// </summary>
        private static bool GetIsBVGLPPProcessing(DialogType dialog)
        {
            BVGLPPDialogType transmitterDialogType = dialog?.Item as BVGLPPDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is BVGLPPProcessingType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// AHVAVS processing test; the same two-level check.
        /// </summary>
        private static bool GetIsAHVAVSProcessing(DialogType dialog)
        {
            AHVAVSDialogType transmitterDialogType = dialog?.Item as AHVAVSDialogType;

            if (transmitterDialogType != null)
            {
                if (transmitterDialogType?.Item is AHVAVSProcessingType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the StoryID of the first dialog message of a success reply, trying families in the
        /// fixed order. Only success payloads carry messages here; processing payloads and unknown
        /// dialogs return false. Each helper sets storyId to null before checking, so a false
        /// result always leaves storyId null. A true result means a first message existed, but its
        /// StoryID may itself be null.
        /// </summary>
        internal static bool GetStoryId(DialogType dialog, out string storyId)
        {
            // Each call overwrites storyId, so only the value from the call that returns true
            // reaches the caller.
            if (GetUVGLAAStoryId(dialog, out storyId))
            {
                return true;
            }
            if (GetUVGZLAACStoryId(dialog, out storyId))
            {
                return true;
            }
            if (GetTaxAtSourceStoryId(dialog, out storyId))
            {
                return true;
            }
            if (GetTaxStoryId(dialog, out storyId))
            {
                return true;
            }
            if (GetStatisticStoryId(dialog, out storyId))
            {
                return true;
            }
            if (GetKTGAMCStoryId(dialog, out storyId))
            {
                return true;
            }
            if (GetFAKCAFStoryId(dialog, out storyId))
            {
                return true;
            }
            if (GetBVGLPPStoryId(dialog, out storyId))
            {
                return true;
            }
            if (GetAHVAVSStoryId(dialog, out storyId))
            {
                return true;
            }

            // No family had a success payload with at least one message; storyId is null from the
            // last helper.
            return false;
        }

        /// <summary>
        /// Finds the UVGLAA success payload and takes the StoryID of its first DialogMessages
        /// entry. Later entries are ignored.
        /// </summary>
        private static bool GetUVGLAAStoryId(DialogType dialog, out string storyId)
        {
            // An out parameter must be assigned on every path; starting with null gives the false
            // paths a defined value.
            storyId = null;
            UVGLAADialogType transmitterDialogType = dialog?.Item as UVGLAADialogType;

            if (transmitterDialogType != null)
            {
                UVGLAASuccessDialogType success = transmitterDialogType?.Item as UVGLAASuccessDialogType;
                if (success != null && success != null && success != null)
                {
                    // With a null array, ?.Length is null and null > 0 is false, so null and empty
                    // arrays both fall through to false. Example: Length 0 gives false; Length 2
                    // reads index 0.
                    if (success.DialogMessages?.Length > 0)
                    {
                        // Only element 0 is read. A true return means an entry existed, not that
                        // its StoryID is non-null.
                        storyId = success?.DialogMessages[0].StoryID;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// UVGZLAAC story-id reader; the same first-message rule as the UVGLAA version.
        /// </summary>
        private static bool GetUVGZLAACStoryId(DialogType dialog, out string storyId)
        {
            storyId = null;
            UVGZLAACDialogType transmitterDialogType = dialog?.Item as UVGZLAACDialogType;

            if (transmitterDialogType != null)
            {
                UVGZLAACSuccessDialogType success = transmitterDialogType?.Item as UVGZLAACSuccessDialogType;
                if (success != null && success != null && success != null)
                {
                    if (success.DialogMessages?.Length > 0)
                    {
                        storyId = success?.DialogMessages[0].StoryID;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// TaxAtSource story-id reader; the same first-message rule.
        /// </summary>
        private static bool GetTaxAtSourceStoryId(DialogType dialog, out string storyId)
        {
            storyId = null;
            TaxAtSourceDialogType transmitterDialogType = dialog?.Item as TaxAtSourceDialogType;

            if (transmitterDialogType != null)
            {
                TaxAtSourceSuccessDialogType success = transmitterDialogType?.Item as TaxAtSourceSuccessDialogType;
                if (success != null && success != null && success != null)
                {
                    if (success.DialogMessages?.Length > 0)
                    {
                        storyId = success?.DialogMessages[0].StoryID;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tax story-id reader; the same first-message rule.
        /// </summary>
        private static bool GetTaxStoryId(DialogType dialog, out string storyId)
        {
            storyId = null;
            TaxDialogType transmitterDialogType = dialog?.Item as TaxDialogType;

            if (transmitterDialogType != null)
            {
                TaxSuccessDialogType success = transmitterDialogType?.Item as TaxSuccessDialogType;
                if (success != null && success != null && success != null)
                {
                    if (success.DialogMessages?.Length > 0)
                    {
                        storyId = success?.DialogMessages[0].StoryID;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Statistic story-id reader; the same first-message rule.
        /// </summary>
        private static bool GetStatisticStoryId(DialogType dialog, out string storyId)
        {
            storyId = null;
            StatisticDialogType transmitterDialogType = dialog?.Item as StatisticDialogType;

            if (transmitterDialogType != null)
            {
                StatisticSuccessDialogType success = transmitterDialogType?.Item as StatisticSuccessDialogType;
                if (success != null && success != null && success != null)
                {
                    if (success.DialogMessages?.Length > 0)
                    {
                        storyId = success?.DialogMessages[0].StoryID;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// KTGAMC story-id reader; the same first-message rule.
        /// </summary>
        private static bool GetKTGAMCStoryId(DialogType dialog, out string storyId)
        {
            storyId = null;
            KTGAMCDialogType transmitterDialogType = dialog?.Item as KTGAMCDialogType;

            if (transmitterDialogType != null)
            {
                KTGAMCSuccessDialogType success = transmitterDialogType?.Item as KTGAMCSuccessDialogType;
                if (success != null && success != null && success != null)
                {
                    if (success.DialogMessages?.Length > 0)
                    {
                        storyId = success?.DialogMessages[0].StoryID;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// FAKCAF story-id reader; the same first-message rule.
        /// </summary>
        private static bool GetFAKCAFStoryId(DialogType dialog, out string storyId)
        {
            storyId = null;
            FAKCAFDialogType transmitterDialogType = dialog?.Item as FAKCAFDialogType;

            if (transmitterDialogType != null)
            {
                FAKCAFSuccessDialogType success = transmitterDialogType?.Item as FAKCAFSuccessDialogType;
                if (success != null && success != null && success != null)
                {
                    if (success.DialogMessages?.Length > 0)
                    {
                        storyId = success?.DialogMessages[0].StoryID;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// BVGLPP story-id reader; the same first-message rule.
        /// </summary>
        private static bool GetBVGLPPStoryId(DialogType dialog, out string storyId)
        {
            storyId = null;
            BVGLPPDialogType transmitterDialogType = dialog?.Item as BVGLPPDialogType;

            if (transmitterDialogType != null)
            {
                BVGLPPSuccessDialogType success = transmitterDialogType?.Item as BVGLPPSuccessDialogType;
                if (success != null && success != null && success != null)
                {
                    if (success.DialogMessages?.Length > 0)
                    {
                        storyId = success?.DialogMessages[0].StoryID;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// AHVAVS story-id reader, tried last by GetStoryId; the same first-message rule.
        /// </summary>
        private static bool GetAHVAVSStoryId(DialogType dialog, out string storyId)
        {
            storyId = null;
            AHVAVSDialogType transmitterDialogType = dialog?.Item as AHVAVSDialogType;

            if (transmitterDialogType != null)
            {
                AHVAVSSuccessDialogType success = transmitterDialogType?.Item as AHVAVSSuccessDialogType;
                if (success != null && success != null && success != null)
                {
                    if (success.DialogMessages?.Length > 0)
                    {
                        storyId = success?.DialogMessages[0].StoryID;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
