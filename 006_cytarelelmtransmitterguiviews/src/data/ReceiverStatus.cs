/*
 * Describes one receiver of a transmission: which institution it is, how it responded, the request
 * and response ids, the transmission date and collected warnings and infos, plus fields for the
 * web-service connection. Two derived read-only properties are marked XmlIgnore, so XML
 * serialization skips them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;

namespace cytarel.elm.transmitter.gui.views.data
{
    public class ReceiverStatus
    {
        public ElmDetail.InstitutionType Typ { get; set; }

        public string Idref { get; set; }

        public string Companyname { get; set; }

        public ElmDetail.ResponseState Status { get; set; }

        public string ErrorMessage { get; set; }
        
        public string ResponseId { get; set; }
        
        public string RequestId { get; set; }

        public DateTime? TransDate { get; set; }

        /// <summary>
        /// Warnings and Infos start as empty lists, so entries can be added without a null check
        /// unless a setter replaces the list.
        /// </summary>
        public List<string> Warnings { get; set; } = new List<string>();

        public List<string> Infos { get; set; } = new List<string>();

        //WS-Info

        public ResponseCodeType ResponseState { get; set; }

        public string Compkey { get; set; }

        public string Comppwd { get; set; }

        public string Compurl { get; set; }

        public DateTime? ExpDate { get; set; }

        //Events
        [XmlIgnore]
        public string Kanton
        {
            get 
            {
                // Kanton is derived only for EventRegion receivers; every other type gets an empty
                // string.
                if (Typ != ElmDetail.InstitutionType.EventRegion)
                    return string.Empty;

                // A null or one-character Companyname gives length below 2 and returns empty
                // rather than letting Substring throw.
                int l = Companyname?.Length ?? 0;
                if (l < 2)
                    return string.Empty;
                    
                // Returns the last two characters, e.g. "Region Bern BE" gives "BE".
                return Companyname.Substring(l - 2);
            }
        }

        [XmlIgnore]
        public string InstitutionId
        {
            get
            {
                // Removes every '#' from Idref, e.g. "#4711" becomes "4711"; a null Idref skips
                // Replace and is passed to EmptyIfNull.
                return Idref?.Replace("#", string.Empty).EmptyIfNull();
            }
        }


    }
}
