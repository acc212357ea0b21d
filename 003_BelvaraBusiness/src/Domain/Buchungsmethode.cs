/*
 * Holds a posting method: an identifier, whether it is administered internally or externally, a
 * description, its distribution rules and revision data. Each property setter writes its field
 * only when the value differs, then sets IsDirty and raises NotifyPropertyChanged, so saving and
 * binding see only real changes. ThrowIfDataIsInvalid checks the ID length, and checks that every
 * distribution rule matches the administration type and its own kind. VerteilMethodenSortiert
 * turns the flat rule list into priority groups so the rules can be processed in order.
 */
using Belvara.Components;
using Belvara.Components.Exception;
using Belvara.Components.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Domain
{
	public class Buchungsmethode : AbstractDomainObject, IRevisionable
	{
		string buchungsmethodeID;
		BuchungsmethodeVerwaltungsTyp buchungsmethodeVerwaltungsTyp;
		string beschreibung;
		List<VerteilMethode> verteilMethoden;
		int revision;
		DateTime revisionTimestamp;
		int revisionInfoID;

		/// <summary>
		/// Passes Constants.NullBuchungsmethodeID to the ID constructor, so the remaining defaults
		/// (Intern, empty description, no rules) come from that chain.
		/// </summary>
		public Buchungsmethode () : this (Constants.NullBuchungsmethodeID)
		{
		}

		/// <summary>
		/// An object built with this constructor has no distribution rules, so ThrowIfDataIsInvalid
		/// throws for it.
		/// </summary>
		public Buchungsmethode (string buchungsmethodeID) : 
			this (buchungsmethodeID, BuchungsmethodeVerwaltungsTyp.Intern, string.Empty, new List<VerteilMethode>())
		{
		}

		public Buchungsmethode (string buchungsmethodeID, BuchungsmethodeVerwaltungsTyp buchungsmethodeVerwaltungsTyp, string beschreibung, IEnumerable<VerteilMethode> verteilMethoden)
		{
			this.buchungsmethodeID = buchungsmethodeID;
			this.buchungsmethodeVerwaltungsTyp = buchungsmethodeVerwaltungsTyp;
			this.beschreibung = beschreibung;
			RecordIdAusKontoTabelle = Constants.InvalidRecordID;
			// ToList copies the caller's sequence into a new list, so later changes to that
			// collection do not reach this object; the rule objects themselves are shared.
			this.verteilMethoden = verteilMethoden.ToList ();
			revision = Constants.NullRevision;
			revisionTimestamp = Constants.NullDateTime;
			revisionInfoID = Constants.NullRevisionInfoID;
		}

		/// <summary>
		/// The lock key is the ID itself, so changing BuchungsmethodeID changes which lock this
		/// object maps to.
		/// </summary>
		public override string LockableObjectId
		{
			get { return buchungsmethodeID; }
		}

		public override LockableObjectType LockableObjectType
		{
			get { return LockableObjectType.Buchungsmethode; }
		}

		/// <summary>
		/// Throws on the first violation found, either an InvalidDataException or the helper's
		/// exception; returns normally only when every check passes.
		/// </summary>
		public void ThrowIfDataIsInvalid ()
		{
			ExceptionUtility.ThrowIfStringValueHasInvalidLength (buchungsmethodeID, Constants.MinimumLengthBuchungsmethodeID, Constants.MaximumLengthBuchungsmethodeID, 
				string.Format ("{0}.BuchungsmethodeID", nameof (Buchungsmethode)));

			if (verteilMethoden.Count == 0)
			{
				throw new InvalidDataException ("Buchungsmethode must have at least one distribution rule");
			}
			// Each rule must be a VerteilMethodeIntern when the type is Intern, and a
			// VerteilMethodeExtern for any other type; a single Extern rule in an Intern method
			// throws.
			foreach (var verteilMethode in VerteilMethoden)
			{
				bool isExpectedVerteilMethodeType;

				if (buchungsmethodeVerwaltungsTyp == BuchungsmethodeVerwaltungsTyp.Intern)
				{
					isExpectedVerteilMethodeType = verteilMethode is VerteilMethodeIntern;
				}
				else
				{
					isExpectedVerteilMethodeType = verteilMethode is VerteilMethodeExtern;
				}
				if (!isExpectedVerteilMethodeType)
				{
					throw new InvalidDataException (string.Format ("Distribution rule type {0} does not match BuchungsmethodeVerwaltungsTyp {1}", verteilMethode.GetType (), buchungsmethodeVerwaltungsTyp));
				}
				switch (verteilMethode.BuchungsmethodeVerteilmethodeTyp)
				{
					// A share rule with Basiswert 0 is rejected; the other accepted kinds take any
					// Basiswert here.
					case BuchungsmethodeVerteilmethodeTyp.Anteil:
						if (verteilMethode.Basiswert == decimal.Zero)
						{
							throw new InvalidDataException (string.Format ("Distribution rule type {0} must not contain Basiswert = 0", verteilMethode.BuchungsmethodeVerteilmethodeTyp));
						}
						break;

					case BuchungsmethodeVerteilmethodeTyp.Prozent:
					case BuchungsmethodeVerteilmethodeTyp.FixbetragLeitwaehrung:
					case BuchungsmethodeVerteilmethodeTyp.Rest:
						break;
					
					// UmlagenAnteil falls through to default, so a rule of that kind fails
					// validation just like an unknown value.
					case BuchungsmethodeVerteilmethodeTyp.UmlagenAnteil:
					default:
						ExceptionUtility.ThrowUnhandledEnumValue (verteilMethode.BuchungsmethodeVerteilmethodeTyp, GetType ());
						break;
				}
			}
		}

		public string BuchungsmethodeID
		{
			get { return buchungsmethodeID; }
			set { if (buchungsmethodeID != value) { buchungsmethodeID = value; IsDirty = true; NotifyPropertyChanged (nameof (BuchungsmethodeID)); } }
		}

		public BuchungsmethodeVerwaltungsTyp BuchungsmethodeVerwaltungsTyp
		{
			get { return buchungsmethodeVerwaltungsTyp; }
			set { if (buchungsmethodeVerwaltungsTyp != value) { buchungsmethodeVerwaltungsTyp = value; IsDirty = true; NotifyPropertyChanged (nameof (BuchungsmethodeVerwaltungsTyp)); } }
		}

		public string Beschreibung
		{
			get { return beschreibung;  }
			set { if (beschreibung != value) { beschreibung = value; IsDirty = true; NotifyPropertyChanged (nameof (Beschreibung)); } }
		}

		public IEnumerable<VerteilMethode> VerteilMethoden
		{
			get { return verteilMethoden; }
		}

		/// <summary>
		/// Groups rules by Prioritaet, orders the groups by ascending priority, and orders the
		/// rules within each group by VerteilMethode's default comparison. Example: priorities 2,
		/// 1, 2 give two groups, first the priority-1 rule, then both priority-2 rules. A new
		/// result is built on every read.
		/// </summary>
		public IEnumerable<IEnumerable<VerteilMethode>> VerteilMethodenSortiert
		{
			get
			{
				var gruppiertNachPrioritaet =
					verteilMethoden
						.GroupBy (verteilMethode => verteilMethode.Prioritaet)
						.ToDictionary (
							verteilMethodeGruppe => verteilMethodeGruppe.Key, 
							verteilMethodeGruppe => (IEnumerable<VerteilMethode>)verteilMethodeGruppe);

				var gruppenNachPrioritaetSortiert =
					gruppiertNachPrioritaet
						.Keys
						.OrderBy (prioritaet => prioritaet);

				var resultList = new List<IEnumerable<VerteilMethode>> ();

				foreach (var prioritaet in gruppenNachPrioritaetSortiert)
				{
					// The inner query is deferred, so each group is sorted only when the caller
					// enumerates it. Ordering by the element needs VerteilMethode to be
					// comparable, or enumeration throws.
					var nachVerteilMethoden = 
						from verteilMethode in gruppiertNachPrioritaet[prioritaet]
						orderby verteilMethode
						select verteilMethode;

					resultList.Add (nachVerteilMethoden);
				}
				return resultList;
			}
		}

		#region IRevisionable
		/// <summary>
		/// The three revision properties follow the same change-only pattern as the other setters.
		/// </summary>
		public int Revision
		{
			get { return revision; }
			set { if (revision != value) { revision = value; IsDirty = true; NotifyPropertyChanged (nameof (Revision)); } }
		}

		public DateTime RevisionTimestampUTC
		{
			get { return revisionTimestamp;  }
			set { if (revisionTimestamp != value) { revisionTimestamp = value; IsDirty = true; NotifyPropertyChanged (nameof (RevisionTimestampUTC)); } }
		}

		public int RevisionInfoID
		{
			get { return revisionInfoID; }
			set { if (revisionInfoID != value) { revisionInfoID = value; IsDirty = true; NotifyPropertyChanged (nameof (RevisionInfoID)); } }
		}
		#endregion

		/// <summary>
		/// This auto-property has no dirty tracking, so setting it, in the constructor or later,
		/// never sets IsDirty or raises a change notification.
		/// </summary>
		public long RecordIdAusKontoTabelle
		{
			get;
			set;
		}
	}
}
