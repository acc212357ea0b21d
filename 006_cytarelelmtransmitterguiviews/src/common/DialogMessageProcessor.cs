/*
 * Turns one stored ElmDetail into the identification object for its institution domain. GetDomain
 * switches on the detail's institution type, sets ItemElementName to the matching choice and calls
 * one of the Load methods to fill Item from the detail's Key and Pwd plus, for most domains, one
 * entry picked from the given customer identification. Those Load methods find the entry by
 * prefixing InstitutionId with "#" and return null when the list is null or holds no match, so
 * Item can be null even though ItemElementName is set.
 */
using System.Linq;

using cytarel.elm.data;
using cytarel.elm.data.common;
using cytarel.elm.data.data;

using static cytarel.elm.data.data.ElmDetail;

namespace cytarel.elm.transmitter.gui.views.common
{
	public class DialogMessageProcessor
	{
		/// <summary>
		/// Looks up the AHVAVS entry for the detail and copies its branch, customer and sub number
		/// into a consumer identification with Comment cleared; returns null if institutions is
		/// null or no entry matches.
		/// </summary>
		public static AHVAVSIdentificationType LoadAhv( ElmDetail detail, AHVAVSCustomerIdentificationType[] institutions ) {
			if ( institutions == null ) {
				return null;
			}
			// Entries are referenced with a leading '#': an InstitutionId of 7 gives "#7", and
			// only an institutionID equal to that matches.
			var idRef = "#" + detail.InstitutionId;
			// With duplicate ids only the first entry in array order is used.
			var institution = institutions.FirstOrDefault( o => o.institutionID == idRef );
			// A detail pointing to an entry that is not in the list yields null, not an object
			// with empty institution data.
			if ( institution == null ) {
				return null;
			}
			var x = new AHVAVSIdentificationType {
				Key = detail.Key,
				Password = detail.Pwd,
				Institution = new AHVAVSCustomerIdentificationConsumerType {
					AKCCBranchNumber = institution.AKCCBranchNumber,
					AKCCCustomerNumber = institution.AKCCCustomerNumber,
					AKCCSubNumber = institution.AKCCSubNumber,
					Comment = null
				}
			};
			return x;
		}

		/// <summary>
		/// Same lookup as LoadAhv, but copies insurance id, contract and customer identity and
		/// insurer name into the shared multi-consumer type.
		/// </summary>
		public static BVGLPPIdentificationType LoadBvg( ElmDetail detail,
		                                                BVGLPPCustomerIdentificationMultiType[] institutions ) {
			if ( institutions == null ) {
				return null;
			}
			var idRef = "#" + detail.InstitutionId;
			var institution = institutions.FirstOrDefault( o => o.institutionID == idRef );
			if ( institution == null ) {
				return null;
			}
			return new BVGLPPIdentificationType {
				Key = detail.Key,
				Password = detail.Pwd,
				Institution = new BaseCustomerIdentificationMultiConsumerType {
					InsuranceID = institution.InsuranceID,
					ContractIdentity = institution.ContractIdentity,
					CustomerIdentity = institution.CustomerIdentity,
					InsuranceCompanyName = institution.InsuranceCompanyName
				}
			};
		}

		/// <summary>
		/// Same lookup as LoadAhv for the FAKCAF list, copying branch, customer and sub number with
		/// Comment set to null.
		/// </summary>
		public static FAKCAFIdentificationType LoadFakingFak( ElmDetail detail,
		                                                      FAKCAFCustomerIdentificationType[] institutions ) {
			if ( institutions == null ) {
				return null;
			}
			var idRef = "#" + detail.InstitutionId;
			var institution = institutions.FirstOrDefault( o => o.institutionID == idRef );
			if ( institution == null ) {
				return null;
			}
			var x =
				new FAKCAFIdentificationType {
					Key = detail.Key,
					Password = detail.Pwd,
					Institution = new FAKCAFCustomerIdentificationConsumerType {
						FAKCAFBranchNumber = institution.FAKCAFBranchNumber,
						Comment = null,
						FAKCAFCustomerNumber = institution.FAKCAFCustomerNumber,
						FAKCAFSubNumber = institution.FAKCAFSubNumber
					}
				};
			return x;
		}

		/// <summary>
		/// Lookup and copied fields match LoadBvg; only the result type differs.
		/// </summary>
		public static KTGAMCIdentificationType LoadKtg( ElmDetail detail, BaseCustomerIdentificationMultiType[] institutions ) {
			if ( institutions == null ) {
				return null;
			}
			var idRef = "#" + detail.InstitutionId;
			var institution = institutions.FirstOrDefault( o => o.institutionID == idRef );
			if ( institution == null ) {
				return null;
			}
			var x = new KTGAMCIdentificationType {
				Key = detail.Key,
				Password = detail.Pwd,
				Institution = new BaseCustomerIdentificationMultiConsumerType {
					InsuranceID = institution.InsuranceID,
					ContractIdentity = institution.ContractIdentity,
					CustomerIdentity = institution.CustomerIdentity,
					InsuranceCompanyName = institution.InsuranceCompanyName
				}
			};
			return x;
		}

		        /// <summary>
		        /// Only Key and Pwd go into the result, no institution fields. The item is checked
		        /// just for null, so a missing Statistic section yields null.
		        /// </summary>
		        public static RequestIdentificationBaseType LoadStatistik(ElmDetail detail, StatisticCustomerIdentificationType item)
        {
			if (item == null)
			{
				return null;
			}

			return new RequestIdentificationBaseType
			{
				Key = detail.Key,
				Password = detail.Pwd
            };
        }

