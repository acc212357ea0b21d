/*
 * Maps one row of the Abo_Adresse table onto public fields and moves it to or from an OLE DB
 * database. ReadData copies all thirty-six columns from a reader row, Auto_Laufnr included. Insert
 * writes thirty-five of them through the Parameter__ methods in the order of its column list. It
 * then asks m_pDatabase for an identity query, runs it on the same command and stores the result
 * in Auto_laufnr. Null strings and dates in year 1800 or earlier are sent as NULL; integers, the
 * Int16 counts, the decimal amounts and the Aktiv flag are always sent as values, so unset ones go
 * in as 0 or false.
 */
using TorroVel.Data;
using System;
using System.Data.Common;
using System.Data.OleDb;

namespace Belvara.Auftrag.AboNtData
{
    /// <summary>
    /// Represents a records in table 'Abo_Adresse '
    /// </summary>
    public class Abo_adresse : DataRecord
    {

        /// <summary>
        /// Represents the content of the field 'Abonr'
        /// </summary>
        public string Abonr;

        /// <summary>
        /// Represents the content of the field 'Begin'
        /// </summary>
        public DateTime Begin;

        /// <summary>
        /// Represents the content of the field 'Ende'
        /// </summary>
        public DateTime Ende;

        /// <summary>
        /// Represents the content of the field 'Zyklus'
        /// </summary>
        public string Zyklus;

        /// <summary>
        /// Represents the content of the field 'Zyklenanzahl'
        /// </summary>
        public Int16 Zyklenanzahl;

        /// <summary>
        /// Represents the content of the field 'Rechzyklus'
        /// </summary>
        public string Rechzyklus;

        /// <summary>
        /// Represents the content of the field 'Rechzyklenanzahl'
        /// </summary>
        public Int16 Rechzyklenanzahl;

        /// <summary>
        /// Represents the content of the field 'Rechnung_letzte'
        /// </summary>
        public DateTime Rechnung_letzte;

        /// <summary>
        /// Represents the content of the field 'Rechnung_naechste'
        /// </summary>
        public DateTime Rechnung_naechste;

        /// <summary>
        /// Represents the content of the field 'Izeichen'
        /// </summary>
        public string Izeichen;

        /// <summary>
        /// Represents the content of the field 'Ibestellung'
        /// </summary>
        public string Ibestellung;

        /// <summary>
        /// Represents the content of the field 'Abotyp'
        /// </summary>
        public string Abotyp;

        /// <summary>
        /// Represents the content of the field 'Bemerkung'
        /// </summary>
        public string Bemerkung;

        /// <summary>
        /// Represents the content of the field 'Adrnr'
        /// </summary>
        public Int32 Adrnr;

        /// <summary>
        /// Represents the content of the field 'Kdnr'
        /// </summary>
        public string Kdnr;

        /// <summary>
        /// Represents the content of the field 'Firma'
        /// </summary>
        public string Firma;

        /// <summary>
        /// Represents the content of the field 'Plz'
        /// </summary>
        public string Plz;

        /// <summary>
        /// Represents the content of the field 'Ort'
        /// </summary>
        public string Ort;

        /// <summary>
        /// Represents the content of the field 'Adrnrliefer'
        /// </summary>
        public Int32 Adrnrliefer;

        /// <summary>
        /// Represents the content of the field 'Kdnrliefer'
        /// </summary>
        public string Kdnrliefer;

        /// <summary>
        /// Represents the content of the field 'Lieferfirma'
        /// </summary>
        public string Lieferfirma;

        /// <summary>
        /// Represents the content of the field 'Lieferplz'
        /// </summary>
        public string Lieferplz;

        /// <summary>
        /// Represents the content of the field 'Lieferort'
        /// </summary>
        public string Lieferort;

        /// <summary>
        /// Represents the content of the field 'Auto_dokvorlagenr'
        /// </summary>
        public Int32 Auto_dokvorlagenr;

        /// <summary>
        /// Represents the content of the field 'Bezeichnung_versandart'
        /// </summary>
        public string Bezeichnung_versandart;

        /// <summary>
        /// Represents the content of the field 'Id_zahlbed'
        /// </summary>
        public string Id_zahlbed;

