/*
 * Unit tests for EDIParser.CreateNADField. Because they are nested in the parser's class, they
 * reach its constants and its members msCurrentForm and moEDIFlow directly. Each test sets the
 * current form and builds a CHAMP element of type TYPE_NAD. Its NAD_ID, NAD_ADDRESS, NAD_RECIPIENT
 * and NAD_COM children carry value codes in their attributes, and a list of DFA zone elements
 * pairs prefixed codes with the actual values. After calling CreateNADField, each test checks the
 * returned count and compares the text left in moEDIFlow with what CreateNAD formats from
 * hand-built NAD objects holding the same values. The three tests differ only in whether the
 * telephone and mail zones are in the DFA list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;


namespace ComptaMetier.EDI
{
	public partial class EDIParser
	{
		#region EDI tests
        public partial class Tests
        {
            /// <summary>
            /// Full case: every code named by the CHAMP children has a DFA zone, so all twelve
            /// values are expected in the output and the call is expected to return 4.
            /// </summary>
            [TestMethod]
            public void CreateNADField_AsExpected()
            {
                // Each DFA code below is this form name followed by an attribute value from the
                // CHAMP children, e.g. "TEST" plus "AA1" gives "TESTAA1".
                _parser.msCurrentForm = "TEST";
                // The attribute values are codes, not data: AA1 to AA3 lead to the zones holding
                // "id", "id_type" and "id_code".
                XElement source =
                   new XElement("NAD_ID",
                       new XAttribute("IDVALUE", "AA1"),
                       new XAttribute("IDTYPE", "AA2"),
                       new XAttribute("IDTYPECODE", "AA3"));

                // AA7 to AA10 lead to the zones whose values are "ad1", "ad2", "daisyTown" and
                // "01000".
                XElement sourceAddress =
                   new XElement("NAD_ADDRESS",
                       new XAttribute("ADDRESS1", "AA7"),
                       new XAttribute("ADDRESS2", "AA8"),
                       new XAttribute("TOWN", "AA9"),
                       new XAttribute("POSTALCODE", "AA10"));

                // AA4 to AA6 lead to "name", "rtype" and "recip" respectively.
                XElement sourceRecipient =
                   new XElement("NAD_RECIPIENT",
                       new XAttribute("RECIPIENTNAME", "AA4"),
                       new XAttribute("RECIPIENTTYPE", "AA5"),
                       new XAttribute("RECIPIENT", "AA6"));

                // AA11 and AA12 lead to the telephone and mail values; the other two tests remove
                // one of these zones.
                XElement sourceCom =
                    new XElement("NAD_COM",
                        new XAttribute("TELEPHONE", "AA11"),
                        new XAttribute("MAIL", "AA12"));

                // NOM "AA" matches the field name passed to CreateNADField. The children are
                // listed as address, recipient, ID, communication, while the expected text below
                // follows CreateNAD's own argument order.
                XElement sourceChamp =
                    new XElement("CHAMP",
                        new XAttribute("NOM", "AA"),
                        new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD),
                        sourceAddress,
                        sourceRecipient,
                        source,
                        sourceCom);


                // Each zone pairs a code under CONST_DFA_ATTRIBUTE_CODE with the value it stands
                // for under CONST_DFA_ATTRIBUTE_VALUE, one entry per attribute of the CHAMP
                // children.
                List<XElement> sourceDfaList = new List<XElement>();
                // Trace: NAD_ID has IDVALUE="AA1", and form "TEST" plus "AA1" is this zone's code,
                // so IDValue is expected to be "id".
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA1"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA2"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_type")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA3"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_code")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA4"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "name")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA5"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "rtype")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA6"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "recip")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA7"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad1")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA8"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad2")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA9"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "daisyTown")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA10"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "01000")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA11"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "012345678")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA12"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "user@mail.example")));

                // Both the returned count and the text written to moEDIFlow are checked below; the
                // last argument is empty in every test.
                int result = _parser.CreateNADField(sourceDfaList, sourceChamp, "AA", "");

                // These objects hold the values the lookup should find, e.g. IDType "id_type" via
                // IDTYPE="AA2" and zone TESTAA2.
                NAD_ID idInformation = new NAD_ID() { IDType = "id_type", IDTypeCode = "id_code", IDValue = "id" };
                NAD_ADDRESS nadAddress = new NAD_ADDRESS() { Address1 = "ad1", Address2 = "ad2", Town = "daisyTown", PostalCode = "01000" };
                NAD_RECIPIENT recipientInformation = new NAD_RECIPIENT() { Recipient = "recip", RecipientName = "name", RecipientType = "rtype" };
                NAD_COM comSource = new NAD_COM() { Telephone = "012345678", Mail = "user@mail.example" };
                
                // 4 is expected when every zone resolves; each of the other tests drops one
                // communication zone and expects 3.
                Assert.AreEqual(4, result);
                // CreateNAD serves as the reference: the flow text must equal exactly what it
                // formats from the same values with CONST_STANDARD_FIELD_TYPE.
                Assert.AreEqual(_parser.CreateNAD(idInformation, recipientInformation, nadAddress, comSource, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// Same CHAMP definition as the full case, but the DFA list has no TESTAA11 zone, so
            /// the telephone code AA11 has nothing to resolve to.
            /// </summary>
            [TestMethod]
            public void CreateNADField_NoTel()
            {
                _parser.msCurrentForm = "TEST";
                XElement source =
                   new XElement("NAD_ID",
                       new XAttribute("IDVALUE", "AA1"),
                       new XAttribute("IDTYPE", "AA2"),
                       new XAttribute("IDTYPECODE", "AA3"));

                XElement sourceAddress =
                   new XElement("NAD_ADDRESS",
                       new XAttribute("ADDRESS1", "AA7"),
                       new XAttribute("ADDRESS2", "AA8"),
                       new XAttribute("TOWN", "AA9"),
                       new XAttribute("POSTALCODE", "AA10"));

                XElement sourceRecipient =
                   new XElement("NAD_RECIPIENT",
                       new XAttribute("RECIPIENTNAME", "AA4"),
                       new XAttribute("RECIPIENTTYPE", "AA5"),
                       new XAttribute("RECIPIENT", "AA6"));

                // TELEPHONE is still declared here; only its value zone is missing.
                XElement sourceCom =
                    new XElement("NAD_COM",
                        new XAttribute("TELEPHONE", "AA11"),
                        new XAttribute("MAIL", "AA12"));

                XElement sourceChamp =
                    new XElement("CHAMP",
                        new XAttribute("NOM", "AA"),
                        new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD),
                        sourceAddress,
                        sourceRecipient,
                        source,
                        sourceCom);


                List<XElement> sourceDfaList = new List<XElement>();
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA1"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA2"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_type")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA3"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_code")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA4"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "name")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA5"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "rtype")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA6"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "recip")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA7"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad1")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA8"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad2")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA9"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "daisyTown")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA10"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "01000")));
                // TESTAA11 is skipped between TESTAA10 and TESTAA12, leaving eleven zones.
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA12"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "user@mail.example")));

                int result = _parser.CreateNADField(sourceDfaList, sourceChamp, "AA", "");

                NAD_ID idInformation = new NAD_ID() { IDType = "id_type", IDTypeCode = "id_code", IDValue = "id" };
                NAD_ADDRESS nadAddress = new NAD_ADDRESS() { Address1 = "ad1", Address2 = "ad2", Town = "daisyTown", PostalCode = "01000" };
                NAD_RECIPIENT recipientInformation = new NAD_RECIPIENT() { Recipient = "recip", RecipientName = "name", RecipientType = "rtype" };
                // Telephone is left unset, so the expected communication data carries only the
                // mail value.
                NAD_COM comSource = new NAD_COM() { Mail = "user@mail.example" };
                // One fewer than the full case; the only difference in input is the absent
                // telephone zone.
                Assert.AreEqual(3, result);
                // The flow must match CreateNAD's output for a NAD_COM whose Telephone stays at
                // its default.
                Assert.AreEqual(_parser.CreateNAD(idInformation, recipientInformation, nadAddress, comSource, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// Mirror of the telephone case: TESTAA12 is absent, so the mail code AA12 is
            /// unresolved.
            /// </summary>
            [TestMethod]
            public void CreateNADField_NoMail()
            {
                _parser.msCurrentForm = "TEST";
                XElement source =
                   new XElement("NAD_ID",
                       new XAttribute("IDVALUE", "AA1"),
                       new XAttribute("IDTYPE", "AA2"),
                       new XAttribute("IDTYPECODE", "AA3"));

                XElement sourceAddress =
                   new XElement("NAD_ADDRESS",
                       new XAttribute("ADDRESS1", "AA7"),
                       new XAttribute("ADDRESS2", "AA8"),
                       new XAttribute("TOWN", "AA9"),
                       new XAttribute("POSTALCODE", "AA10"));

                XElement sourceRecipient =
                   new XElement("NAD_RECIPIENT",
                       new XAttribute("RECIPIENTNAME", "AA4"),
                       new XAttribute("RECIPIENTTYPE", "AA5"),
                       new XAttribute("RECIPIENT", "AA6"));

                // MAIL still names AA12 even though no zone carries that code.
                XElement sourceCom =
                    new XElement("NAD_COM",
                        new XAttribute("TELEPHONE", "AA11"),
                        new XAttribute("MAIL", "AA12"));

                XElement sourceChamp =
                    new XElement("CHAMP",
                        new XAttribute("NOM", "AA"),
                        new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD),
                        sourceAddress,
                        sourceRecipient,
                        source,
                        sourceCom);


                List<XElement> sourceDfaList = new List<XElement>();
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA1"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA2"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_type")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA3"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_code")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA4"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "name")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA5"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "rtype")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA6"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "recip")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA7"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad1")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA8"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad2")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA9"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "daisyTown")));
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA10"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "01000")));
                // The list stops at TESTAA11; no mail zone follows.
                sourceDfaList.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA11"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "012345678")));

                int result = _parser.CreateNADField(sourceDfaList, sourceChamp, "AA", "");

                NAD_ID idInformation = new NAD_ID() { IDType = "id_type", IDTypeCode = "id_code", IDValue = "id" };
                NAD_ADDRESS nadAddress = new NAD_ADDRESS() { Address1 = "ad1", Address2 = "ad2", Town = "daisyTown", PostalCode = "01000" };
                NAD_RECIPIENT recipientInformation = new NAD_RECIPIENT() { Recipient = "recip", RecipientName = "name", RecipientType = "rtype" };
                // Only Telephone is set; Mail stays at its default.
                NAD_COM comSource = new NAD_COM() { Telephone = "012345678" };
                // Again one fewer than the full case, caused here by the missing mail zone.
                Assert.AreEqual(3, result);
                // The flow must equal CreateNAD's text for the communication data without mail.
                Assert.AreEqual(_parser.CreateNAD(idInformation, recipientInformation, nadAddress, comSource, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }
        }
        #endregion
        
    }
}
