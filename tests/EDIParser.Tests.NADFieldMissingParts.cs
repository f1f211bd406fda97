/*
 * Unit tests for EDIParser.CreateNADField that each pass in a NAD-typed CHAMP element with one of
 * its parts missing, or in the last case with the ID, recipient and address parts all present, and
 * then check the text the parser writes. Each test sets msCurrentForm to "TEST" and builds a CHAMP
 * whose child attributes hold codes such as "AA1". It also builds a DFA list whose zone codes are
 * "TEST" followed by those codes, each mapped to a value such as "id". After CreateNADField runs,
 * the test expects a count of one. It then compares the whole moEDIFlow text with what CreateNAD
 * returns for NAD_ID, NAD_RECIPIENT and NAD_ADDRESS objects that hold the DFA values, with null
 * for each absent part. Because the comparison covers the whole flow, _parser must hold an empty
 * moEDIFlow when each test starts.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using Microsoft.VisualStudio.TestTools.UnitTesting;

using ComptaMetier;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        public partial class Tests
        {
            /// <summary>
            /// Case with no NAD_ADDRESS child: only the ID and recipient parts are in the CHAMP, so
            /// the expected string gets null in the address position.
            /// </summary>
            [TestMethod]
            public void CreateNADField_NoXMLAddress()
            {
                // The form name is the prefix of every DFA zone code below; "TEST" followed by the
                // attribute value "AA1" gives the zone code "TESTAA1".
                _parser.msCurrentForm = "TEST";
                // create a buffer with an element
                XElement loXMLID = new XElement("NAD_ID",
                    new XAttribute("IDVALUE", "AA1"),
                    new XAttribute("IDTYPE", "AA2"),
                    new XAttribute("IDTYPECODE", "AA3"));

                // Recipient attributes hold the codes AA4 to AA6; the DFA zones TESTAA4 to TESTAA6
                // map them to "name", "rtype" and "recip".
                XElement loXmlRecip = new XElement("NAD_RECIPIENT",
                    new XAttribute("RECIPIENTNAME", "AA4"),
                    new XAttribute("RECIPIENTTYPE", "AA5"),
                    new XAttribute("RECIPIENT", "AA6"));

                // NOM "AA" is the same value passed as the third argument to CreateNADField, and
                // the type attribute set to TYPE_NAD marks this CHAMP as a NAD field.
                XElement FoData = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD),
                    loXMLID,
                    loXmlRecip);

                // Six zones, one for each attribute of the two child elements; the address codes
                // AA7 to AA10 get no zone because that part is absent.
                List<XElement> FoDfa = new List<XElement>();

                // IDVALUE holds "AA1", so this zone, TEST + AA1 mapped to "id", supplies the
                // IDValue expected below.
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA1"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id")));

                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA2"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_type")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA3"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_code")));

                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA4"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "name")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA5"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "rtype")));

                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA6"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "recip")));

                // The third argument "AA" matches the CHAMP's NOM and the fourth is an empty
                // string; the returned count is checked further down.
                int lNbFieldCreated = _parser.CreateNADField(FoDfa, FoData, "AA", "");

                // expected strings
                var FoNADId = new NAD_ID
                {
                    IDType = "id_type",
                    IDTypeCode = "id_code",
                    IDValue = "id"
                };
                
                // The expected values are the DFA zone values for TESTAA6, TESTAA4 and TESTAA5,
                // not the raw codes AA6, AA4 and AA5 found in the XML, so output that kept the
                // unmapped codes would not match.
                var FoNADRecip = new NAD_RECIPIENT
                {
                    Recipient = "recip",
                    RecipientName = "name",
                    RecipientType = "rtype"
                };

                // A single NAD CHAMP is expected to count as one created field even with a part
                // missing; the fourth CreateNAD argument is null here as in every test in this
                // file.
                Assert.AreEqual<int>(1, lNbFieldCreated);
                // note that NAD_ADDRESS expected information is set as NULL
                Assert.AreEqual<string>(_parser.CreateNAD(FoNADId, FoNADRecip, null, null, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// Case with no NAD_ID child: the DFA list starts at TESTAA4 because the codes AA1 to
            /// AA3 have no element that would refer to them.
            /// </summary>
            [TestMethod]
            public void CreateNADField_NoXMLID()
            {
                _parser.msCurrentForm = "TEST";
                // create a buffer with an element
                XElement loXMLAddr = new XElement("NAD_ADDRESS",
                    new XAttribute("ADDRESS1", "AA7"),
                    new XAttribute("ADDRESS2", "AA8"),
                    new XAttribute("TOWN", "AA9"),
                    new XAttribute("POSTALCODE", "AA10"));

                XElement loXmlRecip = new XElement("NAD_RECIPIENT",
                    new XAttribute("RECIPIENTNAME", "AA4"),
                    new XAttribute("RECIPIENTTYPE", "AA5"),
                    new XAttribute("RECIPIENT", "AA6"));

                // Address and recipient children only; the CHAMP name and type match the first
                // test, so only the missing part differs.
                XElement FoData = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD),
                    loXMLAddr,
                    loXmlRecip);

                // Seven zones: three for the recipient codes AA4 to AA6 and four for the address
                // codes AA7 to AA10.
                List<XElement> FoDfa = new List<XElement>();

                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA4"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "name")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA5"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "rtype")));

                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA6"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "recip")));

                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA7"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad1")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA8"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad2")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA9"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "daisyTown")));
                // The postal code value is the string "01000" with a leading zero, and the
                // expected NAD_ADDRESS holds the same string, so a numeric conversion along the
                // way would drop the zero and break the comparison.
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA10"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "01000")));

                // Same call shape as the first test; only the CHAMP children and the DFA zones
                // differ.
                int lNbFieldCreated = _parser.CreateNADField(FoDfa, FoData, "AA", "");

                // expected strings
                var FoNADAddr = new NAD_ADDRESS
                {
                    Address1 = "ad1",
                    Address2 = "ad2",
                    Town = "daisyTown",
                    PostalCode = "01000",
                };

                var FoNADRecip = new NAD_RECIPIENT
                {
                    Recipient = "recip",
                    RecipientName = "name",
                    RecipientType = "rtype",
                };

                // The ID position is null because no NAD_ID child was given; the recipient and
                // address fill the second and third positions.
                Assert.AreEqual<int>(1, lNbFieldCreated);
                Assert.AreEqual<string>(_parser.CreateNAD(null, FoNADRecip, FoNADAddr, null, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// Case with no NAD_RECIPIENT child: the CHAMP carries only the ID and address parts.
            /// </summary>
            [TestMethod]
            public void CreateNADField_NoXMLRecipient()
            {
                _parser.msCurrentForm = "TEST";
                // create a buffer with an element
                XElement loXMLID = new XElement("NAD_ID",
                    new XAttribute("IDVALUE", "AA1"),
                    new XAttribute("IDTYPE", "AA2"),
                    new XAttribute("IDTYPECODE", "AA3"));

                XElement loXMLAddr = new XElement("NAD_ADDRESS",
                    new XAttribute("ADDRESS1", "AA7"),
                    new XAttribute("ADDRESS2", "AA8"),
                    new XAttribute("TOWN", "AA9"),
                    new XAttribute("POSTALCODE", "AA10"));

                // The children are added address first, the reverse of their positions in the
                // CreateNAD call used for the expected string.
                XElement FoData = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD),
                    loXMLAddr,
                    loXMLID);

                // Zones for TESTAA1 to TESTAA3 and TESTAA7 to TESTAA10; none for AA4 to AA6, since
                // no recipient element refers to them.
                List<XElement> FoDfa = new List<XElement>();

                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA1"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id")));

                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA2"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_type")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA3"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_code")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA7"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad1")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA8"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad2")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA9"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "daisyTown")));
                FoDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA10"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "01000")));

                int lNbFieldCreated = _parser.CreateNADField(FoDfa, FoData, "AA", "");

                // expected strings
                var FoNADIdInterchange = new NAD_ID
                {
                    IDType = "id_type",
                    IDTypeCode = "id_code",
                    IDValue = "id"
                };

                var FoNADAddr = new NAD_ADDRESS
                {
                    Address1 = "ad1",
                    Address2 = "ad2",
                    Town = "daisyTown",
                    PostalCode = "01000",
                };

                // The recipient position is null here, while the ID and address objects carry the
                // mapped DFA values.
                Assert.AreEqual<int>(1, lNbFieldCreated);
                Assert.AreEqual<string>(_parser.CreateNAD(FoNADIdInterchange, null, FoNADAddr, null, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// Case with all three parts present; the fourth CreateNAD argument is still null, and
            /// no DFA zone beyond TESTAA10 is defined.
            /// </summary>
            [TestMethod]
            public void CreateNADField_NoCOM()
            {
                _parser.msCurrentForm = "TEST";
                // create a buffer with an element
                XElement loXMLIDInterchange = new XElement("NAD_ID",
                    new XAttribute("IDVALUE", "AA1"),
                    new XAttribute("IDTYPE", "AA2"),
                    new XAttribute("IDTYPECODE", "AA3"));

                XElement loXMLAddressInterchange = new XElement("NAD_ADDRESS",
                    new XAttribute("ADDRESS1", "AA7"),
                    new XAttribute("ADDRESS2", "AA8"),
                    new XAttribute("TOWN", "AA9"),
                    new XAttribute("POSTALCODE", "AA10"));

                XElement loXmlRecip = new XElement("NAD_RECIPIENT",
                    new XAttribute("RECIPIENTNAME", "AA4"),
                    new XAttribute("RECIPIENTTYPE", "AA5"),
                    new XAttribute("RECIPIENT", "AA6"));

                // Children are in the order address, ID, recipient, which differs from the ID,
                // recipient, address order of the CreateNAD arguments below.
                XElement loXMLData = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD),
                    loXMLAddressInterchange,
                    loXMLIDInterchange,
                    loXmlRecip);

                // Ten zones covering every code AA1 to AA10 used by the three child elements, each
                // prefixed with the form name "TEST".
                List<XElement> loXmlDfa = new List<XElement>();

                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA1"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id")));

                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA2"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_type")));
                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA3"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_code")));

                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA4"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "name")));
                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA5"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "rtype")));

                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA6"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "recip")));

                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA7"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad1")));
                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA8"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad2")));
                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA9"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "daisyTown")));
                loXmlDfa.Add(new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA10"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "01000")));

                // The same "AA" and empty-string arguments as the other tests, so only the
                // presence of all three parts sets this case apart.
                int lNbFieldCreated = _parser.CreateNADField(loXmlDfa, loXMLData, "AA", "");

                // expected strings
                var FoNADIdInterchange = new NAD_ID
                {
                    IDType = "id_type",
                    IDTypeCode = "id_code",
                    IDValue = "id"
                };

                var FoNADAddr = new NAD_ADDRESS
                {
                    Address1 = "ad1",
                    Address2 = "ad2",
                    Town = "daisyTown",
                    PostalCode = "01000",
                };

                var FoNADRecip = new NAD_RECIPIENT
                {
                    Recipient = "recip",
                    RecipientName = "name",
                    RecipientType = "rtype",
                };

                // Still one field for one CHAMP, even though it now carries three parts.
                Assert.AreEqual<int>(1, lNbFieldCreated);
                // All three part objects are filled in, so this expectation is the full NAD text
                // that the other tests reduce by passing null for one part.
                Assert.AreEqual<string>(_parser.CreateNAD(FoNADIdInterchange, FoNADRecip, FoNADAddr, null, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }
        }
    }
}
