/*
 * Picks the builder that matches a declare-salary result and returns its parsed tree and metadata.
 * LoadNodes tests the runtime type of result.SalaryResult.Item against each known salary result
 * type in turn. It creates a fresh matching builder and calls its ParseResult, which returns that
 * builder's own ParsedInfo. Only when a builder ran is the transmission date from the response
 * context copied onto the result.
 */
using System;
using System.Collections.Generic;
using cytarel.elm.data;
using cytarel.elm.data.data;
using cytarel.elm.transmitter.gui.views.data;

namespace cytarel.elm.transmitter.gui.views.common.response
{
    public class ResponseTreeNodeBuilder
    {
        /// <summary>
        /// Result handed back by each builder: Root is the tree to display, Institution is filled
        /// from an addressee context when one is seen, and TransmissionDate is set afterwards by
        /// LoadNodes.
        /// </summary>
        public class ParsedInfo
        {
            public TreeNode Root { get; set; }
            public string Institution { get; set; } = string.Empty;
            public List<CachedTasCorrection> Corrections { get; } = new List<CachedTasCorrection>();
            public uint? AnzahlMeldungen { get; set; }
            public DateTime? TransmissionDate { get; set; }
        }

        internal ParsedInfo LoadNodes(GetResultFromDeclareSalaryResponse result)
        {
            // Stays null for a null result, a missing SalaryResult or Item, or an Item of a type
            // not matched below, so callers must handle a null return.
            ParsedInfo info = null;
            if (result == null)
            {
                return info;
            }
            var sub = result.SalaryResult?.Item;

            if (sub is TaxAtSourceSalaryResultType tax)
            {
                // A new builder is created per call because each builder's constructor makes the
                // one ParsedInfo and root that ParseResult fills; reusing a builder would append
                // to the earlier tree.
                var qst = new ResponseTreeNodeQstBuilder();
                info = qst.ParseResult(tax);
            }
            else if (sub is KTGAMCSalaryResultType ktg)
            {
                var b = new ResponseTreeNodeKtgBuilder();
                info = b.ParseResult(ktg);
            }
            else if (sub is AHVAVSSalaryResultType a)
            {
                var b = new ResponseTreeNodeAhvBuilder();
                info = b.ParseResult(a);
            }
            else if (sub is UVGLAASalaryResultType uvg)
            {
                var b = new ResponseTreeNodeUvgBuilder();
                info = b.ParseResult(uvg);
            }
            else if (sub is UVGZLAACSalaryResultType uvgz)
            {
                var b = new ResponseTreeNodeUvgzBuilder();
                info = b.ParseResult(uvgz);
            }
            else if (sub is FAKCAFSalaryResultType fak)
            {
                var b = new ResponseTreeNodeFakzBuilder();
                info = b.ParseResult(fak);
            }
            else if (sub is TaxCrossborderSalaryResultType cross)
            {
                var b = new ResponseTreeNodeCrossBuilder();
                info = b.ParseResult(cross);
            }
            else if (sub is TaxSalaryResultType tx)
            {
                var b = new ResponseTreeNodeTaxBuilder();
                info = b.ParseResult(tx);
            }
            else if (sub is StatisticSalaryResultType stat)
            {
                var b = new ResponseTreeNodeBfsBuilder();
                info = b.ParseResult(stat);
            }
            else if (sub is BVGLPPSalaryResultType bvg)
            {
                var b = new ResponseTreeNodeBvgBuilder();
                info = b.ParseResult(bvg);
            }

            if (info != null)
            {
                // The null-conditional access leaves the date null when the response has no
                // context.
                info.TransmissionDate = result.ResponseContext?.TransmissionDate;
            }
            return info;
        }
    }
}
