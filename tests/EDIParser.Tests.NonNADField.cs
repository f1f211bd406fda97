/*
 * Unit tests for the parser's CreateNADField and CreateNonNADField. Both methods read values from
 * DFA zone elements whose code attribute matches a built key, append EDI segments to the shared
 * moEDIFlow StringBuilder, and return a count. Each test sets msCurrentForm on the shared _parser,
 * and most also replace moEDIFlow, before making the call. The count is then checked against a
 * literal. The flow text is compared with output from the parser's own builders (CreateNAD,
 * CreateFTX, CreateMOA, CreateDTM), so the tests check the routing of values rather than fixed
 * segment text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using System.Xml.Linq;

using Microsoft.VisualStudio.TestTools.UnitTesting;


namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        public partial class Tests
        {
            /// <summary>
            /// Checks a NAD field whose zone codes start with an explicit prefix. Each sub-node
            /// attribute holds a short key such as "AA1". The zone that supplies its value has code
            /// "TESTTEST" + "AA1", which matches the prefix argument passed to CreateNADField.
            /// </summary>
            [TestMethod]
            public void CreateNADField_CustomPrefixAsExpected()
            {
                // moEDIFlow is not replaced in this test. The final equality therefore holds only
                // if the flow is empty before the call.
                _parser.msCurrentForm = "TEST";
                //Arrange
                XElement nadIdNode = new XElement("NAD_ID");
                // The three identifier attributes point at keys AA1 to AA3. These resolve to "id",
                // "id_type" and "id_code" through the zones below, which feed IDValue, IDType and
                // IDTypeCode of the expected NAD_ID.
                nadIdNode.Add(new XAttribute("IDVALUE", "AA1"));
                nadIdNode.Add(new XAttribute("IDTYPE", "AA2"));
                nadIdNode.Add(new XAttribute("IDTYPECODE", "AA3"));

                // Address keys AA7 to AA10 map to Address1, Address2, Town and PostalCode in the
                // expected NAD_ADDRESS.
                XElement nadAdressNode = new XElement("NAD_ADDRESS");
                nadAdressNode.Add(new XAttribute("ADDRESS1", "AA7"));
                nadAdressNode.Add(new XAttribute("ADDRESS2", "AA8"));
                nadAdressNode.Add(new XAttribute("TOWN", "AA9"));
                nadAdressNode.Add(new XAttribute("POSTALCODE", "AA10"));

                // Recipient keys AA4 to AA6 map to RecipientName, RecipientType and Recipient.
                XElement nadRecipientNode = new XElement("NAD_RECIPIENT");
                nadRecipientNode.Add(new XAttribute("RECIPIENTNAME", "AA4"));
                nadRecipientNode.Add(new XAttribute("RECIPIENTTYPE", "AA5"));
                nadRecipientNode.Add(new XAttribute("RECIPIENT", "AA6"));

                // Communication keys AA11 and AA12 supply the telephone and mail values.
                XElement nadComNode = new XElement("NAD_COM");
                nadComNode.Add(new XAttribute("TELEPHONE", "AA11"));
                nadComNode.Add(new XAttribute("MAIL", "AA12"));

                XElement champNode = new XElement("CHAMP");
                // The children are attached as address, recipient, id, com. That order differs
                // from CreateNAD's parameter order, yet the assertion expects CreateNAD's output,
                // so the written text must not follow the order of the child nodes.
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD), nadAdressNode, nadRecipientNode, nadIdNode, nadComNode);

                // Twelve zones are built, one per key, AA1 through AA12. Each pairs a code with
                // the value that should land in the matching NAD property.
                List<XElement> elements = new List<XElement>();
                // The code is the prefix "TESTTEST" followed by the key, not msCurrentForm
                // followed by the key. Changing the prefix argument without changing these codes
                // would leave every lookup unmatched.
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA1"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA2"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_type")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA3"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "id_code")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA4"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "name")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA5"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "rtype")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA6"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "recip")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA7"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad1")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA8"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "ad2")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA9"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "daisyTown")));
                // The postal code "01000" is kept as a string. Its leading zero must reach the
                // expected address unchanged.
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA10"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "01000")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA11"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "012345678")));
                elements.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTAA12"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "contact@mail.example")));
                //Act

                int result = _parser.CreateNADField(elements, champNode, "AA", "TESTTEST");

                //Assert
                NAD_ID id = new NAD_ID()
                {
                    IDType = "id_type",
                    IDTypeCode = "id_code",
                    IDValue = "id"
                };
                // Expected address, built from the same values the zones hold for AA7 to AA10.
                NAD_ADDRESS address = new NAD_ADDRESS()
                {
                    Address1 = "ad1",
                    Address2 = "ad2",
                    Town = "daisyTown",
                    PostalCode = "01000"
                };
                // Expected recipient. Recipient, RecipientName and RecipientType take the values
                // of AA6, AA4 and AA5.
                NAD_RECIPIENT recipient = new NAD_RECIPIENT()
                {
                    Recipient = "recip",
                    RecipientName = "name",
                    RecipientType = "rtype"
                };

                // Expected communication block, from AA11 and AA12.
                NAD_COM com = new NAD_COM()
                {
                    Telephone = "012345678",
                    Mail = "contact@mail.example"
                };

                // The expected count of 4 equals the number of sub-nodes given (id, address,
                // recipient, com).
                Assert.AreEqual(4, result);
                // The expected text is produced by CreateNAD with CONST_STANDARD_FIELD_TYPE. A
                // change to CreateNAD's format alone keeps this test passing, while a change in
                // how values are routed to properties makes it fail.
                Assert.AreEqual(_parser.CreateNAD(id, recipient, address, com, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }
        
            
            /// <summary>
            /// A null CHAMP element must raise ArgumentNullException. The test fails if the call
            /// returns normally.
            /// </summary>
            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void CreateNonNADField_NullElement()
            {
                //Act
                _parser.CreateNonNADField(null,TYPE_FTX, new XElement("TEST"));
            }

            /// <summary>
            /// An empty data type argument yields 0 and writes nothing, even though the CHAMP
            /// element itself declares TYPE_MOA. This shows the segment kind comes from the
            /// argument, not from the CHAMP attribute.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_EmptyDataType()
            {
                // Setting the form and a fresh flow first keeps text left by an earlier test out
                // of the check.
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                // The code "TESTAA" is msCurrentForm "TEST" followed by the CHAMP NOM "AA". This
                // is the key convention all the following non-NAD tests rely on.
                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE,"TESTAA"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "123"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA));

                //Act
                int result = _parser.CreateNonNADField(champNode, string.Empty, DFANode);

                //Assert
                Assert.AreEqual(0, result);
                // IsNullOrWhiteSpace accepts an empty flow or one holding only whitespace.
                // CreateNonNADField_DTMPeriodTooShort below demands exactly string.Empty instead.
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// A null DFA node must raise ArgumentNullException, even with a valid CHAMP and data
            /// type.
            /// </summary>
            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void CreateNonNADField_NullDFANode()
            {
                //Act
                _parser.CreateNonNADField(new XElement("TEST",new XAttribute("NOM","TEST")), TYPE_FTX,null);
            }

            /// <summary>
            /// A zone with a code but no value attribute must raise FormatException. This happens
            /// even with an empty data type, which in CreateNonNADField_EmptyDataType returns 0
            /// quietly, so the missing value is detected before an empty type can end the call.
            /// </summary>
            [TestMethod]
            [ExpectedException(typeof(FormatException))]
            public void CreateNonNADField_DFANode_MissingAttribute()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA));

                //Act
                _parser.CreateNonNADField(champNode, string.Empty, DFANode);

                //Assert
                //Exception should be thrown
            }


            /// <summary>
            /// FTX passes the value through as text. "123" yields one segment equal to
            /// CreateFTX("123") and a count of 1.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_FTXNode()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "123"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_FTX));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_FTX, DFANode);

                //Assert
                Assert.AreEqual(1, result);
                Assert.AreEqual(_parser.CreateFTX("123"),_parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// For MOA, the text "123" is parsed to a number, and the output must equal
            /// CreateMOA(123).
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_MOAIntValue()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "123"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_MOA, DFANode);

                //Assert
                Assert.AreEqual(1, result);
                Assert.AreEqual(_parser.CreateMOA(123),_parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// The value "123,12" uses a comma as decimal separator. The expected output is that of
            /// CreateMOA(123), the same as for the integer value, so the fraction after the comma
            /// does not appear in the written segment.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_MOADoubleValue()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "123,12"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_MOA, DFANode);

                //Assert
                Assert.AreEqual(1, result);
                Assert.AreEqual(_parser.CreateMOA(123), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// A non-numeric MOA value does not throw. It returns 0 and leaves the flow blank.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_MOAStringValue()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "toto"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_MOA, DFANode);

                //Assert
                Assert.AreEqual(0, result);
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// A DTM value that is not a date, with no FORMAT_TYPE given, likewise returns 0 and
            /// writes nothing.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_DTMStringValue()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "toto"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_DTM, DFANode);

                //Assert
                Assert.AreEqual(0, result);
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// FORMAT_TYPE is set from the enum's name through ToString(). "2014-10-02" as a
            /// complete date must give the same text as CreateDTM for 2 October 2014.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_DTMCompleteDate()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "2014-10-02"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM), new XAttribute("FORMAT_TYPE", DTMTypes.CompleteDate.ToString()));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_DTM, DFANode);

                //Assert
                Assert.AreEqual(1, result);
                Assert.AreEqual(_parser.CreateDTM(new DateTime(2014, 10, 2),DTMTypes.CompleteDate,CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// The value "10" holds only a month. The expected text is built from a full date,
            /// 2014-10-02, with DTMTypes.Month, so it matches only if the Month output depends on
            /// nothing but the month that "10" supplies.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_DTMMonth()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "10"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM), new XAttribute("FORMAT_TYPE", DTMTypes.Month.ToString()));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_DTM, DFANode);

                //Assert
                Assert.AreEqual(1, result);
                Assert.AreEqual(_parser.CreateDTM(new DateTime(2014, 10, 2), DTMTypes.Month, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// Same reasoning for a year: "2014" must give the text CreateDTM produces for any 2014
            /// date with DTMTypes.Year.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_DTMYear()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "2014"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM), new XAttribute("FORMAT_TYPE", DTMTypes.Year.ToString()));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_DTM, DFANode);

                //Assert
                Assert.AreEqual(1, result);
                Assert.AreEqual(_parser.CreateDTM(new DateTime(2014, 10, 2), DTMTypes.Year, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// Period format with a single date, "2014-01-01", is rejected.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_DTMPeriodTooShort()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "2014-01-01"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM), new XAttribute("FORMAT_TYPE", DTMTypes.Period.ToString()));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_DTM, DFANode);

                //Assert
                // A period holding one date only is logged and writes nothing.
                Assert.AreEqual(0, result);
                // The exact comparison with string.Empty, unlike the whitespace checks elsewhere,
                // requires that nothing at all is appended.
                Assert.AreEqual(string.Empty, _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// With no FORMAT_TYPE attribute, a full date is written as DTMTypes.CompleteDate,
            /// which makes CompleteDate the default format.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_DTMNoFormatType()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "2014-10-02"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_DTM, DFANode);

                //Assert
                Assert.AreEqual(1, result);
                Assert.AreEqual(_parser.CreateDTM(new DateTime(2014, 10, 2), DTMTypes.CompleteDate, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// An unrecognised FORMAT_TYPE ("toto") neither throws nor returns 0. It falls back to
            /// CompleteDate and writes one segment.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_UnknownFormatType()
            {
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "2014-10-02"));

                XElement champNode = new XElement("CHAMP");
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM), new XAttribute("FORMAT_TYPE", "toto"));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_DTM, DFANode);

                //Assert
                Assert.AreEqual(1, result);
                Assert.AreEqual(_parser.CreateDTM(new DateTime(2014, 10, 2), DTMTypes.CompleteDate, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// The enum is passed to XAttribute as an object, not as a string. XAttribute stores
            /// the enum's ToString() text, so this CHAMP carries the same "CompleteDate" value as
            /// in CreateNonNADField_DTMCompleteDate.
            /// </summary>
            [TestMethod]
            public void CreateNonNADField_DTMAsExpected()
            {
                // Fresh form and flow for this test, as in the others, so that only its own
                // segment is compared.
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();

                XElement DFANode = new XElement(CONST_DFA_ZONE);
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"));
                DFANode.Add(new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "2014-10-02"));

                XElement champNode = new XElement("CHAMP");
                // The FORMAT_TYPE attribute here reads "CompleteDate", the same value the
                // ToString() calls produce in the earlier tests.
                champNode.Add(new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM), new XAttribute("FORMAT_TYPE", DTMTypes.CompleteDate));

                //Act
                int result = _parser.CreateNonNADField(champNode, TYPE_DTM, DFANode);

                //Assert
                Assert.AreEqual(1, result);
                // One segment is expected, identical to the output for a complete date of 2
                // October 2014.
                Assert.AreEqual(_parser.CreateDTM(new DateTime(2014, 10, 2), DTMTypes.CompleteDate, CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

        }

    }
}
