using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using BoiteOutils;

namespace ComptaMetier.EDI
{
    /// <summary>
    /// Main Code EDI parser
    /// </summary>
    public partial class EDIParser
    {
        public partial class Tests
        {
            #region CreateNAD unit tests

            /// <summary>
            /// Check that an NAD with ID Type, NAD/RES type, NAD/ADR and nad type works.
            /// </summary>
            [TestMethod]
            public void CreateNAD_DifferentNADType()
            {
                var loID = new NAD_ID() { IDType = CONST_DICO_CHAMP_TYPE, IDTypeCode = "code", IDValue = "ID" };
                var loRecipient = new NAD_RECIPIENT() { Recipient = "toto", RecipientCode = "100", RecipientName = "Toto", RecipientType = "toto2" };
                var loAddress = new NAD_ADDRESS() { Address1 = "1", Address2 = "2", Address3 = "3", PostalCode = "12345", Town = "totoTown" };
                var lsResult = _parser.CreateNAD(loID, loRecipient, loAddress, null, "ABC");
                // The expected segment fills each placeholder with the ToString of its part. The
                // contact part (TYPE_COM) is empty because no NAD_COM is passed.
                Assert.AreEqual(DEFINITION_NAD_FIELD.FillStringPlaceHolder("ID_DEFINITION", loID.ToString()).FillStringPlaceHolder("RECIPIENT_DEFINITION", loRecipient.ToString()).FillStringPlaceHolder("ADDRESS_DEFINITION", loAddress.ToString()).FillStringPlaceHolder("NAD_TYPE", "ABC").FillStringPlaceHolder(TYPE_COM, string.Empty), lsResult);
            }
            #endregion

            #region CreateCCI and CreateCAV unit tests

            /// <summary>
            /// Cannot create CCI and CAV twice due to missing CCI tag.
            /// </summary>
            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void CreateCCIAndCAV_EmptyCCI()
            {
                // An empty CCI code is rejected with ArgumentNullException, not ArgumentException.
                _parser.CreateCCIAndCAV(string.Empty, "MyVALUE", "LIS");
            }

            /// <summary>
            /// Cannot create CCI and CAV twice due to empty CAV value.
            /// </summary>
            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void CreateCCIAndCAV_EmptyCAV()
            {
                // An empty CAV value is rejected in the same way.
                _parser.CreateCCIAndCAV("BTX", string.Empty, "LIS");
            }

            /// <summary>
            /// Creates CCI and CAV succesfully.
            /// </summary>
            [TestMethod]
            public void CreateCCIAndCAV_AsExpected()
            {
                var lsResult = _parser.CreateCCIAndCAV("BTW", "MYTW", "LIS");
                // The result is the CCI segment followed by the CAV segment. The CCI code "BTW"
                // goes into both, as the CCI value and as the CAV's CCI_TYPE, while "LIS" is used
                // only as the CCI tag.
                Assert.AreEqual(DEFINITION_CCI_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "BTW").FillStringPlaceHolder("CCI_TAG", "LIS") + DEFINITION_CAV_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "MYTW").FillStringPlaceHolder("CCI_TYPE", "BTW"), lsResult);
            }
            #endregion

            #region NAD_COM unit tests
            /// <summary>
            /// ToString on NAD_COM returns null if values are empty.
            /// </summary>
            [TestMethod]
            public void NAD_COM_ToString_BothEmpty()
            {
                // A NAD_COM with neither phone nor mail writes nothing, not even the CTA header.
                Assert.IsTrue(string.IsNullOrWhiteSpace(new NAD_COM().ToString()));
            }

