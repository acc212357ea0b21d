/*
 * Works out the expected result-availability date carried in a reply dialog response by checking
 * which of nine dialog kinds its Dialog.Item holds. The public method calls nine private helpers
 * in a fixed order and stops at the first one that returns true. Each helper casts Dialog.Item to
 * its own dialog type, then that dialog's Item to the matching processing type, and copies
 * ExpectedAvailability only when ExpectedAvailabilitySpecified is set. A true result means a
 * processing item was found, so the date can still be null.
 */
using System;

namespace cytarel.elm.transmitter.gui.views.data.helper
{
    /// <summary>
    /// Stateless holder of static lookups; nothing is shared between calls.
    /// </summary>
    public class ReplyDialogResponseHelper
    {
        /// <summary>
        /// Returns true as soon as one helper recognises the response, leaving that helper's date
        /// in expectedAvailability; later helpers are not called. For example, if Dialog.Item is a
        /// TaxDialogType whose Item is a TaxProcessingType with the flag false, the first three
        /// helpers return false and the Tax helper returns true with a null date. A null response,
        /// a null Dialog, or an unlisted item type makes every helper return false.
        /// </summary>
        public static bool GetExpectedResultAvailability(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            // Every helper assigns the out value before returning, so a failed check leaves it
            // null and the next call overwrites it.
            if (GetExpectedResultAvailabilityFormUVGLAA(replyDialogResponse, out expectedAvailability))
            {
                return true;
            }

            if (GetExpectedResultAvailabilityFormUVGZLAA(replyDialogResponse, out expectedAvailability))
            {
                return true;
            }

            if (GetExpectedResultAvailabilityFormTaxAtSource(replyDialogResponse, out expectedAvailability))
            {
                return true;
            }

            if (GetExpectedResultAvailabilityFormTax(replyDialogResponse, out expectedAvailability))
            {
                return true;
            }

            if (GetExpectedResultAvailabilityFormStatistic(replyDialogResponse, out expectedAvailability))
            {
                return true;
            }

            if (GetExpectedResultAvailabilityFormKTGAMC(replyDialogResponse, out expectedAvailability))
            {
                return true;
            }

            if (GetExpectedResultAvailabilityFormFAKCAF(replyDialogResponse, out expectedAvailability))
            {
                return true;
            }

            if (GetExpectedResultAvailabilityFormBVGLPP(replyDialogResponse, out expectedAvailability))
            {
                return true;
            }

            if (GetExpectedResultAvailabilityFormAhvAvs(replyDialogResponse, out expectedAvailability))
            {
                return true;
            }

            // Reached only when no helper found a processing item; the last helper has left
            // expectedAvailability null.
            return false;
        }

        /// <summary>
        /// Pattern for all nine helpers: null at the start, true only for the expected dialog type
        /// holding the expected processing type.
        /// </summary>
        private static bool GetExpectedResultAvailabilityFormUVGLAA(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            // Set first so every return path leaves the out parameter defined, as C# requires, and
            // a false result always leaves it null.
            expectedAvailability = default(DateTime?);
            // The null-conditional chain makes a null response, Dialog or Item fail the type test
            // instead of throwing.
            if (replyDialogResponse?.Dialog?.Item is elm.data.UVGLAADialogType uvLaaDialogType)
            {
                // A matching dialog whose Item is some other type makes this helper return false,
                // so the search moves on to the next helper.
                if (uvLaaDialogType?.Item is elm.data.UVGLAAProcessingType processing)
                {
                    // The Specified flag says whether the date was actually present; without this
                    // check, the property's value would be reported even when the flag says it was
                    // not set.
                    if (processing.ExpectedAvailabilitySpecified)
                    {
                        expectedAvailability = processing.ExpectedAvailability;
                    }

                    // True even when no date was given, so callers can tell that a processing item
                    // was found even though it had no date.
                    return true;
                }
            }

            // The dialog type did not match, or its Item was not this processing type.
            return false;
        }