        /// <summary>
        /// Represents the content of the field 'Id_zuschlag'
        /// </summary>
        public Int32 Id_zuschlag;

        /// <summary>
        /// Represents the content of the field 'Zuschlagbetrag'
        /// </summary>
        public decimal Zuschlagbetrag;

        /// <summary>
        /// Represents the content of the field 'Zuschlagprozent'
        /// </summary>
        public decimal Zuschlagprozent;

        /// <summary>
        /// Represents the content of the field 'Id_abzug'
        /// </summary>
        public Int32 Id_abzug;

        /// <summary>
        /// Represents the content of the field 'Abzugbetrag'
        /// </summary>
        public decimal Abzugbetrag;

        /// <summary>
        /// Represents the content of the field 'Abzugprozent'
        /// </summary>
        public decimal Abzugprozent;

        /// <summary>
        /// Represents the content of the field 'Aktiv'
        /// </summary>
        public Boolean Aktiv;

        /// <summary>
        /// Represents the content of the field 'Code'
        /// </summary>
        public string Code;

        /// <summary>
        /// Represents the content of the field 'Auto_laufnr'
        /// </summary>
        public Int32 Auto_laufnr;

        /// <summary>
        /// Represents the content of the field 'Name'
        /// </summary>
        public string Name;

        /// <summary>
        /// Only the table name is stored here. Insert does not read m_TableName: it writes
        /// "Abo_Adresse" literally, both in its SQL text and in the name it passes to
        /// GetCommand__ReadIdentity, so renaming the table means changing all three places.
        /// </summary>
        public Abo_adresse(TorroVel.Data.IDatabase pDatabase) : base(pDatabase)
        {
            this.m_TableName = "Abo_Adresse";
        }

      
        /// <summary>
        /// Abonr may be null; null is replaced by DBNull.Value, the ADO.NET form of SQL NULL, while
        /// an empty string is sent as an empty value.
        /// </summary>
        public OleDbParameter Parameter__AboNr()
        {
            OleDbParameter lParameter = new OleDbParameter("AboNr", OleDbType.VarChar, 10);
            if (this.Abonr == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Abonr;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__Begin()
        {
            OleDbParameter lParameter = new OleDbParameter("Begin", OleDbType.Date, 19);
            // Begin is a DateTime and therefore never null; an unset value is DateTime.MinValue in
            // year 1. Years up to 1800 count as empty, so 0001-01-01 sends NULL and 1801-01-01 is
            // sent as a date. Ende and both Rechnung dates below use the same cut-off.
            if (this.Begin.Year <= 1800)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Begin;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__Ende()
        {
            OleDbParameter lParameter = new OleDbParameter("Ende", OleDbType.Date, 19);
            // Ende is tested on its own, so a record with Begin set and Ende left unset inserts a
            // start date together with a NULL end.
            if (this.Ende.Year <= 1800)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Ende;
            }
            return lParameter;
        }
        public OleDbParameter Parameter__Zyklus()
        {
            OleDbParameter lParameter = new OleDbParameter("Zyklus", OleDbType.VarChar, 50);
            if (this.Zyklus == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Zyklus;
            }
            return lParameter;
        }

        /// <summary>
        /// Zyklenanzahl is an Int16 bound as SmallInt with no NULL branch, so an unset count is
        /// written as 0; ReadData reads the column back through ReadInt16 into the same type.
        /// </summary>
        public OleDbParameter Parameter__ZyklenAnzahl()
        {
            return new OleDbParameter("ZyklenAnzahl", OleDbType.SmallInt, 5)
            {
                Value = this.Zyklenanzahl
            };
        }
        public OleDbParameter Parameter__RechZyklus()
        {
            OleDbParameter lParameter = new OleDbParameter("RechZyklus", OleDbType.VarChar, 50);
            if (this.Rechzyklus == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Rechzyklus;
            }
            return lParameter;
        }

        /// <summary>
        /// This follows the same rule as ZyklenAnzahl: the count has no NULL form and is written as
        /// 0 when unset.
        /// </summary>
        public OleDbParameter Parameter__RechZyklenAnzahl()
        {
            return new OleDbParameter("RechZyklenAnzahl", OleDbType.SmallInt, 5)
            {
                Value = this.Rechzyklenanzahl
            };
        }
        public OleDbParameter Parameter__Rechnung_Letzte()
        {
            OleDbParameter lParameter = new OleDbParameter("Rechnung_Letzte", OleDbType.Date, 19);
            // Only the year decides the NULL case. A value anywhere in 1800 goes out as NULL and a
            // value in 1801 goes out as a date, whatever its month, day or time.
            if (this.Rechnung_letzte.Year <= 1800)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Rechnung_letzte;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__Rechnung_Naechste()
        {
            OleDbParameter lParameter = new OleDbParameter("Rechnung_Naechste", OleDbType.Date, 19);
            // Rechnung_Naechste is checked independently of Rechnung_Letzte, so either one can be
            // NULL while the other carries a date.
            if (this.Rechnung_naechste.Year <= 1800)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Rechnung_naechste;
            }
            return lParameter;
        }
        public OleDbParameter Parameter__IZeichen()
        {
            OleDbParameter lParameter = new OleDbParameter("IZeichen", OleDbType.VarChar, 20);
            if (this.Izeichen == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Izeichen;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__IBestellung()
        {
            OleDbParameter lParameter = new OleDbParameter("IBestellung", OleDbType.VarChar, 50);
            if (this.Ibestellung == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Ibestellung;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__AboTyp()
        {
            OleDbParameter lParameter = new OleDbParameter("AboTyp", OleDbType.VarChar, 50);
            if (this.Abotyp == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Abotyp;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__Bemerkung()
        {
            OleDbParameter lParameter = new OleDbParameter("Bemerkung", OleDbType.VarChar, 50);
            if (this.Bemerkung == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Bemerkung;
            }
            return lParameter;
        }

        /// <summary>
        /// AdrNr is bound as Integer with no NULL branch; a record without an address number writes
        /// 0.
        /// </summary>
        public OleDbParameter Parameter__AdrNr()
        {
            return new OleDbParameter("AdrNr", OleDbType.Integer, 10)
            {
                Value = this.Adrnr
            };
        }

        public OleDbParameter Parameter__Kdnr()
        {
            OleDbParameter lParameter = new OleDbParameter("Kdnr", OleDbType.VarChar, 10);
            if (this.Kdnr == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Kdnr;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__Firma()
        {
            OleDbParameter lParameter = new OleDbParameter("Firma", OleDbType.VarChar, 40);
            if (this.Firma == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Firma;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__PLZ()
        {
            OleDbParameter lParameter = new OleDbParameter("PLZ", OleDbType.VarChar, 10);
            if (this.Plz == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Plz;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__Ort()
        {
            OleDbParameter lParameter = new OleDbParameter("Ort", OleDbType.VarChar, 40);
            if (this.Ort == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Ort;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__AdrNrLiefer()
        {
            // The delivery fields from AdrNrLiefer through LieferOrt are set and sent
            // independently of AdrNr through Ort. Insert copies nothing from one group to the
            // other, so an unset AdrNrLiefer goes in as 0 and unset delivery strings go in as
            // NULL.
            return new OleDbParameter("AdrNrLiefer", OleDbType.Integer, 10)
            {
                Value = this.Adrnrliefer
            };
        }
        
        public OleDbParameter Parameter__KdnrLiefer()
        {
            OleDbParameter lParameter = new OleDbParameter("KdnrLiefer", OleDbType.VarChar, 10);
            if (this.Kdnrliefer == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Kdnrliefer;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__LieferFirma()
        {
            OleDbParameter lParameter = new OleDbParameter("LieferFirma", OleDbType.VarChar, 40);
            if (this.Lieferfirma == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Lieferfirma;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__LieferPLZ()
        {
            OleDbParameter lParameter = new OleDbParameter("LieferPLZ", OleDbType.VarChar, 10);
            if (this.Lieferplz == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Lieferplz;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__LieferOrt()
        {
            OleDbParameter lParameter = new OleDbParameter("LieferOrt", OleDbType.VarChar, 40);
            if (this.Lieferort == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Lieferort;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__Auto_DokVorlageNr()
        {
            // Auto_DokVorlageNr is sent like any other integer field, unlike Auto_Laufnr, which
            // Insert leaves out of its column list.
            return new OleDbParameter("Auto_DokVorlageNr", OleDbType.Integer, 10)
            {
                Value = this.Auto_dokvorlagenr
            };
        }
        
        public OleDbParameter Parameter__Bezeichnung_Versandart()
        {
            // Bezeichnung_Versandart follows the shared string rule, so a null value is stored as
            // NULL.
            OleDbParameter lParameter = new OleDbParameter("Bezeichnung_Versandart", OleDbType.VarChar, 30);
            if (this.Bezeichnung_versandart == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Bezeichnung_versandart;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__ID_ZahlBed()
        {
            OleDbParameter lParameter = new OleDbParameter("ID_ZahlBed", OleDbType.VarChar, 5);
            if (this.Id_zahlbed == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Id_zahlbed;
            }
            return lParameter;
        }
        
        /// <summary>
        /// ID_Zuschlag has no NULL branch; a record without a surcharge id writes 0, and Insert
        /// does not relate it to the surcharge amount or percentage.
        /// </summary>
        public OleDbParameter Parameter__ID_Zuschlag()
        {
            return new OleDbParameter("ID_Zuschlag", OleDbType.Integer, 10)
            {
                Value = this.Id_zuschlag
            };
        }
        
        public OleDbParameter Parameter__ZuschlagBetrag()
        {
            // The decimal field is bound under OleDbType.Double, so an amount of zero is written
            // as 0 rather than NULL; ReadData reads the column back into a decimal through
            // ReadDecimal.
            return new OleDbParameter("ZuschlagBetrag", OleDbType.Double, 53)
            {
                Value = this.Zuschlagbetrag
            };
        }
        
        public OleDbParameter Parameter__ZuschlagProzent()
        {
            // The percentage is bound in the same way as the amount: a decimal under
            // OleDbType.Double with no NULL form.
            return new OleDbParameter("ZuschlagProzent", OleDbType.Double, 24)
            {
                Value = this.Zuschlagprozent
            };
        }
        
        public OleDbParameter Parameter__ID_Abzug()
        {
            // ID_Abzug, like ID_Zuschlag, is always sent as its Int32 value, so an unset value
            // writes 0.
            return new OleDbParameter("ID_Abzug", OleDbType.Integer, 10)
            {
                Value = this.Id_abzug
            };
        }
        
        public OleDbParameter Parameter__AbzugBetrag()
        {
            return new OleDbParameter("AbzugBetrag", OleDbType.Double, 53)
            {
                Value = this.Abzugbetrag
            };
        }
        
        public OleDbParameter Parameter__ABzugProzent()
        {
            // The parameter name repeats the bracketed column spelling from the INSERT. With "?"
            // placeholders, OLE DB binds by position, so this name only labels the parameter and a
            // difference in case has no effect on binding.
            return new OleDbParameter("ABzugProzent", OleDbType.Double, 24)
            {
                Value = this.Abzugprozent
            };
        }
        public OleDbParameter Parameter__Aktiv()
        {
            // Aktiv is a bool bound as OleDbType.Boolean with no NULL branch, so a record built
            // without setting it is inserted with Aktiv false.
            return new OleDbParameter("Aktiv", OleDbType.Boolean, 1)
            {
                Value = this.Aktiv
            };
        }
        
        public OleDbParameter Parameter__Code()
        {
            // Code follows the shared string rule: null becomes DBNull.Value and an empty string
            // stays an empty value.
            OleDbParameter lParameter = new OleDbParameter("Code", OleDbType.VarChar, 20);
            if (this.Code == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Code;
            }
            return lParameter;
        }
        
        /// <summary>
        /// Auto_Laufnr is not sent in the INSERT; Insert overwrites it with the identity the
        /// database reports, so after a successful Insert it always holds the value read back.
        /// </summary>
        public OleDbParameter Parameter__Auto_Laufnr()
        {
            return new OleDbParameter("Auto_Laufnr", OleDbType.Integer, 10)
            {
                Value = this.Auto_laufnr
            };
        }

        public OleDbParameter Parameter__Name()
        {
            // Name is the last placeholder in the INSERT, so its Add call has to stay last to line
            // up with [Name].
            OleDbParameter lParameter = new OleDbParameter("Name", OleDbType.VarChar, 20);
            if (this.Name == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Name;
            }
            return lParameter;
        }

        /// <summary>
        /// Needs an open connection and builds one command for two statements: first the INSERT,
        /// then the identity read. The using block disposes that command when the block ends,
        /// including when an exception leaves it.
        /// </summary>
        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand cmd = conn.CreateCommand())
            {
                // Thirty-five columns map to thirty-five "?" placeholders; OLE DB binds them by
                // position, so a column added or moved here needs its Add call at the same place
                // below and one more placeholder.
                cmd.CommandText = String.Format("INSERT INTO Abo_Adresse ([AboNr], [Begin], [Ende], [Zyklus], [ZyklenAnzahl], [RechZyklus], [RechZyklenAnzahl], [Rechnung_Letzte], [Rechnung_Naechste], [IZeichen], [IBestellung], [AboTyp], [Bemerkung], [AdrNr], [Kdnr], [Firma], [PLZ], [Ort], [AdrNrLiefer], [KdnrLiefer], [LieferFirma], [LieferPLZ], [LieferOrt], [Auto_DokVorlageNr], [Bezeichnung_Versandart], [ID_ZahlBed], [ID_Zuschlag], [ZuschlagBetrag], [ZuschlagProzent], [ID_Abzug], [AbzugBetrag], [ABzugProzent], [Aktiv], [Code], [Name]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                // The Add calls run in exactly the order of the bracketed column list above;
                // moving one of them shifts every later value into the wrong column.
                cmd.Parameters.Add(this.Parameter__AboNr());
                cmd.Parameters.Add(this.Parameter__Begin());
                cmd.Parameters.Add(this.Parameter__Ende());
                cmd.Parameters.Add(this.Parameter__Zyklus());
                cmd.Parameters.Add(this.Parameter__ZyklenAnzahl());
                cmd.Parameters.Add(this.Parameter__RechZyklus());
                cmd.Parameters.Add(this.Parameter__RechZyklenAnzahl());
                cmd.Parameters.Add(this.Parameter__Rechnung_Letzte());
                cmd.Parameters.Add(this.Parameter__Rechnung_Naechste());
                cmd.Parameters.Add(this.Parameter__IZeichen());
                cmd.Parameters.Add(this.Parameter__IBestellung());
                cmd.Parameters.Add(this.Parameter__AboTyp());
                cmd.Parameters.Add(this.Parameter__Bemerkung());
                cmd.Parameters.Add(this.Parameter__AdrNr());
                cmd.Parameters.Add(this.Parameter__Kdnr());
                cmd.Parameters.Add(this.Parameter__Firma());
                cmd.Parameters.Add(this.Parameter__PLZ());
                cmd.Parameters.Add(this.Parameter__Ort());
                cmd.Parameters.Add(this.Parameter__AdrNrLiefer());
                cmd.Parameters.Add(this.Parameter__KdnrLiefer());
                cmd.Parameters.Add(this.Parameter__LieferFirma());
                cmd.Parameters.Add(this.Parameter__LieferPLZ());
                cmd.Parameters.Add(this.Parameter__LieferOrt());
                cmd.Parameters.Add(this.Parameter__Auto_DokVorlageNr());
                cmd.Parameters.Add(this.Parameter__Bezeichnung_Versandart());
                cmd.Parameters.Add(this.Parameter__ID_ZahlBed());
                cmd.Parameters.Add(this.Parameter__ID_Zuschlag());
                cmd.Parameters.Add(this.Parameter__ZuschlagBetrag());
                cmd.Parameters.Add(this.Parameter__ZuschlagProzent());
                cmd.Parameters.Add(this.Parameter__ID_Abzug());
                cmd.Parameters.Add(this.Parameter__AbzugBetrag());
                cmd.Parameters.Add(this.Parameter__ABzugProzent());
                cmd.Parameters.Add(this.Parameter__Aktiv());
                cmd.Parameters.Add(this.Parameter__Code());
                cmd.Parameters.Add(this.Parameter__Name());

                // A count of zero or less raises a plain Exception before the identity query runs,
                // so when the insert reports no row, Auto_laufnr keeps whatever value it held
                // before.
                if (cmd.ExecuteNonQuery() <= 0)
                {
                    throw new Exception("Cannot insert Abo_Adresse ");
                }
                // read identity column from database
                cmd.CommandText = this.m_pDatabase.GetCommand__ReadIdentity("Abo_Adresse");
                // The identity query runs on the same command and connection directly after the
                // insert, with the thirty-five parameters still attached. ExecuteScalar returns
                // the first column of the first row; Convert.ToInt32 turns a null result into 0
                // and throws on DBNull or on a value outside the Int32 range.
                this.Auto_laufnr = Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Fills all thirty-six fields from the reader's current row by column name, so the reader
        /// must already be positioned on a row. A record read here carries its Auto_laufnr, but
        /// passing it to Insert still adds a new row and gives the record that new row's identity.
        /// </summary>
        public override void ReadData(DbDataReader reader)
        {
            this.Abonr = this.ReadString(reader, "AboNr");
            this.Begin = DataRecord.ReadDateTime(reader, "Begin");
            this.Ende = DataRecord.ReadDateTime(reader, "Ende");
            this.Zyklus = this.ReadString(reader, "Zyklus");
            this.Zyklenanzahl = DataRecord.ReadInt16(reader, "ZyklenAnzahl");
            this.Rechzyklus = this.ReadString(reader, "RechZyklus");
            this.Rechzyklenanzahl = DataRecord.ReadInt16(reader, "RechZyklenAnzahl");
            this.Rechnung_letzte = DataRecord.ReadDateTime(reader, "Rechnung_Letzte");
            this.Rechnung_naechste = DataRecord.ReadDateTime(reader, "Rechnung_Naechste");
            this.Izeichen = this.ReadString(reader, "IZeichen");
            this.Ibestellung = this.ReadString(reader, "IBestellung");
            this.Abotyp = this.ReadString(reader, "AboTyp");
            this.Bemerkung = this.ReadString(reader, "Bemerkung");
            this.Adrnr = DataRecord.ReadInt32(reader, "AdrNr");
            this.Kdnr = this.ReadString(reader, "Kdnr");
            this.Firma = this.ReadString(reader, "Firma");
            this.Plz = this.ReadString(reader, "PLZ");
            this.Ort = this.ReadString(reader, "Ort");
            this.Adrnrliefer = DataRecord.ReadInt32(reader, "AdrNrLiefer");
            this.Kdnrliefer = this.ReadString(reader, "KdnrLiefer");
            this.Lieferfirma = this.ReadString(reader, "LieferFirma");
            this.Lieferplz = this.ReadString(reader, "LieferPLZ");
            this.Lieferort = this.ReadString(reader, "LieferOrt");
            this.Auto_dokvorlagenr = DataRecord.ReadInt32(reader, "Auto_DokVorlageNr");
            this.Bezeichnung_versandart = this.ReadString(reader, "Bezeichnung_Versandart");
            this.Id_zahlbed = this.ReadString(reader, "ID_ZahlBed");
            this.Id_zuschlag = DataRecord.ReadInt32(reader, "ID_Zuschlag");
            // The amounts and percentages are read as decimal through ReadDecimal, while the
            // Parameter__ methods send them under OleDbType.Double.
            this.Zuschlagbetrag = DataRecord.ReadDecimal(reader, "ZuschlagBetrag");
            this.Zuschlagprozent = DataRecord.ReadDecimal(reader, "ZuschlagProzent");
            this.Id_abzug = DataRecord.ReadInt32(reader, "ID_Abzug");
            this.Abzugbetrag = DataRecord.ReadDecimal(reader, "AbzugBetrag");
            this.Abzugprozent = DataRecord.ReadDecimal(reader, "ABzugProzent");
            this.Aktiv = DataRecord.ReadBoolean(reader, "Aktiv");
            this.Code = this.ReadString(reader, "Code");
            this.Auto_laufnr = DataRecord.ReadInt32(reader, "Auto_Laufnr");
            this.Name = this.ReadString(reader, "Name");
        }
    }

}
