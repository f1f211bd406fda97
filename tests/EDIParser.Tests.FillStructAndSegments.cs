/*
 * Unit tests for the EDI parser in two groups: copying looked-up values into an object's
 * properties, and building single segments from templates (RFF, MOA, FTX, DTM, QTY, CUX, PCD and
 * NAD). Each segment test builds its expected string by filling the same template constant with
 * FillStringPlaceHolder. So a test checks which values the parser puts into which placeholder, not
 * the template text itself. Tests is nested inside EDIParser, which lets it use the parser's
 * constants and members by their bare names. Some FillStructWithData tests set msCurrentForm
 * before the call, because the code in their lookup node is that form name followed by the
 * element's attribute value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using BoiteOutils;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        public partial class Tests
        {
            #region FillStructWithData
            /// <summary>
            /// A null source element must leave the target untouched: Arg1 stays null and the call
            /// must not throw.
            /// </summary>
            [TestMethod]
            public void FillStructWithData_ElementNull()
            {
                var testClass = new TestClass();

                _parser.FillStructWithData(null, testClass, new List<XElement>{new XElement("ARG1")}, "");
                Assert.IsNull(testClass.Arg1);
            }

            /// <summary>
            /// An element with no attributes gives nothing to look up, so Arg1 is expected to stay
            /// null even though a lookup node is supplied.
            /// </summary>
            [TestMethod]
            public void FillStructWithData_ElementNoAttributes()
            {
                var testClass = new TestClass();

                _parser.FillStructWithData(new XElement("TEST"), testClass, new List<XElement> { new XElement("ARG1") }, "");
                Assert.IsNull(testClass.Arg1);
            }

            [TestMethod]
            public void FillStructWithData_DataStructNull()
            {
                _parser.FillStructWithData(new XElement("TEST"), null, new List<XElement> { new XElement("ARG1") }, "");
                // This assertion always succeeds; the test really checks that a null target object
                // causes no exception in the call above.
                Assert.IsTrue(true);
            }

            /// <summary>
            /// With an empty list of lookup nodes no value can be found, so Arg1 must stay null.
            /// </summary>
            [TestMethod]
            public void FillStructWithData_NoDFANodes()
            {
                var testClass = new TestClass();
                _parser.FillStructWithData(new XElement("TEST"), testClass, new List<XElement> (), "");
                Assert.IsNull(testClass.Arg1);
            }

            /// <summary>
            /// The element's only attribute is ARG2, not ARG1, so Arg1 must stay null even though a
            /// lookup node carrying a value is supplied.
            /// </summary>
            [TestMethod]
            public void FillStructWithData_AttributeAndProperty_NoMatche()
            {
                var testClass = new TestClass();

                var element = new XElement("TEST", new XAttribute("ARG2", "VAL2"));
                // A lookup node is a CONST_DFA_ZONE element holding a code attribute and, when it
                // has one, a value attribute.
                var attribut = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTVAL2"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "VAL2"));

                _parser.FillStructWithData(element, testClass, new List<XElement> { attribut }, "");
                Assert.IsNull(testClass.Arg1);
            }

            /// <summary>
            /// The lookup node has a code but no value attribute, and the test expects Arg1 to stay
            /// null rather than receive an empty string.
            /// </summary>
            [TestMethod]
            public void FillStructWithData_EmptyAttribute()
            {
                var testClass = new TestClass();
                var element = new XElement("TEST", new XAttribute("ARG1", "VAL2"));
                var attribut = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTVAL2"));

                _parser.FillStructWithData(element, testClass, new List<XElement> { attribut }, "");
                Assert.IsNull(testClass.Arg1);
            }

            [TestMethod]
            public void FillStructWithData_AsExpected()
            {
                // The form name "TEST" followed by the ARG1 value "VAL2" gives "TESTVAL2", the
                // code of the lookup node, so its value "VALEUR2" is written to Arg1.
                _parser.msCurrentForm = "TEST";
                var testClass = new TestClass();
                var element = new XElement("TEST", new XAttribute("ARG1", "VAL2"));
                var attribut = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTVAL2"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "VALEUR2"));

                // The last argument is empty here, so the code is built from msCurrentForm and the
                // attribute value alone.
                _parser.FillStructWithData(element, testClass, new List<XElement> { attribut }, "");
                Assert.AreEqual("VALEUR2", testClass.Arg1);
            }

            /// <summary>
            /// Spaces around the looked-up value are dropped before it is stored: "   VALEUR2    "
            /// is stored as "VALEUR2".
            /// </summary>
            [TestMethod]
            public void FillStructWithData_Trimmed()
            {
                _parser.msCurrentForm = "TEST";
                var testClass = new TestClass();
                var element = new XElement("TEST", new XAttribute("ARG1", "VAL2"));
                var attribut = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTVAL2"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "   VALEUR2    "));

                _parser.FillStructWithData(element, testClass, new List<XElement> { attribut }, "");
                Assert.AreEqual("VALEUR2", testClass.Arg1);
            }

            /// <summary>
            /// msCurrentForm is not set here; the non-empty last argument supplies the start of the
            /// code instead.
            /// </summary>
            [TestMethod]
            public void FillStructWithData_CustomPrefix()
            {
                var testClass = new TestClass();
                var element = new XElement("TEST", new XAttribute("ARG1", "VAL2"));
                var attribut = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTTESTVAL2"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "VALEUR2"));

                // The prefix "TESTTEST" followed by the attribute value "VAL2" gives
                // "TESTTESTVAL2", which matches the lookup node, so Arg1 receives "VALEUR2".
                _parser.FillStructWithData(element, testClass, new List<XElement> { attribut }, "TESTTEST");
                Assert.AreEqual("VALEUR2", testClass.Arg1);
            }
            #endregion
            #region CreateRFF

            /// <summary>
            /// There is no assertion: an empty value with the standard type passes as long as it
            /// does not throw, and the returned text is not checked.
            /// </summary>
            [TestMethod]
            public void CreateRFF_EmptyValue()
            {
                _parser.CreateRFF(string.Empty, CONST_STANDARD_FIELD_TYPE);
            }

            /// <summary>
            /// A type other than the standard one is passed through unchanged into the RFF_TYPE
            /// placeholder, beside the value.
            /// </summary>
            [TestMethod]
            public void CreateRFF_OtherType()
            {
                var result = _parser.CreateRFF("RFFValue", "ABC");
                // The parser's output must equal, character for character, the template with
                // RFF_TYPE and the value placeholder filled in.
                Assert.AreEqual(DEFINITION_RFF_FIELD.FillStringPlaceHolder("RFF_TYPE", "ABC").FillStringPlaceHolder(CONST_VALUE_TAG, "RFFValue"), result);
            }


            [TestMethod]
            public void CreateRFF_AsExpected()
            {
                var result = _parser.CreateRFF("RFFValue2", CONST_STANDARD_FIELD_TYPE);
                Assert.AreEqual(DEFINITION_RFF_FIELD.FillStringPlaceHolder("RFF_TYPE", CONST_STANDARD_FIELD_TYPE).FillStringPlaceHolder(CONST_VALUE_TAG, "RFFValue2"), result);
            }
            #endregion
            #region CreateMOA

            /// <summary>
            /// Negative amounts are written without their sign: -150 gives "150" in the value
            /// placeholder, and the separate MOA_VAL placeholder gets 65.
            /// </summary>
            [TestMethod]
            public void CreateMOA_NegativeValue()
            {
                var result = _parser.CreateMOA(-150);
                Assert.AreEqual(DEFINITION_MOA_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "150").FillStringPlaceHolder("MOA_VAL", 65.ToString()), result);
            }

            /// <summary>
            /// Zero is written as "0" and gets its own MOA_VAL code, 62, which differs from the
            /// code used for negative amounts.
            /// </summary>
            [TestMethod]
            public void CreateMOA_SignificantZero()
            {
                var result = _parser.CreateMOA(0);
                Assert.AreEqual(DEFINITION_MOA_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "0").FillStringPlaceHolder("MOA_VAL", 62.ToString()), result);
            }

            /// <summary>
            /// A positive amount leaves MOA_VAL empty, so 200 appears only as "200" in the value
            /// placeholder.
            /// </summary>
            [TestMethod]
            public void CreateMOA_AsExpected()
            {
                var result = _parser.CreateMOA(200);
                Assert.AreEqual(DEFINITION_MOA_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "200").FillStringPlaceHolder("MOA_VAL", string.Empty), result);
            }
            #endregion
            #region CreateFTX
            /// <summary>
            /// Only checks that an empty text does not throw; the result is not compared.
            /// </summary>
            [TestMethod]
            public void CreateFTX_EmptyValue()
            {
                _parser.CreateFTX(string.Empty);
            }

            /// <summary>
            /// Apostrophes, commas, the colon and the question mark each become one space, é
            /// becomes plain e, and the text is upper-cased. No character is removed, so ", " turns
            /// into two spaces and " : " into three.
            /// </summary>
            [TestMethod]
            public void CreateFTX_WithForbiddenChars()
            {
                string result = _parser.CreateFTX("Aujourd'hui, j'ai mangé : une pomme ?");
                Assert.AreEqual(DEFINITION_FTX_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "Aujourd hui  j ai mange   une pomme  ".ToUpper()), result);
            }

            /// <summary>
            /// Text with nothing to replace is only upper-cased before being placed in the
            /// template.
            /// </summary>
            [TestMethod]
            public void CreateFTX_AsExpected()
            {
                string result = _parser.CreateFTX("Enfin une chaine normale");
                Assert.AreEqual(DEFINITION_FTX_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "Enfin une chaine normale".ToUpperInvariant()), result);
            }
            #endregion
            #region CreateDTM

            /// <summary>
            /// A complete date is written as year, month and day with no separators, so 13 December
            /// 2014 gives "20141213", with display code 102.
            /// </summary>
            [TestMethod]
            public void CreateDTM_DisplayTypeDate()
            { 
                var result = _parser.CreateDTM(new DateTime(2014, 12, 13), DTMTypes.CompleteDate, CONST_STANDARD_FIELD_TYPE);
                Assert.AreEqual(DEFINITION_DTM_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "20141213").FillStringPlaceHolder("DISPLAY_TYPE", 102.ToString()).FillStringPlaceHolder("DTM_TYPE", CONST_STANDARD_FIELD_TYPE), result);
            }

            /// <summary>
            /// Month mode keeps only the month number, "12" for the same date, with display code
            /// 802.
            /// </summary>
            [TestMethod]
            public void CreateDTM_DisplayTypeMonth()
            {
                var result = _parser.CreateDTM(new DateTime(2014, 12, 13), DTMTypes.Month, CONST_STANDARD_FIELD_TYPE);
                Assert.AreEqual(DEFINITION_DTM_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "12").FillStringPlaceHolder("DISPLAY_TYPE", 802.ToString()).FillStringPlaceHolder("DTM_TYPE", CONST_STANDARD_FIELD_TYPE), result);
            }

            /// <summary>
            /// Year mode keeps only the year, "2014", with display code 602.
            /// </summary>
            [TestMethod]
            public void CreateDTM_DisplayTypeYear()
            {
                var result = _parser.CreateDTM(new DateTime(2014, 12, 13), DTMTypes.Year, CONST_STANDARD_FIELD_TYPE);
                Assert.AreEqual(DEFINITION_DTM_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "2014").FillStringPlaceHolder("DISPLAY_TYPE", 602.ToString()).FillStringPlaceHolder("DTM_TYPE", CONST_STANDARD_FIELD_TYPE), result);
            }

            /// <summary>
            /// The type argument goes into DTM_TYPE as given, here "ABC", and does not change the
            /// date format chosen by the mode.
            /// </summary>
            [TestMethod]
            public void CreateDTM_OtherType()
            {
                var result = _parser.CreateDTM(new DateTime(2014, 12, 13), DTMTypes.CompleteDate, "ABC");
                Assert.AreEqual(DEFINITION_DTM_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "20141213").FillStringPlaceHolder("DISPLAY_TYPE", 102.ToString()).FillStringPlaceHolder("DTM_TYPE", "ABC"), result);
            }

            /// <summary>
            /// Period mode without an end date fills only DTM_TYPE and DISPLAY_TYPE (718). The
            /// value placeholder is left as it stands in the template rather than being replaced by
            /// an empty string.
            /// </summary>
            [TestMethod]
            public void CreateDTM_DisplayPeriod_NullEndDate()
            {
                var result = _parser.CreateDTM(new DateTime(2015, 2, 1), DTMTypes.Period,CONST_STANDARD_FIELD_TYPE);
                Assert.AreEqual(DEFINITION_DTM_FIELD.FillStringPlaceHolder("DTM_TYPE", CONST_STANDARD_FIELD_TYPE).FillStringPlaceHolder("DISPLAY_TYPE", 718.ToString()), result);
            }

            /// <summary>
            /// The optional fourth argument is the end of the period.
            /// </summary>
            [TestMethod]
            public void CreateDTM_DisplayPeriod_AsExpected()
            {
                var result = _parser.CreateDTM(new DateTime(2015, 2, 1), DTMTypes.Period, CONST_STANDARD_FIELD_TYPE, new DateTime(2016, 2, 1));
                // The non-empty check runs first, so a null or blank result fails on its own
                // before the exact comparison.
                Assert.IsFalse(string.IsNullOrWhiteSpace(result));
                // The period value is the start and end dates in the complete-date form, joined
                // with no separator: 20150201 then 20160201.
                Assert.AreEqual(DEFINITION_DTM_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "2015020120160201").FillStringPlaceHolder("DISPLAY_TYPE", 718.ToString()).FillStringPlaceHolder("DTM_TYPE", CONST_STANDARD_FIELD_TYPE), result);
            }
            #endregion
            #region CreateQTY

            /// <summary>
            /// Quantities lose their sign and are written with two decimals and a comma, so -150.3
            /// becomes "150,30".
            /// </summary>
            [TestMethod]
            public void CreateQTY_NegativeValue()
            {
                var result = _parser.CreateQTY(-150.3);
                Assert.AreEqual(DEFINITION_QTY_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "150,30"), result);
            }

            /// <summary>
            /// Whole numbers still get two decimals: 99 becomes "99,00".
            /// </summary>
            [TestMethod]
            public void CreateQTY_AsExpected()
            {
                var result = _parser.CreateQTY(99);
                Assert.AreEqual(DEFINITION_QTY_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "99,00"), result);
            }
            #endregion
            #region CreateCUX

            /// <summary>
            /// CUX takes no input, so the expected result is the template itself with no
            /// placeholder filled.
            /// </summary>
            [TestMethod]
            public void CreateCUX_AsExpected()
            {
                var result = _parser.CreateCUX();
                Assert.AreEqual(DEFINITION_CUX_FIELD, result);
            }
            #endregion
            #region CretePCD

            /// <summary>
            /// Percentages are held between 0 and 100: -50 is written as the lower bound, "0,00".
            /// </summary>
            [TestMethod]
            public void CreatePCD_NegativeValue()
            {
                var result = _parser.CreatePCD(-50);
                Assert.AreEqual(DEFINITION_PCD_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "0,00"), result);
            }

            /// <summary>
            /// Values above the range are capped, so 190 is written as "100,00".
            /// </summary>
            [TestMethod]
            public void CreatePCD_Over100Value()
            {
                var result = _parser.CreatePCD(190);
                Assert.AreEqual(DEFINITION_PCD_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "100,00"), result);
            }

            /// <summary>
            /// A value inside the range is kept and written with two decimals: 66 gives "66,00".
            /// </summary>
            [TestMethod]
            public void CreatePCD_AsExpected()
            {
                var result = _parser.CreatePCD(66);
                Assert.AreEqual(DEFINITION_PCD_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "66,00"), result);
            }
            #endregion
            #region CreateNAD

            /// <summary>
            /// A missing part of the address segment puts an empty string in its placeholder. Here
            /// there is no ID, so ID_DEFINITION is emptied, while the recipient and address are
            /// inserted through their ToString.
            /// </summary>
            [TestMethod]
            public void CreateNAD_NoID()
            {
                var nadRecipient = new NAD_RECIPIENT
                {
                    Recipient = "toto",
                    RecipientCode = "100",
                    RecipientName = "Toto",
                    RecipientType = "toto2"
                };

                var nadAdresse = new NAD_ADDRESS
                {
                    Address1 = "1",
                    Address2 = "2",
                    Address3 = "3",
                    PostalCode = "12345",
                    Town = "totoTown"
                };

                // With three arguments, NAD_TYPE is expected to hold CONST_STANDARD_FIELD_TYPE and
                // TYPE_COM to be empty.
                var result = _parser.CreateNAD(null,nadRecipient,nadAdresse);

                Assert.AreEqual(DEFINITION_NAD_FIELD.FillStringPlaceHolder("ID_DEFINITION", string.Empty)
                    .FillStringPlaceHolder("RECIPIENT_DEFINITION", nadRecipient.ToString())
                    .FillStringPlaceHolder("ADDRESS_DEFINITION",nadAdresse.ToString())
                    .FillStringPlaceHolder("NAD_TYPE", CONST_STANDARD_FIELD_TYPE)
                    .FillStringPlaceHolder(TYPE_COM, string.Empty), result);
            }

            /// <summary>
            /// Without a recipient, RECIPIENT_DEFINITION becomes empty while the ID and address are
            /// still inserted through ToString.
            /// </summary>
            [TestMethod]
            public void CreateNAD_NoRecipient()
            {
                var nadId = new NAD_ID
                {
                    IDType = CONST_DICO_CHAMP_TYPE,
                    IDTypeCode = "code",
                    IDValue = "ID"
                };

                var nadAdresse = new NAD_ADDRESS
                {
                    Address1 = "1",
                    Address2 = "2",
                    Address3 = "3",
                    PostalCode = "12345",
                    Town = "totoTown"
                };

                var result = _parser.CreateNAD(nadId, null, nadAdresse);

                Assert.AreEqual(DEFINITION_NAD_FIELD.FillStringPlaceHolder("ID_DEFINITION", nadId.ToString())
                    .FillStringPlaceHolder("RECIPIENT_DEFINITION", string.Empty)
                    .FillStringPlaceHolder("ADDRESS_DEFINITION",nadAdresse.ToString())
                    .FillStringPlaceHolder("NAD_TYPE", CONST_STANDARD_FIELD_TYPE)
                    .FillStringPlaceHolder(TYPE_COM, string.Empty), result);
            }

            /// <summary>
            /// Without an address, ADDRESS_DEFINITION becomes empty and the other parts are filled
            /// as usual.
            /// </summary>
            [TestMethod]
            public void CreateNAD_NoAddress()
            {
                var nadId = new NAD_ID
                {
                    IDType = CONST_DICO_CHAMP_TYPE,
                    IDTypeCode = "code",
                    IDValue = "ID"
                };

                var nadRecipient = new NAD_RECIPIENT
                {
                    Recipient = "toto",
                    RecipientCode = "100",
                    RecipientName = "Toto",
                    RecipientType = "toto2"
                };

                var result = _parser.CreateNAD(nadId, nadRecipient, null);

                Assert.AreEqual(DEFINITION_NAD_FIELD.FillStringPlaceHolder("ID_DEFINITION", nadId.ToString())
                    .FillStringPlaceHolder("RECIPIENT_DEFINITION", nadRecipient.ToString())
                    .FillStringPlaceHolder("ADDRESS_DEFINITION", string.Empty)
                    .FillStringPlaceHolder("NAD_TYPE", CONST_STANDARD_FIELD_TYPE)
                    .FillStringPlaceHolder(TYPE_COM, string.Empty), result);
            }


            /// <summary>
            /// A fourth argument with contact details is written into TYPE_COM through its
            /// ToString. The other placeholders are filled exactly as in the three-argument case.
            /// </summary>
            [TestMethod]
            public void CreateNAD_WithCom()
            {
                var nadId = new NAD_ID
                {
                    IDType = CONST_DICO_CHAMP_TYPE,
                    IDTypeCode = "code",
                    IDValue = "ID"
                };

                var nadRecipient = new NAD_RECIPIENT
                {
                    Recipient = "toto",
                    RecipientCode = "100",
                    RecipientName = "Toto",
                    RecipientType = "toto2"
                };

                var nadAdresse = new NAD_ADDRESS
                {
                    Address1 = "1",
                    Address2 = "2",
                    Address3 = "3",
                    PostalCode = "12345",
                    Town = "totoTown"
                };
                var nadCom = new NAD_COM
                {
                    Telephone = "012345678",
                    Mail = "contact@mail.example"
                };

                var result = _parser.CreateNAD(nadId, nadRecipient, nadAdresse, nadCom);

                // Each expected part comes from the same object passed to CreateNAD, so the test
                // depends on each part's ToString and not on fixed text.
                Assert.AreEqual(DEFINITION_NAD_FIELD.FillStringPlaceHolder("ID_DEFINITION", nadId.ToString())
                .FillStringPlaceHolder("RECIPIENT_DEFINITION", nadRecipient.ToString())
                .FillStringPlaceHolder("ADDRESS_DEFINITION", nadAdresse.ToString())
                .FillStringPlaceHolder("NAD_TYPE", CONST_STANDARD_FIELD_TYPE)
                .FillStringPlaceHolder(TYPE_COM, nadCom.ToString()), result);
            }

            /// <summary>
            /// With ID, recipient and address all present and no contact details, each part lands
            /// in its own placeholder and TYPE_COM is emptied.
            /// </summary>
            [TestMethod]
            public void CreateNAD_StandardAsExpected()
            {
                var nadId = new NAD_ID
                {
                    IDType = CONST_DICO_CHAMP_TYPE,
                    IDTypeCode = "code",
                    IDValue = "ID"
                };

                var nadRecipient = new NAD_RECIPIENT
                {
                    Recipient = "toto",
                    RecipientCode = "100",
                    RecipientName = "Toto",
                    RecipientType = "toto2"
                };

                var nadAdresse = new NAD_ADDRESS
                {
                    Address1 = "1",
                    Address2 = "2",
                    Address3 = "3",
                    PostalCode = "12345",
                    Town = "totoTown"
                };

                var result = _parser.CreateNAD(nadId, nadRecipient, nadAdresse);

                Assert.AreEqual(DEFINITION_NAD_FIELD.FillStringPlaceHolder("ID_DEFINITION", nadId.ToString())
                    .FillStringPlaceHolder("RECIPIENT_DEFINITION", nadRecipient.ToString())
                    .FillStringPlaceHolder("ADDRESS_DEFINITION", nadAdresse.ToString())
                    .FillStringPlaceHolder("NAD_TYPE", CONST_STANDARD_FIELD_TYPE)
                    .FillStringPlaceHolder(TYPE_COM, string.Empty), result);
            }
            #endregion
        }
    }
}