        /// <summary>
        /// Same steps as the helper above, for UVGZLAACDialogType holding UVGZLAACProcessingType.
        /// </summary>
        private static bool GetExpectedResultAvailabilityFormUVGZLAA(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            expectedAvailability = default(DateTime?);
            if (replyDialogResponse?.Dialog?.Item is elm.data.UVGZLAACDialogType uvzLaaDialogType)
            {
                if (uvzLaaDialogType?.Item is elm.data.UVGZLAACProcessingType processing)
                {
                    if (processing.ExpectedAvailabilitySpecified)
                    {
                        expectedAvailability = processing.ExpectedAvailability;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps, for TaxAtSourceDialogType holding TaxAtSourceProcessingType.
        /// </summary>
        private static bool GetExpectedResultAvailabilityFormTaxAtSource(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            expectedAvailability = default(DateTime?);
            if (replyDialogResponse?.Dialog?.Item is elm.data.TaxAtSourceDialogType taxAtSourceDialogType)
            {
                if (taxAtSourceDialogType?.Item is elm.data.TaxAtSourceProcessingType processing)
                {
                    if (processing.ExpectedAvailabilitySpecified)
                    {
                        expectedAvailability = processing.ExpectedAvailability;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps, for TaxDialogType holding TaxProcessingType.
        /// </summary>
        private static bool GetExpectedResultAvailabilityFormTax(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            expectedAvailability = default(DateTime?);
            if (replyDialogResponse?.Dialog?.Item is elm.data.TaxDialogType taxDialogType)
            {
                if (taxDialogType?.Item is elm.data.TaxProcessingType processing)
                {
                    if (processing.ExpectedAvailabilitySpecified)
                    {
                        expectedAvailability = processing.ExpectedAvailability;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps, for StatisticDialogType holding StatisticProcessingType.
        /// </summary>
        private static bool GetExpectedResultAvailabilityFormStatistic(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            expectedAvailability = default(DateTime?);
            if (replyDialogResponse?.Dialog?.Item is elm.data.StatisticDialogType statisticDialogType)
            {
                if (statisticDialogType?.Item is elm.data.StatisticProcessingType processing)
                {
                    if (processing.ExpectedAvailabilitySpecified)
                    {
                        expectedAvailability = processing.ExpectedAvailability;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps, for KTGAMCDialogType holding KTGAMCProcessingType.
        /// </summary>
        private static bool GetExpectedResultAvailabilityFormKTGAMC(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            expectedAvailability = default(DateTime?);
            if (replyDialogResponse?.Dialog?.Item is elm.data.KTGAMCDialogType ktgAmcDialogType)
            {
                if (ktgAmcDialogType?.Item is elm.data.KTGAMCProcessingType processing)
                {
                    if (processing.ExpectedAvailabilitySpecified)
                    {
                        expectedAvailability = processing.ExpectedAvailability;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps, for FAKCAFDialogType holding FAKCAFProcessingType.
        /// </summary>
        private static bool GetExpectedResultAvailabilityFormFAKCAF(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            expectedAvailability = default(DateTime?);
            if (replyDialogResponse?.Dialog?.Item is elm.data.FAKCAFDialogType fakCafDialogType)
            {
                if (fakCafDialogType?.Item is elm.data.FAKCAFProcessingType processing)
                {
                    if (processing.ExpectedAvailabilitySpecified)
                    {
                        expectedAvailability = processing.ExpectedAvailability;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps, for BVGLPPDialogType holding BVGLPPProcessingType.
        /// </summary>
        private static bool GetExpectedResultAvailabilityFormBVGLPP(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            expectedAvailability = default(DateTime?);
            if (replyDialogResponse?.Dialog?.Item is elm.data.BVGLPPDialogType bvgLppDialogType)
            {
                if (bvgLppDialogType?.Item is elm.data.BVGLPPProcessingType processing)
                {
                    if (processing.ExpectedAvailabilitySpecified)
                    {
                        expectedAvailability = processing.ExpectedAvailability;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Last helper tried; same steps, for AHVAVSDialogType holding AHVAVSProcessingType.
        /// </summary>
        private static bool GetExpectedResultAvailabilityFormAhvAvs(elm.data.ReplyDialogResponse replyDialogResponse, out DateTime? expectedAvailability)
        {
            expectedAvailability = default(DateTime?);
            if (replyDialogResponse?.Dialog?.Item is elm.data.AHVAVSDialogType ahvAvsDialogType)
            {
                if (ahvAvsDialogType?.Item is elm.data.AHVAVSProcessingType processing)
                {
                    if (processing.ExpectedAvailabilitySpecified)
                    {
                        expectedAvailability = processing.ExpectedAvailability;
                    }

                    return true;
                }
            }

            // Its false result becomes the public method's false result, with expectedAvailability
            // left null.
            return false;
        }
    }
}
