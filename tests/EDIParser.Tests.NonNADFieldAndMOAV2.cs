/*
 * Unit tests for the parser's non-NAD segment builders and the second MOA writer, run against one
 * shared _parser instance. Most tests reset the current form and the output flow, describe a
 * dictionary field and an optional data element in XML, call CreateNonNADField, then compare its
 * return value and the text appended to moEDIFlow. The expected text often comes from the parser's
 * own single-segment builders, so those tests check dispatch and value parsing. The CPT, LIN and
 * MOA_V2 tests pin literal segment strings instead.
 */
using BoiteOutils;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml.Linq;
using static ComptaMetier.EDI.EDIParser;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        /// <summary>
        ///This is a test class for EDIParserTest and is intended
        ///to contain all EDIParserTest Unit Tests.
        ///</summary>
        public partial class Tests
        {
            /// <summary>
            ///CreateNonNADField tests.
            ///</summary>
            [TestMethod()]
            public void CreateNonNADField_DTMDynamic()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                // A new StringBuilder keeps this test's output apart from segments left in the
                // shared parser by earlier tests.
                _parser.moEDIFlow = new StringBuilder();
                // With the dynamic flag set to 1 and today's-date mask, no data element is passed,
                // and the expected output is a DTM built from the current time.
                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM),
                    new XAttribute("FORMAT_TYPE", DTMTypes.CompleteDate),
                    new XAttribute(CONST_DICO_CHAMP_DYNAMIC_MASK, CONST_DYNAMIC_MASK_TODAY_DATE),
                    new XAttribute(CONST_DICO_CHAMP_DYNAMIC_FLAG, "1"));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_DTM, null, true);

                // Assert
                Assert.AreEqual(1, iResult);
                // The expected value is computed after the call, so a change of clock between the
                // two that alters the formatted date would make this fail.
                Assert.AreEqual(_parser.CreateDTM(DateTime.Now, DTMTypes.CompleteDate), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// A CCI field with an explicit standard CCI type, paired with a data element that
            /// supplies the value.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_CCIAsExpected()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                // The data element carries a code and a value; here the value text is simply the
                // attribute-name constant, used as an arbitrary string.
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, CONST_DFA_ATTRIBUTE_VALUE));

                // CCI_TYPE names the CCI type to emit, and its value is passed to CreateCCIAndCAV
                // in the expected output.
                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CCI),
                    new XAttribute("CCI_TYPE", CONST_STANDARD_CCI_TYPE));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_CCI, oDFAField);

                // Assert
                Assert.AreEqual(2, iResult);
                // The return of 2 lines up with CreateCCIAndCAV writing a CCI and a CAV segment
                // together.
                Assert.AreEqual(_parser.CreateCCIAndCAV(CONST_STANDARD_CCI_TYPE, CONST_DFA_ATTRIBUTE_VALUE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// Same as the previous test but with no CCI_TYPE attribute on the field.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_CCINoType()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, CONST_DFA_ATTRIBUTE_VALUE));

                // Without CCI_TYPE, the expected output shows the standard CCI type is used by
                // default.
                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CCI));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_CCI, oDFAField);

                // Assert
                Assert.AreEqual(2, iResult);
                // The result is identical to the explicit-type case, return value 2 included.
                Assert.AreEqual(_parser.CreateCCIAndCAV(CONST_STANDARD_CCI_TYPE, CONST_DFA_ATTRIBUTE_VALUE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// A quantity field whose value uses a comma as decimal separator.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_QTYAsExpected()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                // "150,10" must parse to 150.10, so a comma decimal separator is accepted.
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "150,10"));

                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_QTY));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_QTY, oDFAField);

                // Assert
                Assert.AreEqual(1, iResult);
                // One QTY segment is expected, equal to CreateQTY's rendering of 150.10.
                Assert.AreEqual(_parser.CreateQTY(150.10), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// A quantity with non-numeric text must be rejected without throwing.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_QTYStringValue()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                // "toto" cannot be parsed as a number.
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "toto"));

                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_QTY));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_QTY, oDFAField);

                // Assert
                Assert.AreEqual(0, iResult);
                // The failure leaves no trace: the return is 0 and the flow stays empty.
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// A percentage field with a comma decimal value.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_PCDAsExpected()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                // "55,5" must parse to 55.5.
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "55,5"));

                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_PCD));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_PCD, oDFAField);

                // Assert
                Assert.AreEqual(1, iResult);
                // A single PCD segment is written, equal to CreatePCD's rendering of 55.5.
                Assert.AreEqual(_parser.CreatePCD(55.5), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// The percentage counterpart of the non-numeric quantity test.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_PCDStringValue()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "toto"));

                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_PCD));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_PCD, oDFAField);

                // Assert
                Assert.AreEqual(0, iResult);
                // Unparseable percentage: nothing is written and 0 is returned.
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// A zero amount with no export-zero attribute on the field.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_MOA_ZeroNonExport()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "0"));

                // The field lacks the export-zero attribute, which decides whether zero is
                // written.
                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_MOA, oDFAField);

                // Assert
                Assert.AreEqual(0, iResult);
                // Zero is suppressed by default: return 0 and an empty flow.
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// The same zero amount, now with export-zero set to 1.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_MOA_ZeroWithExport()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "0"));

                // Export-zero 1 forces the zero amount to be written.
                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA),
                    new XAttribute(CONST_ATTRIBUTE_EXPORT_ZERO, "1"));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_MOA, oDFAField);

                // Assert
                Assert.AreEqual(1, iResult);
                // The written MOA holds value 0 with qualifier 62 in MOA_VAL, the same qualifier
                // CreateMOA_V2 uses for zero.
                Assert.AreEqual(DEFINITION_MOA_FIELD
                    .FillStringPlaceHolder(CONST_VALUE_TAG, "0")
                    .FillStringPlaceHolder("MOA_VAL", 62.ToString()), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// A negative amount through the generic field path.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_MOA_Negative()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                // The amount -150 is given as text with a leading minus sign.
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "-150"));

                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA),
                    new XAttribute(CONST_ATTRIBUTE_EXPORT_ZERO, "1"));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_MOA, oDFAField);

                // Assert
                Assert.AreEqual(1, iResult);
                // The amount is written without its sign as 150, and qualifier 65 marks it
                // instead.
                Assert.AreEqual(DEFINITION_MOA_FIELD
                    .FillStringPlaceHolder(CONST_VALUE_TAG, "150")
                    .FillStringPlaceHolder("MOA_VAL", 65.ToString()), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// A reference field whose value is plain text.
            /// </summary>
            [TestMethod()]
            public void CreateNonNADField_RFF_AsExpected()
            {
                //Arrange
                _parser.msCurrentForm = "TEST";
                _parser.moEDIFlow = new StringBuilder();
                var oDFAField = new XElement(CONST_DFA_ZONE,
                    new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                    new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "RFFValue"));

                // The field gives no reference type of its own.
                var oField = new XElement("CHAMP",
                    new XAttribute("NOM", "AA"),
                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_RFF),
                    new XAttribute(CONST_ATTRIBUTE_EXPORT_ZERO, "1"));

                //Act
                var iResult = _parser.CreateNonNADField(oField, TYPE_RFF, oDFAField);

                // Assert
                Assert.AreEqual(1, iResult);
                // RFF takes the raw value text and the standard field type in RFF_TYPE.
                Assert.AreEqual(DEFINITION_RFF_FIELD
                    .FillStringPlaceHolder(CONST_VALUE_TAG, "RFFValue")
                    .FillStringPlaceHolder("RFF_TYPE", CONST_STANDARD_FIELD_TYPE), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// CreateLIN uses the current sequence number and then advances it.
            /// </summary>
            [TestMethod()]
            public void CreateLIN_AsExpected()
            {
                //Arrange
                _parser.miCurrentSequence = 1;

                //Act
                var sResult = _parser.CreateLIN();

                //Assert
                Assert.AreEqual("LIN+1'", sResult);
                // Sequence 1 yields "LIN+1'" and leaves the counter at 2, so each call numbers one
                // line.
                Assert.AreEqual(2, _parser.miCurrentSequence);
            }

            /// <summary>
            ///CreateCPT tests.
            ///</summary>
            [TestMethod()]
            [ExpectedException(typeof(ArgumentNullException))]
            public void CreateCPT_Null()
            {
                //Act
                _parser.CreateCPT(null);
            }

            /// <summary>
            /// Expected layout: "CPT+4+", the account value, ":PC:211:", the poste label, a colon
            /// and the label, then the apostrophe terminator.
            /// </summary>
            [TestMethod()]
            public void CreateCPT_AsExpected()
            {
                ////Arrange
                var oCPT = new CPT
                {
                    Label = "Mon test",
                    PosteLabel = "TEST",
                    CPT_Value = "60100"
                };


                //Act
                var sResult = _parser.CreateCPT(oCPT);

                //Assert
                Assert.AreEqual("CPT+4+60100:PC:211:TEST:Mon test'", sResult);
            }

            /// <summary>
            /// An all-zero account value "000000" is written as 108005 instead.
            /// </summary>
            [TestMethod()]
            public void CreateCPT_00000value()
            {
                ////Arrange
                var oCPT = new CPT
                {
                    Label = "Mon test",
                    PosteLabel = "TEST",
                    CPT_Value = "000000"
                };


                //Act
                var sResult = _parser.CreateCPT(oCPT);

                //Assert
                Assert.AreEqual("CPT+4+108005:PC:211:TEST:Mon test'", sResult);
            }

            /// <summary>
            /// A label without apostrophes passes through unchanged.
            /// </summary>
            [TestMethod()]
            public void CreateCPT_LabelWithoutForbiddenChars()
            {
                ////Arrange
                var oCPT = new CPT
                {
                    Label = "Mon test",
                    PosteLabel = "TEST",
                    CPT_Value = "60100"
                };


                //Act
                var sResult = _parser.CreateCPT(oCPT);

                //Assert
                Assert.AreEqual("CPT+4+60100:PC:211:TEST:Mon test'", sResult);
            }

            /// <summary>
            /// The apostrophe ends an EDIFACT segment, so one inside the label becomes a space: "de
            /// l'adresse" becomes "de l adresse".
            /// </summary>
            [TestMethod()]
            public void CreateCPT_LabelWithForbiddenChars()
            {
                ////Arrange
                var oCPT = new CPT
                {
                    Label = "Mon test de l'adresse",
                    PosteLabel = "TEST",
                    CPT_Value = "60100"
                };


                //Act
                var sResult = _parser.CreateCPT(oCPT);

                //Assert
                Assert.AreEqual("CPT+4+60100:PC:211:TEST:Mon test de l adresse'", sResult);
            }

            #region MOA Tests

            /// <summary>
            /// A positive 100 on type 517 gets the final qualifier 30, with the amount followed by
            /// the fixed EUR and 5 components.
            /// </summary>
            [TestMethod]
            public void CreateMOA_V2_MOAType517()
            {
                //Act
                var sResult = _parser.CreateMOA_V2(100, 517);

                //Assert
                Assert.AreEqual("MOA+517:100:EUR:5:30'", sResult);
            }

            /// <summary>
            /// Negative input is written as its absolute value and takes the opposite qualifier:
            /// 29 for type 517, 30 for type 520.
            /// </summary>
            [TestMethod]
            public void CreateMOA_V2_NegativeValue()
            {
                //Act
                var sResult = _parser.CreateMOA_V2(-100, 517);

                //Assert
                Assert.AreEqual("MOA+517:100:EUR:5:29'", sResult);
                // Type 520 reverses the qualifier: a negative amount gives 30 where type 517 gives
                // 29.
                Assert.AreEqual("MOA+520:100:EUR:5:30'", _parser.CreateMOA_V2(-100, 520));
            }

            /// <summary>
            /// A positive amount on type 520 takes 29, the opposite of type 517's 30.
            /// </summary>
            [TestMethod]
            public void CreateMOA_V2_MOAType520()
            {
                //Act
                var sResult = _parser.CreateMOA_V2(100, 520);

                //Assert
                Assert.AreEqual("MOA+520:100:EUR:5:29'", sResult);
            }

            /// <summary>
            /// Zero takes qualifier 62 whatever the type, matching the zero case written through
            /// CreateNonNADField.
            /// </summary>
            [TestMethod]
            public void CreateMOA_V2_SignificantZero()
            {
                //Act
                var sResult = _parser.CreateMOA_V2(0, 520);

                //Assert
                Assert.AreEqual("MOA+520:0:EUR:5:62'", sResult);
            }

            #endregion MOA Tests

            #region ParseMOA Tests

            /// <summary>
            /// ParseMOA_V2 takes the type code and amount as text, appends one segment to moEDIFlow
            /// and returns 1 on success.
            /// </summary>
            [TestMethod]
            public void ParseMOA_V2_AsExpected()
            {
                //Act
                var sResult = _parser.ParseMOA_V2("517", "1500");

                //Assert
                Assert.AreEqual(1, sResult);
                // moEDIFlow is not reset in these tests, so this equality holds only if the flow
                // is empty when the test starts.
                Assert.AreEqual(_parser.CreateMOA_V2(1500, 517), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// A non-numeric amount with a valid type code.
            /// </summary>
            [TestMethod]
            public void ParseMOA_V2_StringValue()
            {
                //Act
                var sResult = _parser.ParseMOA_V2("517", "toto");

                //Assert
                Assert.AreEqual(0, sResult);
                // Rejection returns 0 and writes nothing.
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// A non-numeric type code with a valid amount.
            /// </summary>
            [TestMethod]
            public void ParseMOA_V2_StringFieldName()
            {
                //Act
                var sResult = _parser.ParseMOA_V2("toto", "1500");

                //Assert
                Assert.AreEqual(0, sResult);
                // An invalid type code is rejected just like an invalid amount.
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// An empty type code together with an invalid amount.
            /// </summary>
            [TestMethod]
            public void ParseMOA_V2_EmptyFieldName()
            {
                //Act
                var sResult = _parser.ParseMOA_V2(string.Empty, "toto");

                //Assert
                Assert.AreEqual(0, sResult);
                // Still 0 and no output.
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// A valid type code with an empty amount.
            /// </summary>
            [TestMethod]
            public void ParseMOA_V2_EmptyValue()
            {
                //Act
                var sResult = _parser.ParseMOA_V2("517", string.Empty);

                //Assert
                Assert.AreEqual(0, sResult);
                // An empty amount is treated like unparseable text.
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// A comma-decimal amount just above the midpoint.
            /// </summary>
            [TestMethod]
            public void ParseMOA_V2_DoubleValue_Rounded()
            {
                //Act
                var sResult = _parser.ParseMOA_V2("517", "1500,51");

                //Assert
                Assert.AreEqual(1, sResult);
                // "1500,51" becomes 1501, so amounts are rounded to whole units before the segment
                // is built.
                Assert.AreEqual(_parser.CreateMOA_V2(1501, 517), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// A comma-decimal amount exactly at the midpoint.
            /// </summary>
            [TestMethod]
            public void ParseMOA_V2_DoubleValue_WithComa()
            {
                //Act
                var sResult = _parser.ParseMOA_V2("517", "1500,50");

                //Assert
                Assert.AreEqual(1, sResult);
                // "1500,50" gives 1500, not 1501: the midpoint goes to the even neighbour rather
                // than away from zero.
                Assert.AreEqual(_parser.CreateMOA_V2(1500, 517), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// A period separator is accepted as well as a comma.
            /// </summary>
            [TestMethod]
            public void ParseMOA_V2_DoubleValue_WithPeriod()
            {
                //Act
                var sResult = _parser.ParseMOA_V2("517", "1500.49");

                //Assert
                Assert.AreEqual(1, sResult);
                // "1500.49" is below the midpoint and rounds down to 1500.
                Assert.AreEqual(_parser.CreateMOA_V2(1500, 517), _parser.moEDIFlow.ToString());
            }

            /// <summary>
            /// Negative input is written as its absolute value, 1500, with the debit qualifier.
            /// </summary>
            [TestMethod]
            public void ParseMOA_V2_NegativeValue()
            {
                //Act
                var sResult = _parser.ParseMOA_V2("517", "-1500");

                //Assert
                Assert.AreEqual(1, sResult);
                // The literal string shows the minus sign dropped and the type-517 qualifier
                // switched from 30 to 29.
                Assert.AreEqual("MOA+517:1500:EUR:5:29'", _parser.moEDIFlow.ToString());
            }

            #endregion ParseMOA Tests

            /// <summary>
            /// Test Class
            /// </summary>
            private class TestClass
            {
                public string Arg1 { get; set; }
            }
        }
    }
}