		/// <summary>
		/// Serves both tax-at-source and crossborder lists, which share this entry type; copies
		/// canton, customer identity and payroll unit.
		/// </summary>
		public static TaxAtSourceIdentificationType LoadQst( ElmDetail detail, TaxAtSourceCustomerIdentificationType[] institutions ) {
			if ( institutions == null ) {
				return null;
			}
			var idRef = "#" + detail.InstitutionId;
			var institution = institutions.FirstOrDefault( o => o.institutionID == idRef );
			if ( institution == null ) {
				return null;
			}
			var x =
				new TaxAtSourceIdentificationType {
					Key = detail.Key,
					Password = detail.Pwd,
					Institution =
						new TaxAtSourceCustomerIdentificationConsumerType {
							CantonID = institution.CantonID,
							Comment = null,
							CustomerIdentity = institution.CustomerIdentity,
							PayrollUnit = institution.PayrollUnit
						}
				};
			return x;
		}

		/// <summary>
		/// Needs no lookup and never returns null; the canton is always the fixed Item11 value,
		/// whatever the detail holds.
		/// </summary>
		public static TaxIdentificationType LoadTax( ElmDetail detail ) {
			var x = new TaxIdentificationType {
				Key = detail.Key,
				Password = detail.Pwd,
				Institution = new TaxCustomerIdentificationConsumerType {
					CantonID = CantonAddressType.Item11
				}
			};
			return x;
		}

		/// <summary>
		/// Same lookup and four insurance fields as LoadBvg.
		/// </summary>
		public static UVGLAAIdentificationType LoadUvg( ElmDetail detail, BaseCustomerIdentificationMultiType[] institutions ) {
			if ( institutions == null ) {
				return null;
			}
			var idRef = "#" + detail.InstitutionId;
			var institution =
				institutions.FirstOrDefault( o => o.institutionID == idRef );
			if ( institution == null ) {
				return null;
			}
			var x = new UVGLAAIdentificationType {
				Key = detail.Key,
				Password = detail.Pwd,
				Institution = new BaseCustomerIdentificationMultiConsumerType {
					ContractIdentity = institution.ContractIdentity,
					CustomerIdentity = institution.CustomerIdentity,
					InsuranceCompanyName = institution.InsuranceCompanyName,
					InsuranceID = institution.InsuranceID
				}
			};
			return x;
		}

		/// <summary>
		/// Same lookup and fields as LoadUvg; only the result type differs.
		/// </summary>
		public static UVGZLAACIdentificationType LoadUvgz( ElmDetail detail, BaseCustomerIdentificationMultiType[] institutions ) {
			if ( institutions == null ) {
				return null;
			}
			var idRef = "#" + detail.InstitutionId;
			var institution = institutions.FirstOrDefault( o => o.institutionID == idRef );
			if ( institution == null ) {
				return null;
			}
			var x = new UVGZLAACIdentificationType {
				Key = detail.Key,
				Password = detail.Pwd,
				Institution = new BaseCustomerIdentificationMultiConsumerType {
					ContractIdentity = institution.ContractIdentity,
					CustomerIdentity = institution.CustomerIdentity,
					InsuranceCompanyName = institution.InsuranceCompanyName,
					InsuranceID = institution.InsuranceID
				}
			};
			return x;
		}

		/// <summary>
		/// Except for TAX, each case reads a member of institutions, so it must not be null there.
		/// An institution type not listed leaves ItemElementName and Item at their defaults.
		/// </summary>
		public static DomainIdentificationType GetDomain( ElmDetail detail, CustomerIdentificationType institutions ) {
			var d = new DomainIdentificationType();

			// ItemElementName must name the same choice as the object in Item, so each case sets
			// both together.
			switch ( detail.InstitutionTyp ) {
				case InstitutionType.AHV:
					d.ItemElementName = ItemChoiceType11.AHVAVS;
					d.Item = LoadAhv( detail, institutions.AHVAVS );
					break;
				case InstitutionType.BVG:
					d.ItemElementName = ItemChoiceType11.BVGLPP;
					d.Item = LoadBvg( detail, institutions.BVGLPP );
					break;
				case InstitutionType.FAK:
					d.ItemElementName = ItemChoiceType11.FAKCAF;
					d.Item = LoadFakingFak( detail, institutions.FAKCAF );
					break;
				case InstitutionType.KTG:
					d.ItemElementName = ItemChoiceType11.KTGAMC;
					d.Item = LoadKtg( detail, institutions.KTGAMC );
					break;
				case InstitutionType.Statistik:
					d.ItemElementName = ItemChoiceType11.Statistic;
					d.Item = LoadStatistik( detail, institutions.Statistic );
					break;
				case InstitutionType.QST:
					d.ItemElementName = ItemChoiceType11.TaxAtSource;
					d.Item = LoadQst( detail, institutions.TaxAtSource );
					break;
				// Reuses LoadQst because the crossborder list holds the same entry type; only the
				// element name and source list differ.
				case InstitutionType.TaxCrossborder:
					d.ItemElementName = ItemChoiceType11.TaxCrossborder;
					d.Item = LoadQst( detail, institutions.TaxCrossborder );
					break;
				case InstitutionType.TAX:
					d.ItemElementName = ItemChoiceType11.Tax;
					d.Item = LoadTax( detail );
					break;
				case InstitutionType.UVG:
					d.ItemElementName = ItemChoiceType11.UVGLAA;
					d.Item = LoadUvg( detail, institutions.UVGLAA );
					break;
				case InstitutionType.UVGZ:
					d.ItemElementName = ItemChoiceType11.UVGZLAAC;
					d.Item = LoadUvgz( detail, institutions.UVGZLAAC );
					break;
			}
			return d;
		}
	}
}
