#if TEST
using System;
using System.Text;
using System.Xml.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using BoiteOutils;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        #region Tests
        public partial class Tests
        {
            #region Methods
            #region CreateCPTValues
            [TestMethod]
            public void CreateCPTValues_NullDFAInfos()
            {
                Assert.AreEqual(0, _parser.CreateCPTValues(null, new XElement("Toto"), "BAL"));
            }

            [TestMethod]
            public void CreateCPTValues_NullMasterElement()
            {
                Assert.AreEqual(0, _parser.CreateCPTValues(new XElement("Toto"), null, "BAL"));
            }

            [TestMethod]
            public void CreateCPTValues_InconsistenMasterElement()
            {
                Assert.AreEqual(0, _parser.CreateCPTValues(new XElement("Toto"), new XElement("Toto"), "BAL"));
            }
            [TestMethod]
            public void CreateCPTValues_ChildWithoutAttributes()
            {
                XElement parentElt = new XElement("CHAMP", new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CPT), new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A"), new XElement("CHAMP", new XAttribute("NOM", "516")));
                XElement dfaElt = new XElement("formulaire", new XAttribute("idFormulaire", "BALANCE"), new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BAL516"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "15000")));
                Assert.AreEqual(0, _parser.CreateCPTValues(dfaElt, parentElt, "BAL"));
            }
            [TestMethod]
            public void CreateCPTValues_OneMOA()
            {
                XElement parentElt = new XElement("CHAMP", new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CPT), new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A"), new XElement("CHAMP",
                                                                                                                                                    new XAttribute("NOM", "516"),
                                                                                                                                                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)),
                                                                                                                                                    new XElement("CHAMP",
                                                                                                                                                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CPT),
                                                                                                                                                    new XAttribute("CPT_VALUE", TYPE_CPT),
                                                                                                                                                    new XAttribute("LABEL", "LIB"),
                                                                                                                                                    new XAttribute("POSTELABEL", "LIBC")));
                XElement dfaElt = new XElement("formulaire",  new XAttribute("idFormulaire", "BALANCE"),
                                                                new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BAL516"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "15000"), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1")),
                                                                new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BALCPT"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "109000"), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1")),
                                                                new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BALLIB"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "Personnel"), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1")),
                                                                new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BALLIBC"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "PERSO"), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1")));

                _parser.miCurrentSequence = 100;
                int actual = _parser.CreateCPTValues(dfaElt, parentElt, "BAL");
                Assert.AreEqual(3, actual);
                Assert.AreEqual("LIN+100'MOA+516:15000:EUR:5:29'CPT+4+109000:PC:211:PERSO:Personnel'", _parser.moEDIFlow.ToString());
            }

            [TestMethod]
            public void CreateCPTValues_MultipleMOA()
            {
                XElement parentElt = new XElement("CHAMP", new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CPT), new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A"), new XElement("CHAMP",
                                                                                                                                                    new XAttribute("NOM", "516"),
                                                                                                                                                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)),
                                                                                                                                                    new XElement("CHAMP",
                                                                                                                                                    new XAttribute("NOM", "517"),
                                                                                                                                                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)),
                                                                                                                                                    new XElement("CHAMP",
                                                                                                                                                    new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CPT),
                                                                                                                                                    new XAttribute("CPT_VALUE", TYPE_CPT),
                                                                                                                                                    new XAttribute("LABEL", "LIB"),
                                                                                                                                                    new XAttribute("POSTELABEL", "LIBC")));
                XElement dfaElt = new XElement("formulaire", new XAttribute("idFormulaire", "BALANCE"),
                                                                new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BAL516"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "15000"), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1")),
                                                                new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BALCPT"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "109000"), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1")),
                                                                new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BALLIB"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "Personnel"), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1")),
                                                                new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BALLIBC"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "PERSO"), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1")),
                                                                new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BAL517"), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "16000"), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1")));

                _parser.miCurrentSequence = 100;
                int actual = _parser.CreateCPTValues(dfaElt, parentElt, "BAL");
                Assert.AreEqual(4, actual);
                Assert.AreEqual("LIN+100'MOA+516:15000:EUR:5:29'MOA+517:16000:EUR:5:30'CPT+4+109000:PC:211:PERSO:Personnel'", _parser.moEDIFlow.ToString());
            }
            #endregion

            #region InserDFAIntoEDI
            [TestMethod, ExpectedException(typeof(ArgumentNullException))]
            public void InsertDFAIntoEDI_NoDFAData()
            {
                _parser.InsertDFAIntoEDI(null, new XElement("TEST"), "TEST", 0, 0);
            }

            [TestMethod, ExpectedException(typeof(ArgumentNullException))]
            public void InsertDFAIntoEDI_NoDictionnaryData()
            {
                _parser.InsertDFAIntoEDI(new XElement("TEST"), null, "TEST", 0, 0);
            }

            [TestMethod, ExpectedException(typeof(FormatException))]
            public void InsertDFAIntoEDI_BadFormatedDictionnaryData()
            {
                XElement diciNode = new XElement("CHAMP", new XAttribute("NOM", "TEST"));
                _parser.InsertDFAIntoEDI(new XElement("TEST"), diciNode, "TEST", 0, 0);
            }

            [TestMethod, ExpectedException(typeof(ArgumentNullException))]
            public void InsertDFAIntoEDI_NoPrefix()
            {
                XElement diciNode = new XElement("CHAMP", new XAttribute("NOM", "TEST"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_FTX));
                _parser.InsertDFAIntoEDI(new XElement("TEST"), diciNode, string.Empty, 0, 0);
            }

            [TestMethod]
            public void InsertDFAIntoEDI_WithIndice()
            {
                _parser.moEDIFlow = new StringBuilder();
                _parser.msCurrentForm = "TEST";
                _parser.miCurrentSequence = 100;

                XElement diciNode = new XElement("CHAMP", new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_FTX));
                XElement testElt = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                                                                 new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1"),
                                                                 new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "TESTVALUE"));
                int testNumber = _parser.InsertDFAIntoEDI(testElt, diciNode, "TEST", 1, 0);

                Assert.AreEqual(3, testNumber);
                Assert.AreEqual(string.Empty.FillStringPlaceHolder(DEFINITION_SEQ_FIELD, CONST_VALUE_TAG, "100") +
                                            _parser.CreateIND("AA", TYPE_FTX, 1, 0) + _parser.CreateFTX("TESTVALUE"), _parser.moEDIFlow.ToString());
            }

            [TestMethod]
            public void InsertDFAIntoEDI_SingleDFANode()
            {
                _parser.moEDIFlow = new StringBuilder();
                _parser.msCurrentForm = "TEST";
                _parser.miCurrentSequence = 100;

                XElement diciNode = new XElement("CHAMP", new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_FTX));
                XElement testElt = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                                                                 new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, "1"),
                                                                 new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "TESTVALUE"));
                int testNumber = _parser.InsertDFAIntoEDI(testElt, diciNode, "TEST", 0, 0);

                Assert.AreEqual(3, testNumber);
                Assert.AreEqual(string.Empty.FillStringPlaceHolder(DEFINITION_SEQ_FIELD, CONST_VALUE_TAG, "100") +
                                            _parser.CreateIND("AA", TYPE_FTX, 0, 0) + _parser.CreateFTX("TESTVALUE"), _parser.moEDIFlow.ToString());
            }

            [TestMethod]
            public void InsertDFAIntoEDI_WithChildren()
            {
                _parser.moEDIFlow = new StringBuilder();
                _parser.msCurrentForm = "TEST";
                _parser.miCurrentSequence = 100;

                XElement diciNode = new XElement("CHAMP", new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_FTX),
                                                                                       new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A"));
                XElement testElt1 = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                                                               new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "TESTVALUE"));
                XElement testElt2 = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTFA"),
                                                               new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "TESTVALUEFA"));
                XElement testElt3 = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTZA"),
                                                               new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "TESTVALUEZA"));

                XElement parent = new XElement(CONST_DFA_FILES_NODE_NAME, testElt1, testElt2, testElt3);
                int testNumber = _parser.InsertDFAIntoEDI(parent, diciNode, "TEST", 0, 0);

                string expected = string.Empty.FillStringPlaceHolder(DEFINITION_SEQ_FIELD, CONST_VALUE_TAG, "100") +
                                                _parser.CreateIND("AA", TYPE_FTX, 0, 0) + _parser.CreateFTX("TESTVALUE");
                Assert.AreEqual(3, testNumber);
                Assert.AreEqual(expected, _parser.moEDIFlow.ToString());
            }

            [TestMethod]
            public void InsertDFAIntoEDI_WithChildrenNAD()
            {
                _parser.moEDIFlow = new StringBuilder();
                _parser.msCurrentForm = "TEST";
                _parser.miCurrentSequence = 100;

                XElement diciNode = new XElement("CHAMP", new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD),
                                                                                       new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A"),
                                                                                        new XElement("NAD_ID", new XAttribute("IDVALUE", "AA1"), new XAttribute("IDTYPE", "AA2")));
                XElement testElt1 = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA1"),
                                                               new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "TESTVALUE"));
                XElement testElt2 = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA2"),
                                                               new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "TESTVALUEFA"));

                XElement parent = new XElement(CONST_DFA_FILES_NODE_NAME, testElt1, testElt2);
                int testNumber = _parser.InsertDFAIntoEDI(parent, diciNode, "TEST", 0, 0);

                EDIParser.NAD_ID nadId = new EDIParser.NAD_ID() { IDValue = "TESTVALUE", IDType = "TESTVALUEFA", IDTypeCode = "100" };
                string expected = string.Empty.FillStringPlaceHolder(DEFINITION_SEQ_FIELD, CONST_VALUE_TAG, "100") +
                                                                    _parser.CreateIND("AA", TYPE_NAD, 0, 0) + _parser.CreateNAD(nadId, null, null, null, CONST_STANDARD_FIELD_TYPE);
                Assert.AreEqual(3, testNumber);
                Assert.AreEqual(expected, _parser.moEDIFlow.ToString());
            }

            [TestMethod]
            public void InsertDFAIntoEDI_CUXField()
            {
                _parser.moEDIFlow = new StringBuilder();
                _parser.msCurrentForm = "TEST";
                _parser.miCurrentSequence = 100;

                XElement diciNode = new XElement("CHAMP", new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CUX));
                XElement testElt = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                                                                 new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "TESTVALUE"));
                int testNumber = _parser.InsertDFAIntoEDI(testElt, diciNode, "TEST", 0, 0);

                Assert.AreEqual(3, testNumber);
                Assert.AreEqual(string.Empty.FillStringPlaceHolder(DEFINITION_SEQ_FIELD, CONST_VALUE_TAG, "100") +
                                            _parser.CreateIND("AA", TYPE_CUX, 0, 0) + _parser.CreateCUX(), _parser.moEDIFlow.ToString());
            }

            [TestMethod]
            public void InsertDFAIntoEDI_CustomDFAName()
            {
                _parser.moEDIFlow = new StringBuilder();
                _parser.msCurrentForm = "TEST";
                _parser.miCurrentSequence = 100;

                XElement diciNode = new XElement("CHAMP", new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_FTX),
                                                                                    new XAttribute(CONST_DICO_CHAMP_DFA_NAME, "AAZZ"));
                XElement testElt = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAAZZ"),
                                                                new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "TESTVALUE"));
                int testNumber = _parser.InsertDFAIntoEDI(testElt, diciNode, "TEST", 0, 0);

                Assert.AreEqual(3, testNumber);
                Assert.AreEqual(string.Empty.FillStringPlaceHolder(DEFINITION_SEQ_FIELD, CONST_VALUE_TAG, "100") +
                                            _parser.CreateIND("AA", TYPE_FTX, 0, 0) + _parser.CreateFTX("TESTVALUE"), _parser.moEDIFlow.ToString());
            }

            [TestMethod]
            public void InsertDFAIntoEDI_ExportZero()
            {
                _parser.moEDIFlow = new StringBuilder();
                _parser.msCurrentForm = "TEST";
                _parser.miCurrentSequence = 100;

                XElement diciNode = new XElement("CHAMP", new XAttribute("NOM", "AA"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA),
                                                                                       new XAttribute(CONST_DICO_CHAMP_DFA_NAME, "AA"),
                                                                                       new XAttribute(CONST_ATTRIBUTE_EXPORT_ZERO, "1"));
                XElement testElt = new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TESTAA"),
                                                               new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "0"));
                int testNumber = _parser.InsertDFAIntoEDI(testElt, diciNode, "TEST", 0, 0);

                Assert.AreEqual(3, testNumber);
                Assert.AreEqual(string.Empty.FillStringPlaceHolder(DEFINITION_SEQ_FIELD, CONST_VALUE_TAG, "100") +
                                            _parser.CreateIND("AA", TYPE_MOA, 0, 0) + _parser.CreateMOA(0), _parser.moEDIFlow.ToString());
            }
            #endregion
            #endregion
        }
        #endregion
    }
}
#endif