            /// <summary>
            /// ToString on NAD_COM returns phone if phone filled but not email.
            /// </summary>
            [TestMethod]
            public void NAD_COM_ToString_EmptyMail()
            {
                NAD_COM loCOM = new NAD_COM();
                loCOM.Telephone = "012345678";
                string lsTel = DEFINITION_COM_TEL_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "012345678");
                // The CTA header is written once, ahead of whichever contact parts are present.
                Assert.AreEqual(DEFINITION_CTA_FIELD + lsTel, loCOM.ToString());
            }

            /// <summary>
            /// ToString on NAD_COM returns email if email filled but not phone.
            /// </summary>
            [TestMethod]
            public void NAD_COM_ToString_EmptyPhone()
            {
                NAD_COM loCOM = new NAD_COM();
                loCOM.Mail = "contact@mail.example";
                string lsMail = DEFINITION_COM_MAIL_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "contact@mail.example");
                Assert.AreEqual(DEFINITION_CTA_FIELD + lsMail, loCOM.ToString());
            }

            /// <summary>
            /// ToString on NAD_COM returns homogenous line when both phone and email are filled.
            /// </summary>
            [TestMethod]
            public void NAD_COM_ToString_BothFilled()
            {
                NAD_COM loCOM = new NAD_COM();
                loCOM.Mail = "contact@mail.example";
                loCOM.Telephone = "012345678";
                string lsTel = DEFINITION_COM_TEL_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "012345678");
                string lsMail = DEFINITION_COM_MAIL_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "contact@mail.example");
                // When both are set, the phone always comes before the mail, whatever order they
                // were assigned in.
                Assert.AreEqual(DEFINITION_CTA_FIELD + lsTel + lsMail, loCOM.ToString());
            }
            #endregion

            #region CreateSEQ unit tests

            /// <summary>
            /// CreateSEQ returns a fixed size sequence when a maximum length is specified, and update the current sequence.
            /// </summary>
            [TestMethod]
            public void CreateSEQ_FixedLength()
            {
                _parser.miCurrentSequence = 100;
                string lsResult = _parser.CreateSEQ(8);
                // With a maximum length of 8, the sequence 100 is left-padded with zeros to
                // "00000100", and the counter then moves on to 101.
                Assert.AreEqual(DEFINITION_SEQ_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "00000100"), lsResult);
                Assert.AreEqual(101, _parser.miCurrentSequence);
            }

            /// <summary>
            /// CreateSEQ returns a variable size sequence when no maximum length is specified and updates the current sequence.
            /// </summary>
            [TestMethod]
            public void CreateSEQ_AsExpected()
            {
                _parser.miCurrentSequence = 100;
                // A length of -1 turns off padding, so the number is written as it is.
                string lsResult = _parser.CreateSEQ(-1);
                Assert.AreEqual(101, _parser.miCurrentSequence);
                // The value written is the one before the increment, so the counter always holds
                // the next number to use.
                Assert.AreEqual(DEFINITION_SEQ_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "100"), lsResult);
            }
            #endregion

            #region CreateIND unit tests

            /// <summary>
            /// CreateIND writes the indice into the meta value when the indice is bigger than 0.
            /// </summary>
            [TestMethod]
            public void CreateIND_DifferenteIndice()
            {
                _parser.msCurrentForm = "2035SUITE";
                string lsResult = _parser.CreateIND("BE", TYPE_MOA, 2, 0);
                // The meta value is the form name, padded to ten characters, then "14", then the
                // indice as eight digits, the field and the type. Here indice 2 gives "00000002"
                // with field "BE" and type MOA.
                Assert.AreEqual(DEFINITION_IND_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "2035SUITE 1400000002BEMOA"), lsResult);
            }

            /// <summary>
            /// CreateIND creates an indicator with extension as expecter (meta value is 2035SUITE + whitespace + code).
            /// </summary>
            [TestMethod]
            public void CreateIND_AsExpected()
            {
                _parser.msCurrentForm = "2035SUITE";
                string lsResult = _parser.CreateIND("AB", TYPE_RFF, 0, 0);
                // "2035SUITE" is nine characters, so one space pads it to ten, and indice 0 is
                // written as "00000000".
                Assert.AreEqual(DEFINITION_IND_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "2035SUITE 1400000000ABRFF"), lsResult);
            }

            /// <summary>
            /// CreateIND throws when the requested indicator field is missing.
            /// </summary>
            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void CreateIND_MissingField()
            {
                _parser.msCurrentForm = "2035SUITE";
                // An empty field name is rejected with ArgumentNullException.
                _parser.CreateIND(string.Empty, TYPE_RFF, 0, 0);
            }

            /// <summary>
            /// CreateIND throws when the requested indicator type is missing.
            /// </summary>
            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void CreateIND_MissingType()
            {
                _parser.msCurrentForm = "2035SUITE";
                // An empty indicator type is rejected in the same way.
                _parser.CreateIND("AB", string.Empty, 0, 0);
            }

            /// <summary>
            /// CreateIND truncates the form name in case of overflow ( > 10).
            /// </summary>
            [TestMethod]
            public void CreateIND_FormName_MoreThanTenCar()
            {
                _parser.msCurrentForm = "2035SUITEABCDEFGHIJ";
                string lsResult = _parser.CreateIND("AB", TYPE_RFF, 0, 0);
                // Form names longer than ten characters are cut to ten, so "2035SUITEABCDEFGHIJ"
                // becomes "2035SUITEA" and leaves no padding space before "14".
                Assert.AreEqual(DEFINITION_IND_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "2035SUITEA1400000000ABRFF"), lsResult);
            }
            #endregion

            #region NAD_ID unit tests

            /// <summary>
            /// ToString on NAD_ID returns a string with the 3 values filled.
            /// </summary>
            [TestMethod]
            public void NAD_ID_ToString_AsExpected()
            {
                var loID = new NAD_ID();
                loID.IDValue = "toto";
                loID.IDType = "toto_type";
                loID.IDTypeCode = "toto_code";
                // The NAD_ID order is value, type code, then type, so IDTypeCode comes before
                // IDType in the output.
                Assert.AreEqual("toto:toto_code:toto_type", loID.ToString());
            }

            /// <summary>
            /// ToString on NAD_ID returns a string with 2 values filled and 1 empty.
            /// </summary>
            [TestMethod]
            public void NAD_ID_ToString_NoTypeCode()
            {
                var loID = new NAD_ID();
                loID.IDValue = "toto";
                loID.IDType = "toto_type";
                // An empty type code in the middle still keeps its separator.
                Assert.AreEqual("toto::toto_type", loID.ToString());
            }

            /// <summary>
            /// ToString on NAD_ID returns a string with 2 values filled and 1 empty.
            /// </summary>
            [TestMethod]
            public void NAD_ID_ToString_NoType()
            {
                var loID = new NAD_ID();
                loID.IDValue = "toto";
                loID.IDTypeCode = "toto_code";
                // An empty trailing type drops its separator as well.
                Assert.AreEqual("toto:toto_code", loID.ToString());
            }

            /// <summary>
            /// ToString on NAD_ID returns a string with 2 values filled and 1 empty.
            /// </summary>
            [TestMethod]
            public void NAD_ID_ToString_NoValue()
            {
                var loID = new NAD_ID();
                loID.IDType = "toto_type";
                loID.IDTypeCode = "toto_code";
                Assert.AreEqual(":toto_code:toto_type", loID.ToString());
            }

            /// <summary>
            /// ToString on NAD_ID returns a string with only ID Type.
            /// </summary>
            [TestMethod]
            public void NAD_ID_ToString_NoValueAndNoType()
            {
                var loID = new NAD_ID();
                loID.IDType = "toto_type";
                // Leading empty components keep their separators so the type stays in third
                // position.
                Assert.AreEqual("::toto_type", loID.ToString());
            }

            /// <summary>
            /// ToString on NAD_ID returns a string with only ID Value.
            /// </summary>
            [TestMethod]
            public void NAD_ID_ToString_OnlyValue()
            {
                var loID = new NAD_ID();
                loID.IDValue = "toto";
                // A value alone is written with no separators.
                Assert.AreEqual("toto", loID.ToString());
            }

            /// <summary>
            /// ToString on NAD_ID returns a null string when there is no data.
            /// </summary>
            [TestMethod]
            public void NAD_ID_ToString_EmptyNID()
            {
                var loID = new NAD_ID();
                // A NAD_ID with no data at all gives an empty or whitespace result instead of a
                // run of separators.
                Assert.IsTrue(string.IsNullOrWhiteSpace(loID.ToString()));
            }
            #endregion

            #region NAD_RECIPIENT unit tests

            /// <summary>
            /// ToString on NAD_RECIPIENT returns a string with all values filled.
            /// </summary>
            [TestMethod]
            public void NAD_RECIPIENT_ToString_AsExpected()
            {
                var loRecipient = new NAD_RECIPIENT();
                loRecipient.Recipient = "toto";
                loRecipient.RecipientCode = "toto_code";
                loRecipient.RecipientName = "toto_name";
                loRecipient.RecipientType = "toto_type";
                // The recipient fields are written in the order name, type, recipient, then two
                // empty components and the code. Trailing empty components are dropped.
                Assert.AreEqual("toto_name:toto_type:toto:::toto_code", loRecipient.ToString());
            }

            /// <summary>
            /// ToString on NAD_RECIPIENT returns a string when there is no code.
            /// </summary>
            [TestMethod]
            public void NAD_RECIPIENT_ToString_NoCode()
            {
                var loRecipient = new NAD_RECIPIENT();
                loRecipient.Recipient = "toto";
                loRecipient.RecipientName = "toto_name";
                loRecipient.RecipientType = "toto_type";
                Assert.AreEqual("toto_name:toto_type:toto", loRecipient.ToString());
            }

            /// <summary>
            /// ToString on NAD_RECIPIENT returns a string when there is no recipient but a code.
            /// </summary>
            [TestMethod]
            public void NAD_RECIPIENT_ToString_NoRecipientButCode()
            {
                var loRecipient = new NAD_RECIPIENT();
                loRecipient.RecipientCode = "toto_code";
                loRecipient.RecipientName = "toto_name";
                loRecipient.RecipientType = "toto_type";
                // When there is no recipient but there is a code, the empty recipient position is
                // still kept so the code stays in its sixth component.
                Assert.AreEqual("toto_name:toto_type::::toto_code", loRecipient.ToString());
            }

            /// <summary>
            /// ToString on NAD_RECIPIENT returns a string when there is no recipient and no type but a code.
            /// </summary>
            [TestMethod]
            public void NAD_RECIPIENT_ToString_NoRecipientNoTypeButCode()
            {
                var loRecipient = new NAD_RECIPIENT();
                loRecipient.RecipientCode = "toto_code";
                loRecipient.RecipientName = "toto_name";
                Assert.AreEqual("toto_name:::::toto_code", loRecipient.ToString());
            }

            /// <summary>
            /// ToString on NAD_RECIPIENT returns a string when there is only a type.
            /// </summary>
            [TestMethod]
            public void NAD_RECIPIENT_ToString_OnlyType()
            {
                var loRecipient = new NAD_RECIPIENT();
                loRecipient.RecipientType = "toto_type";
                // A missing name at the start still leaves its empty slot before the ':'.
                Assert.AreEqual(":toto_type", loRecipient.ToString());
            }

            /// <summary>
            /// ToString on NAD_RECIPIENT returns a string when there are only a type and a code.
            /// </summary>
            [TestMethod]
            public void NAD_RECIPIENT_ToString_OnlyTypeAndCode()
            {
                var loRecipient = new NAD_RECIPIENT();
                loRecipient.RecipientType = "toto_type";
                loRecipient.RecipientCode = "toto_code";
                Assert.AreEqual(":toto_type::::toto_code", loRecipient.ToString());
            }

            /// <summary>
            /// ToString on NAD_RECIPIENT returns a string when there is only a code.
            /// </summary>
            [TestMethod]
            public void NAD_RECIPIENT_ToString_OnlyCode()
            {
                var loRecipient = new NAD_RECIPIENT();
                loRecipient.RecipientCode = "toto_code";
                // With only a code, all five earlier positions stay empty so the code keeps its
                // position.
                Assert.AreEqual(":::::toto_code", loRecipient.ToString());
            }

            /// <summary>
            /// ToString on NAD_RECIPIENT returns a string when there is only a name.
            /// </summary>
            [TestMethod]
            public void NAD_RECIPIENT_ToString_OnlyName()
            {
                var loRecipient = new NAD_RECIPIENT();
                loRecipient.RecipientName = "toto_name";
                // Trailing empty components are not written, so a name alone has no separators.
                Assert.AreEqual("toto_name", loRecipient.ToString());
            }

            /// <summary>
            /// ToString on NAD_RECIPIENT returns a string when there are only a name and a type.
            /// </summary>
            [TestMethod]
            public void NAD_RECIPIENT_ToString_OnlyNameAndType()
            {
                var loRecipient = new NAD_RECIPIENT();
                loRecipient.RecipientName = "toto_name";
                loRecipient.RecipientType = "toto_type";
                Assert.AreEqual("toto_name:toto_type", loRecipient.ToString());
            }
            #endregion

            #region NAD_ADDRESS unit tests

            /// <summary>
            /// ToString on NAD_ADDRESS returns a string with all address lines, town and postal code.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_ToString_AsExpected()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "ad1";
                loAddress.Address2 = "ad2";
                loAddress.Address3 = "ad3";
                loAddress.Town = "town";
                loAddress.PostalCode = "12345";
                // Address1 is followed by a literal '0' before the ':' separator, so "ad1" becomes
                // "ad10". The address lines are joined by ':', and town and postal code follow
                // after '+', with an empty field kept between them.
                Assert.AreEqual("ad10:ad2:ad3+town++12345", loAddress.ToString());
            }

            /// <summary>
            /// ToString on NAD_ADDRESS returns a string ending with the country when one is set.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_ToString_DifferentCountry()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "ad1";
                loAddress.Address2 = "ad2";
                loAddress.Address3 = "ad3";
                loAddress.Town = "town";
                loAddress.PostalCode = "12345";
                loAddress.Country = "US";
                Assert.AreEqual("ad10:ad2:ad3+town++12345+US", loAddress.ToString());
            }

            /// <summary>
            /// ToString on NAD_ADDRESS returns a string when there is a country but no postal code.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_ToString_CountryButNoPostalCode()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "ad1";
                loAddress.Address2 = "ad2";
                loAddress.Address3 = "ad3";
                loAddress.Town = "town";
                loAddress.Country = "US";
                // Without a postal code, its empty '+' field is kept so the country stays in its
                // own position.
                Assert.AreEqual("ad10:ad2:ad3+town+++US", loAddress.ToString());
            }

            /// <summary>
            /// ToString on NAD_ADDRESS returns a string when Address2 is set without Address1.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_ToString_NoAd1ButAd2()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address2 = "ad2";
                loAddress.Town = "town";
                loAddress.PostalCode = "12345";
                // Address2 set without Address1 is moved into Address1, where a line of four
                // characters or fewer is padded with '0', and the line is not led by ':'.
                Assert.AreEqual("ad20+town++12345", loAddress.ToString());
            }

            /// <summary>
            /// ToString on NAD_ADDRESS returns a string when there is no Address3.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_ToString_NoAd3()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "ad1";
                loAddress.Address2 = "ad2";
                loAddress.Town = "town";
                loAddress.PostalCode = "12345";
                // Without Address3, the trailing ':' is dropped.
                Assert.AreEqual("ad10:ad2+town++12345", loAddress.ToString());
            }

            /// <summary>
            /// ToString on NAD_ADDRESS returns a string when there is no Address3 and no postal code.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_ToString_NoAd3NoPostalCode()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "ad1";
                loAddress.Address2 = "ad2";
                loAddress.Town = "town";
                // With no postal code and no country, the trailing '+' fields are dropped after
                // the town.
                Assert.AreEqual("ad10:ad2+town", loAddress.ToString());
            }

            /// <summary>
            /// ToString on NAD_ADDRESS returns a string when there is no address line at all.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_ToString_NoAddressAtAll()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Town = "town";
                loAddress.PostalCode = "12345";
                // With no address lines, the output starts with '+', which keeps the town in
                // second position.
                Assert.AreEqual("+town++12345", loAddress.ToString());
            }

            /// <summary>
            /// ToString on NAD_ADDRESS returns a string when there is only a town.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_ToString_OnlyTown()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Town = "town";
                Assert.AreEqual("+town", loAddress.ToString());
            }

            /// <summary>
            /// ToString on NAD_ADDRESS returns a null string when there is no data.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_ToString_Empty()
            {
                var loID = new NAD_ADDRESS();
                // An address with no data at all gives an empty or whitespace result.
                Assert.IsTrue(string.IsNullOrWhiteSpace(loID.ToString()));
            }

            /// <summary>
            /// Tests NAD setter on Address1.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_Setter_Address1_NoSpecialChars()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "Mon adresse favorite";
                Assert.AreEqual("Mon adresse favorite", loAddress.Address1);
            }

            /// <summary>
            /// Tests NAD setter on Address1.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_Setter_Address1_WithSpecialChars()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "Mon adresse 'favorite'";
                // The setter replaces each apostrophe with a space rather than removing it, so the
                // text keeps its length: "'favorite'" becomes " favorite ".
                Assert.AreEqual("Mon adresse  favorite ", loAddress.Address1);
            }

            /// <summary>
            /// Tests NAD setter on Address2.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_Setter_Address2_WithAddress1NoSpecialChars()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "Mon adresse 'favorite' 1";
                loAddress.Address2 = "Mon adresse favorite2";
                // A valid Address1 keeps Address2 in its own slot, and the text has no apostrophes
                // to replace.
                Assert.AreEqual("Mon adresse favorite2", loAddress.Address2);
            }

            /// <summary>
            /// Tests NAD setter on Address2.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_Setter_Address2_WithAddress1WithSpecialChars()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "Mon adresse 'favorite' 1";
                loAddress.Address2 = "Mon adresse 'favorite' 2";
                Assert.AreEqual("Mon adresse  favorite  2", loAddress.Address2);
            }

            /// <summary>
            /// Tests NAD setter on Address3.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_Setter_Address3_WithSpecialChars()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address1 = "Mon adresse 'favorite' 1";
                loAddress.Address2 = "Mon adresse 'favorite' 2";
                loAddress.Address3 = "Mon adresse 'favorite' 3";
                Assert.AreEqual("Mon adresse  favorite  3", loAddress.Address3);
            }

            /// <summary>
            /// Tests NAD setter on Address2.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_Setter_Address2_Empty()
            {
                var loAddress = new NAD_ADDRESS();
                // Address2 starts as null, not as an empty string.
                Assert.IsNull(loAddress.Address2);
            }

            /// <summary>
            /// Tests NAD setter on Address2.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_Setter_Address2WithoutAddress1()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Address2 = "Mon adresse 'favorite' 2";
                // Setting Address2 while Address1 is empty puts the value into Address1 and leaves
                // Address2 null, so address lines never start with a gap.
                Assert.IsNull(loAddress.Address2);
                Assert.AreEqual("Mon adresse  favorite  2", loAddress.Address1);
            }

            /// <summary>
            /// Tests NAD setter on Town.
            /// </summary>
            [TestMethod]
            public void NAD_ADDRESS_Setter_SetTownSpecialChars()
            {
                var loAddress = new NAD_ADDRESS();
                loAddress.Town = "Mon adresse 'favorite' 2";
                Assert.IsNull(loAddress.Address2);
                // Town is cleaned of apostrophes in the same way as the address lines.
                Assert.AreEqual("Mon adresse  favorite  2", loAddress.Town);
            }
            #endregion

            #region CreateSEQAndIND unit tests

            /// <summary>
            /// Test that nothing happen if there is no field value.
            /// </summary>
            [TestMethod]
            public void CreateSEQAndIND_NoField()
            {   
                _parser.moEDIFlow = new StringBuilder();
                int liRes = _parser.CreateSEQAndIND(string.Empty, "ABC", 0, 0);
                // An empty field makes the method return 0 and write nothing to the flow, rather
                // than throw as CreateIND does.
                Assert.AreEqual(0, liRes);
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// Test that nothing happen if there is no field type.
            /// </summary>
            [TestMethod]
            public void CreateSEQAndIND_NoFieldType()
            {
                _parser.moEDIFlow = new StringBuilder();
                int liRes = _parser.CreateSEQAndIND("DA", string.Empty, 0, 0);
                // An empty field type is also skipped without writing anything.
                Assert.AreEqual(0, liRes);
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// Test that CreateSEQAndIND returns a sequence + ind as expected.
            /// </summary>
            [TestMethod]
            public void CreateSEQAndIND_AsExpected()
            {
                _parser.moEDIFlow = new StringBuilder();
                _parser.miCurrentSequence = 100;
                int liRes = _parser.CreateSEQAndIND("DA", "ABC", 0, 0);
                Assert.AreEqual(2, liRes);
                // The flow holds the SEQ segment followed by the IND segment, and the return value
                // 2 counts the two segments written. The expected IND is built after the call, so
                // it does not depend on the sequence counter.
                Assert.AreEqual(DEFINITION_SEQ_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, "100") + _parser.CreateIND("DA", "ABC", 0, 0), _parser.moEDIFlow.ToString());
            }
            #endregion

            #region CreateNADFlow unit tests
            /// <summary>
            /// Ensures that the method failed when there is no content.
            /// </summary>
            [TestMethod]
            public void CreateNADField_EmptyDFANodeList()
            {
                _parser.moEDIFlow = new StringBuilder();
                int liCheckStatus = _parser.CreateNADField(null, new XElement("test"), "test", "");
                // A null node list gives status 0 and writes nothing, rather than throwing.
                Assert.AreEqual(0, liCheckStatus);
                Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
            }

            /// <summary>
            /// Ensures that the method failed when NAD element is null.
            /// </summary>
            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void CreateNADField_NullElement()
            {
                // A null NAD element throws even when the node list is not empty.
                _parser.CreateNADField(new List<XElement> { new XElement("TEST") }, null, "test", "");
            }

            /// <summary>
            /// Ensures that the method cannot proceed if the field name is empty.
            /// </summary>
            [TestMethod]
            public void CreateNADField_EmptyFieldNameButValidElement()
            {
                XElement loElement = new XElement("CHAMP", new XAttribute("NOM", "test"));
                int checkStatus = _parser.CreateNADField(new List<XElement>(), loElement, string.Empty, "");
                // An empty field name with an empty list returns 0 without throwing.
                Assert.AreEqual(0, checkStatus);
            }

            /// <summary>
            /// Ensures that the method cannot proceed if the field name and the element are both incorrect
            /// </summary>
            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void CreateNADField_EmptyFieldNameAndInvalidElement()
            {
                XElement loElement = new XElement("CHAMP");
                // An element without a NOM attribute throws when the list is not empty, even
                // though the field name is empty.
                _parser.CreateNADField(new List<XElement> { new XElement("TEST") }, loElement, string.Empty, "");
            }
            #endregion
        }
    }
}
