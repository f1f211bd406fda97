/*
 * Unit tests for the EDI parser's message builders. Each test sets fields on the shared `_parser`
 * directly, such as client identity, the current dictionary, the DFA document and the sequence
 * counter, because the builders read that state instead of taking it as arguments. The test then
 * calls one builder and compares either its return value or the text it appended to `moEDIFlow`
 * with an expected string built by hand. Many expected strings are assembled from the parser's own
 * helpers and from `moTreatmentDate` and `miYear`, so they check the order and separators of
 * segments rather than each helper's output. Tests that compare the whole of `moEDIFlow` without
 * clearing it depend on the flow being empty when the test begins.
 */
#region
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
#endregion

namespace ComptaMetier.EDI
{
  public partial class EDIParser
  {
    public partial class Tests
    {
      [TestMethod]
      public void RetrieveInformationsFromDFAHeader_AsExpected()
      {
        // Replaces the DFA document with a root holding only an identification element and an
        // application element. The assertions then map each attribute to its field: SIRET to
        // `msClientID`, member number to `msNumAdherent`, software name and version to the
        // application fields, and client type to `msClientType`.
        _parser.moDFADocument = new XDocument(
          new XElement("racine",
            new XElement(CONST_DFA_ELEMENT_IDENTIFICATION,
              new XAttribute(CONST_DFA_ATTRIBUTE_SIRET, "12345678910123"),
              new XAttribute(CONST_DFA_ATTRIBUTE_NUM_ADHERENT, "1234")
            ),
            new XElement(CONST_DFA_ELEMENT_APPLICATION,
              new XAttribute(CONST_DFA_LOGICIEL_NOM, "TOTO"),
              new XAttribute(CONST_DFA_LOGICIEL_VERSION, "12.23"),
              new XAttribute(CONST_DFA_TYPE_CLIENT, "A")
            )
          )
        );

        _parser.RetrieveInformationsFromDFAHeader();
        Assert.AreEqual("12345678910123", _parser.msClientID);
        Assert.AreEqual("1234", _parser.msNumAdherent);
        Assert.AreEqual("TOTO", _parser.msApplicationName);
        Assert.AreEqual("12.23", _parser.msApplicationVersion);
        Assert.AreEqual("A", _parser.msClientType);
      }

      [TestMethod]
      public void CreateGeneralHeaderAndAddToFlow_AsExpected()
      {
        // Keeps the current client ID so it can be put back after the assertion, which keeps the
        // "1234" override local to this test.
        var sOriginalClientId = _parser.msClientID;
        _parser.msClientID = "1234";
        _parser.CreateGeneralHeaderAndAddToFlow();
        // The expected interchange header is `CONST_STANDARD_UNA_HEADER` directly followed by an
        // apostrophe and the UNB segment. UNB carries sender 1234 with qualifier 5, the fixed
        // recipient 3150502:146, the date as yyMMdd:HHmm, and a control reference in the form
        // yyMMddHHmm. It ends with a label built from the last two digits of `miYear` plus "01".
        // For example, 2024 gives "TD2401".
        Assert.AreEqual(
          CONST_STANDARD_UNA_HEADER +
          "'UNB+UNOL:3+1234:5:I+3150502:146+" + _parser.moTreatmentDate.ToString("yyMMdd") + ":" + _parser.moTreatmentDate.ToString("HHmm")
          + "+" + _parser.moTreatmentDate.ToString("yyMMdd") + _parser.moTreatmentDate.ToString("HHmm") + "+++++TDT-PED-IN-TD" + _parser.miYear.ToString().Substring(2) + "01'",
          _parser.moEDIFlow.ToString()
          );
        _parser.msClientID = sOriginalClientId;
      }

      [TestMethod]
      public void CreateBodyAndAddToFlow_NoChildsFeuille()
      {
        // A FEUILLES root with no FEUILLE child must produce no body. The whitespace check accepts
        // an empty flow.
        var feuilles = new XDocument(new XElement("FEUILLES"));
        _parser.moCurrentDictionnary = feuilles;
        _parser.CreateBodyAndAddToFlow();

        Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
      }

      [TestMethod]
      public void CreateBodyAndAddToFlow_FeuilleWithout_Group_Attribute()
      {
        // A FEUILLE without the group attribute is skipped in the same way, so nothing reaches the
        // flow.
        var feuilles = new XDocument(new XElement("FEUILLES", new XElement("FEUILLE")));
        _parser.moCurrentDictionnary = feuilles;
        _parser.CreateBodyAndAddToFlow();

        Assert.IsTrue(string.IsNullOrWhiteSpace(_parser.moEDIFlow.ToString()));
      }

      [TestMethod]
      [ExpectedException(typeof(ArgumentException))]
      public void CreateFormGroupFooterAndAddToFlow_NegativeNbForms()
      {
        // `ExpectedException` matches the exact type unless derived types are allowed, so a
        // negative form count must raise `ArgumentException` itself and not a subclass such as
        // `ArgumentOutOfRangeException`.
        _parser.CreateFormGroupFooterAndAddToFlow(-1, 1);
      }

      [TestMethod]
      [ExpectedException(typeof(ArgumentException))]
      public void CreateFormGroupFooterAndAddToFlow_NegativeFormOccur()
      {
        // The same exact-type rule applies to a negative occurrence number.
        _parser.CreateFormGroupFooterAndAddToFlow(1, -1);
      }

      [TestMethod]
      public void CreateFormGroupFooterAndAddToFlow_AsExpected()
      {
        // With both arguments set to 1, the expected UNT has its second field zero-padded to five
        // digits. This is the same "00001" form that UNH uses as its reference in
        // `CreateFormHeader`.
        _parser.CreateFormGroupFooterAndAddToFlow(1, 1);
        Assert.AreEqual("UNT+1+00001'", _parser.moEDIFlow.ToString());
      }

      [TestMethod]
      public void CreateMessageGroupFooterAndAddToFlow_AsExpected()
      {
        // Three messages in the group opened by UNG reference 1.
        _parser.CreateMessageGroupFooterAndAddToFlow(3, 1);
        // Unlike the UNT reference, the UNE count and group reference are expected without
        // padding.
        Assert.AreEqual("UNE+3+1'", _parser.moEDIFlow.ToString());
      }

      [TestMethod]
      [ExpectedException(typeof(ArgumentNullException))]
      public void CreateFormGroupHeaderAndAddToFlow_NoGroupName()
      {
        // An empty group name, not only a null one, must raise exactly `ArgumentNullException`.
        _parser.CreateFormGroupHeaderAndAddToFlow(string.Empty, 1);
      }

      [TestMethod]
      public void CreateFormGroupHeaderAndAddtoFlow_AsExpected()
      {
        // Emptying the occurrence map makes the `ContainsKey` check below prove that this call
        // added the entry.
        _parser.moFormOccurence.Clear();
        // The expected UNG carries the group name, two fixed security and distribution codes, the
        // treatment date as yyMMdd:HHmm, and the reference 1. It ends with UN+D:00B:FD plus the
        // last two digits of the year and "01". For example, 2023 gives FD2301.
        var sbExpected = new StringBuilder("UNG+TOTO+NON_SECURISE_NON_SIGNE+MULTI_DISTRIBUTION+" + _parser.moTreatmentDate.ToString("yyMMdd") + ":" + _parser.moTreatmentDate.ToString("HHmm")
          + "+1+UN+D:00B:FD" + _parser.miYear.ToString().Substring(2) + "01'");
        _parser.CreateFormGroupHeaderAndAddToFlow("TOTO", 1);
        // The call records the group name in `moFormOccurence` as well as writing the UNG segment.
        Assert.IsTrue(_parser.moFormOccurence.ContainsKey("TOTO"));
        Assert.AreEqual(1, _parser.moFormOccurence["TOTO"]);
        Assert.AreEqual(sbExpected.ToString(), _parser.moEDIFlow.ToString());
      }

      [TestMethod]
      public void CreateFormHeader_NotBALANC()
      {
        // These identity fields are read by `CreateFormHeader` to fill the declarant NAD and the
        // document ID.
        _parser.msClientID = "12345678900012";
        _parser.msNumAdherent = "7401";
        _parser.msClientName = "MR TOTO";
        _parser.msClientPostalCode = "01100";
        _parser.msClientTown = "VILLE DE CLOWN";
        _parser.msClientAddress = "RUE DES CLOWNS";
        _parser.msClientAddress2 = "";
        int iSegmentNumber;
        // `CreateFormHeader` returns the header text instead of appending it, and reports through
        // its out parameter how many segments it holds.
        var sHeader = _parser.CreateFormHeader("TOTO", "IDF", 1, out iSegmentNumber);
        var sbExpected = new StringBuilder();
        // The number 1 becomes the five-digit message reference "00001", and TOTO becomes the
        // message type.
        sbExpected.Append("UNH+00001+TOTO:D:00B:UN:FD" + _parser.miYear.ToString().Substring(2) + "01");
        // The document ID is the form name, the client ID and the date as yyyyMMdd joined by
        // underscores, for example TOTO_12345678900012_20240131. The RFF+AWR segment repeats this
        // ID further on.
        sbExpected.Append("'BGM+IDF:71:211+TOTO_12345678900012_" + _parser.moTreatmentDate.ToString("yyyyMMdd") + "'");
        sbExpected.Append(_parser.CreateDTM(_parser.moTreatmentDate, DTMTypes.CompleteDate, "242", null));
        sbExpected.Append(_parser.CreateRFF(CONST_ENTREPRISE_NAME, "AUM"));
        sbExpected.Append(_parser.CreateRFF(_parser.msApplicationName + "::" + _parser.msApplicationVersion + ":" + _parser.msClientType, "AUN"));
        sbExpected.Append(_parser.CreateRFF(CONST_ENTREPRISE_EDI_NUMBER, "AUO"));
        // The DT party keeps only the first nine characters of the client ID, so 12345678900012
        // becomes 123456789. The empty second address line still leaves a colon after the first
        // line, and the postal code comes last.
        sbExpected.Append("NAD+DT+123456789:100:107++MR TOTO+RUE DES CLOWNS:+VILLE DE CLOWN++01100");
        sbExpected.Append("'RFF+AWR:TOTO_12345678900012_" + _parser.moTreatmentDate.ToString("yyyyMMdd") + "'");
        sbExpected.Append(_parser.CreateRFF("BNC1", "ACD"));
        // Apostrophes sit at the start of some fragments and at the end of others. Only the
        // concatenated text matters, where each segment ends with exactly one apostrophe.
        sbExpected.Append("NAD+FR+12345678900012:100:107++ATD_EDI_TDFC:Association:ASSOGEST:::3+12 Rue des Exemples:BP 00000+Exempleville++00000'");
        sbExpected.Append("NAD+MS+12345678900012:100:107++Association:ASSOGEST+12 Rue des Exemples:BP 00000+Exempleville++00000");
        sbExpected.Append("'NAD+MR+3150502:100:268++ASSOGEST TRANSMIS+12 Rue des Exemples+Exempleville++00000");
        sbExpected.Append("'NAD+HP+32122458600024:100:107++OGA_EDI_TDFC:ASSOGEST::::3+12 Rue des Exemples:BP 00000+Exempleville++00000'");
        // Counting apostrophes in the expected text gives the number of segments, including those
        // produced by the `CreateDTM` and `CreateRFF` helpers, so the out value must equal the
        // number of terminators in the header.
        Assert.AreEqual(sbExpected.ToString().Count(m => m == '\''), iSegmentNumber);
        Assert.AreEqual(sbExpected.ToString(), sHeader);
      }

      [TestMethod]
      public void CreateFormGroupHeaderAndAddToFlow_BALANC()
      {
        // Same identity fixture as the TOTO case, so the two expected strings differ only in what
        // a BALANC header adds.
        _parser.msClientID = "12345678900012";
        _parser.msNumAdherent = "7401";
        _parser.msClientName = "MR TOTO";
        _parser.msClientPostalCode = "01100";
        _parser.msClientTown = "VILLE DE CLOWN";
        _parser.msClientAddress = "RUE DES CLOWNS";
        _parser.msClientAddress2 = "";
        int iSegmentNumber;
        // For BALANC, the header gains three things: "++AB" at the end of BGM, a CUX currency
        // segment after the three RFF segments, and a closing block of an RFF+ACD holding the
        // document ID plus three CCI/CAV pairs.
        var sHeader = _parser.CreateFormHeader("BALANC", "IAA", 1, out iSegmentNumber);
        var sbExpected = new StringBuilder();
        sbExpected.Append("UNH+00001+BALANC:D:00B:UN:FD" + _parser.miYear.ToString().Substring(2) + "01");
        sbExpected.Append("'BGM+IAA:71:211+BALANC_12345678900012_" + _parser.moTreatmentDate.ToString("yyyyMMdd") + "++AB'");
        sbExpected.Append(_parser.CreateDTM(_parser.moTreatmentDate, DTMTypes.CompleteDate, "242", null));
        sbExpected.Append(_parser.CreateRFF(CONST_ENTREPRISE_NAME, "AUM"));
        sbExpected.Append(_parser.CreateRFF(_parser.msApplicationName + "::" + _parser.msApplicationVersion + ":" + _parser.msClientType, "AUN"));
        sbExpected.Append(_parser.CreateRFF(CONST_ENTREPRISE_EDI_NUMBER, "AUO"));
        // The CUX segment is a fixed string with two EUR currency details, qualified 5 and 7.
        sbExpected.Append("CUX+7:EUR:5+7:EUR:7'");
        sbExpected.Append("NAD+DT+123456789:100:107++MR TOTO+RUE DES CLOWNS:+VILLE DE CLOWN++01100");
        sbExpected.Append("'RFF+AWR:BALANC_12345678900012_" + _parser.moTreatmentDate.ToString("yyyyMMdd") + "'");
        sbExpected.Append(_parser.CreateRFF("BNC1", "ACD"));
        sbExpected.Append("NAD+FR+12345678900012:100:107++ATD_EDI_TDFC:Association:ASSOGEST:::3+12 Rue des Exemples:BP 00000+Exempleville++00000'");
        sbExpected.Append("NAD+MS+12345678900012:100:107++Association:ASSOGEST+12 Rue des Exemples:BP 00000+Exempleville++00000");
        sbExpected.Append("'NAD+MR+3150502:100:268++ASSOGEST TRANSMIS+12 Rue des Exemples+Exempleville++00000");
        sbExpected.Append("'NAD+HP+32122458600024:100:107++OGA_EDI_TDFC:ASSOGEST::::3+12 Rue des Exemples:BP 00000+Exempleville++00000'");
        // This second ACD reference holds the BALANC document ID, whereas the earlier ACD
        // reference holds the fixed value BNC1.
        sbExpected.Append(_parser.CreateRFF("BALANC_12345678900012_" + _parser.moTreatmentDate.ToString("yyyyMMdd"), "ACD"));
        sbExpected.Append(_parser.CreateCCIAndCAV("SDB", "BRE", "AFC"));
        sbExpected.Append(_parser.CreateCCIAndCAV("MIG", "N2", "AFC"));
        sbExpected.Append(_parser.CreateCCIAndCAV("TMP", "5", "AFC"));
        // The segment count again covers every apostrophe in the expected text, including those
        // written by `CreateCCIAndCAV`.
        Assert.AreEqual(sbExpected.ToString().Count(m => m == '\''), iSegmentNumber);
        Assert.AreEqual(sbExpected.ToString(), sHeader);
      }

      [TestMethod]
      public void CreateGeneralFooterAndAddToFlow_AsExpected()
      {
        _parser.CreateGeneralFooterAndAddToFlow();
        // The UNZ control reference uses the same yyMMddHHmm value as the UNB built from
        // `moTreatmentDate`. The count of 2 is expected even though no group was written
        // beforehand in this test.
        Assert.AreEqual("UNZ+2+" + _parser.moTreatmentDate.ToString("yyMMddHHmm") + "'", _parser.moEDIFlow.ToString());
      }

      #region effectif


      /// <summary>
      /// Teste la correction de Create2035FormAndAddToFlow avec une définition null
      /// </summary>
      [TestMethod]
      [ExpectedException(typeof(ArgumentNullException))]
      public void Create2035FormAndAddToFlow_Null2035Definition()
      {
        _parser.Create2035FormAndAddToFlow(null, false);
      }

      /// <summary>
      /// Teste la correction de Create2035FormAndAddToFlow avec un élément ne comportant pas d'attribut NOM
      /// </summary>
      [TestMethod]
      [ExpectedException(typeof(ArgumentException))]
      public void Create2035FormAndAddToFlow_MissingNomAttribute()
      {
        //Prépare l'élément d2035
        var x2035 = new XElement("FEUILLE");
        _parser.Create2035FormAndAddToFlow(x2035, false);
      }

      /// <summary>
      /// Teste la correction de Create2035FormAndAddToFlow avec un élément ne comportant pas d'attribut 
      /// NOM_DFA
      /// </summary>
      [TestMethod]
      [ExpectedException(typeof(ArgumentException))]
      public void Create2035FormAndAddToFlow_MissingNomDFAAttribute()
      {
        //Prépare l'élément d2035
        var x2035 = new XElement("FEUILLE", new XAttribute("NOM", "2035"));
        // A FEUILLE that has a NOM but no NOM_DFA is rejected as well, so both attributes are
        // required before any output is produced.
        _parser.Create2035FormAndAddToFlow(x2035, false);
      }


      /// <summary>
      /// Teste la methode Create2035FormAndAddToFlow pour un form non existant dans le dico
      /// </summary>
      [TestMethod]
      public void Create2035FormAndAddToFlow_NotExistingFormInDFA()
      {
        // A form name that no formulaire in the DFA document carries is not an error: the method
        // returns zero segments.
        var x2035 = new XElement("FEUILLE",
          new XAttribute(CONST_DICO_FEUILLE_ATTRIBUTE_NOM_DFA, "2035--NOTEXISTS"),
          new XAttribute("NOM", "2035--NOTEXISTS")
          );

        //Appel la méthode
        Assert.AreEqual(0, _parser.Create2035FormAndAddToFlow(x2035, false));
      }

      /// <summary>
      /// Teste la methode Create2035FormAndAddToFlow pour un form ne comportant pas
      /// de groupe
      /// </summary>
      [TestMethod]
      public void Create2035FormAndAddToFlow_NoGroup()
      {
        //Prépare un élément 2035
        _parser.miCurrentSequence = 1;
        // Four field definitions without a repeat-group attribute, typed FTX, MOA, MOA and CCI, in
        // this document order.
        var el2035_EA = new XElement("CHAMP",
                                     new XAttribute("NOM", "EA"),
                                     new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_FTX)
          );
        var el2035_FG = new XElement("CHAMP",
                                     new XAttribute("NOM", "FG"),
                                     new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)
          );
        var el2035_FH = new XElement("CHAMP",
                                     new XAttribute("NOM", "FH"),
                                     new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)
          );
        var el2035_PD = new XElement("CHAMP",
                                     new XAttribute("NOM", "PD"),
                                     new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CCI)
          );
        var x2035 = new XElement("FEUILLE",
          new XAttribute("NOM", "2035"),
          new XAttribute(CONST_DICO_FEUILLE_ATTRIBUTE_NOM_DFA, "2035"),
          el2035_EA,
          el2035_FG,
          el2035_FH,
          el2035_PD
          );
        // Looks up the formulaire whose idFormulaire is 2035 under the files node of the parser's
        // current DFA document. The test therefore expects that document to contain a 2035 form.
        var formNode = _parser.moDFADocument.Root
          .Elements().FirstOrDefault(m => m.Name.LocalName == CONST_DFA_FILES_NODE_NAME)
          .Elements().FirstOrDefault(m => m.HasAttributes && m.Attribute("idFormulaire").Value == "2035");

        //Mise en place du context
        _parser.msCurrentForm = "2035";
        var resultat = 0;
        // The reference pass inserts each field on its own, in dictionary order, and sums the
        // segment counts those calls return.
        resultat += _parser.InsertDFAIntoEDI(formNode, el2035_EA, "2035", 0, 0);
        resultat += _parser.InsertDFAIntoEDI(formNode, el2035_FG, "2035", 0, 0);
        resultat += _parser.InsertDFAIntoEDI(formNode, el2035_FH, "2035", 0, 0);
        resultat += _parser.InsertDFAIntoEDI(formNode, el2035_PD, "2035", 0, 0);
        // Keeps the reference output and starts a fresh flow, so the builder's output can be
        // compared with it on its own.
        var ediFlowSaved = _parser.moEDIFlow.ToString();
        _parser.moEDIFlow = new StringBuilder();
        //Appel la méthode

        _parser.miCurrentSequence = 1;
        Assert.AreEqual(resultat, _parser.Create2035FormAndAddToFlow(x2035, false));
        Assert.AreEqual(ediFlowSaved, _parser.moEDIFlow.ToString());
      }

      /// <summary>
      /// Teste la methode Create2035FormAndAddToFlow pour un form comportant un groupe
      /// répetitif
      /// </summary>
      [TestMethod]
      public void Create2035FormAndAddToFlow_WithGroup()
      {
        //Prépare un élément 2035
        _parser.miCurrentSequence = 1;
        // Nine field definitions that all belong to repeat group "A", mixing FTX, DTM, MOA, PCD
        // and CCI types.
        var el2035U_BA = new XElement("CHAMP"
                                      , new XAttribute("NOM", "BA")
                                      , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_FTX)
                                      , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A")
          );
        var el2035U_BK = new XElement("CHAMP"
                                      , new XAttribute("NOM", "BK")
                                      , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_DTM)
                                      , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A")
          );
        var el2035U_BU = new XElement("CHAMP"
                                      , new XAttribute("NOM", "BU")
                                      , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)
                                      , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A")
          );
        var el2035U_CD = new XElement("CHAMP"
                                      , new XAttribute("NOM", "CD")
                                      , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)
                                      , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A")
          );
        var el2035U_CN = new XElement("CHAMP"
                                      , new XAttribute("NOM", "CN")
                                      , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)
                                      , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A")
          );
        var el2035U_CX = new XElement("CHAMP"
                                      , new XAttribute("NOM", "CX")
                                      , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_PCD)
                                      , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A")
          );
        var el2035U_KC = new XElement("CHAMP"
                                      , new XAttribute("NOM", "KC")
                                      , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_CCI)
                                      , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A")
          );
        var el2035U_DG = new XElement("CHAMP"
                                      , new XAttribute("NOM", "DG")
                                      , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)
                                      , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A")
          );
        var el2035U_DR = new XElement("CHAMP"
                                      , new XAttribute("NOM", "DR")
                                      , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)
                                      , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "A")
          );
        var x2035 = new XElement("FEUILLE"
                                 , new XAttribute("NOM", "2035SUITE")
                                 , new XAttribute(CONST_DICO_FEUILLE_ATTRIBUTE_NOM_DFA, "2035S")
                                 , el2035U_BA
                                 , el2035U_BK
                                 , el2035U_BU
                                 , el2035U_CD
                                 , el2035U_CN
                                 , el2035U_CX
                                 , el2035U_KC
                                 , el2035U_DG
                                 , el2035U_DR
          );
        _parser.moEDIFlow = new StringBuilder();
        _parser.miCurrentSequence = 1;
        // Only asserts that at least one segment was produced and that the flow text exists, not
        // its exact content.
        Assert.IsTrue(_parser.Create2035FormAndAddToFlow(x2035, false) >= 1);
        Assert.IsNotNull(_parser.moEDIFlow.ToString());
      }

      /// <summary>
      /// Teste la methode Create2035FormAndAddToFlow pour un groupe répétitif fait d'un seul champ
      /// NAD : un SEQ/IND/NAD par répétition, avec les valeurs de cette répétition
      /// </summary>
      [TestMethod]
      public void Create2035FormAndAddToFlow_WithNADGroup()
      {
        // A single NAD field forms repeat group "N". Its child elements name the zone suffixes to
        // read: AA1 for the ID, AA4 for the recipient name, AA7 for the first address line and AA9
        // for the town.
        var x2035 = new XElement("FEUILLE"
                                 , new XAttribute("NOM", "2035B")
                                 , new XAttribute(CONST_DICO_FEUILLE_ATTRIBUTE_NOM_DFA, "2035B")
                                 , new XElement("CHAMP"
                                                , new XAttribute("NOM", "AA")
                                                , new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_NAD)
                                                , new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "N")
                                                , new XElement("NAD_ID", new XAttribute("IDVALUE", "AA1"))
                                                , new XElement("NAD_RECIPIENT", new XAttribute("RECIPIENTNAME", "AA4"))
                                                , new XElement("NAD_ADDRESS", new XAttribute("ADDRESS1", "AA7"), new XAttribute("TOWN", "AA9")))
          );
        // Zones <prefix>AA1, AA4, AA7 and AA9 under indiceRepetition 1 and 2.
        string[] asSuffixes = { "AA1", "AA4", "AA7", "AA9" };
        // Row i holds the values of repetition i + 1, in the same order as the suffixes.
        string[,] asValues = { { "111", "DUPONT", "1 rue des Lilas", "Paris" }, { "222", "MARTIN", "2 rue des Roses", "Lyon" } };
        var oForm = new XElement("formulaire", new XAttribute("idFormulaire", "2035B"));
        // Builds one zone per repetition and suffix, coded as the form name plus the suffix. For
        // example, i = 1 and j = 2 gives code 2035BAA7 with value "2 rue des Roses" and repetition
        // 2.
        for (int i = 0; i < 2; i++)
          for (int j = 0; j < asSuffixes.Length; j++)
            oForm.Add(new XElement(CONST_DFA_ZONE, new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "2035B" + asSuffixes[j]), new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, asValues[i, j]), new XAttribute(CONST_DFA_ATTRIBUTE_REPETITION, i + 1)));
        // Replaces the DFA document with a minimal one that holds only this form under the files
        // node.
        _parser.moDFADocument = new XDocument(new XElement("dfa", new XElement(CONST_DFA_FILES_NODE_NAME, oForm)));
        _parser.moEDIFlow = new StringBuilder();
        _parser.miCurrentSequence = 1;
        _parser.Create2035FormAndAddToFlow(x2035, false);
        var sActual = _parser.moEDIFlow.ToString();

        // The expected flow: SEQ/IND with the repetition index, then the NAD of that repetition.
        _parser.moEDIFlow = new StringBuilder();
        // Restarts the sequence so the expected flow is built from the same counter value as the
        // actual run.
        _parser.miCurrentSequence = 1;
        for (int i = 0; i < 2; i++)
        {
          // `CreateSEQAndIND` writes to `moEDIFlow` itself, while `CreateNAD` returns its text to
          // be appended. The pair is emitted once per repetition with index i + 1.
          _parser.CreateSEQAndIND("AA", TYPE_NAD, i + 1, 0);
          // The expected NAD carries the zone values of this repetition, plus the ID type
          // `CONST_STANDARD_FIELD_TYPE` and code "100". The form builder must therefore add these
          // two values itself, since the dictionary entry does not contain them.
          _parser.moEDIFlow.Append(_parser.CreateNAD(new NAD_ID { IDValue = asValues[i, 0], IDType = CONST_STANDARD_FIELD_TYPE, IDTypeCode = "100" },
                                                     new NAD_RECIPIENT { RecipientName = asValues[i, 1] },
                                                     new NAD_ADDRESS { Address1 = asValues[i, 2], Town = asValues[i, 3] }));
        }
        // Both repetitions must appear in order, each with its own values, and not one merged NAD.
        Assert.AreEqual(_parser.moEDIFlow.ToString(), sActual);
      }
      #endregion

      #region balance

      /// <summary>
      /// Tester CreateEQNValues avec des infos DFA null
      /// </summary>
      [TestMethod]
      public void CreateEQNValues_NullDFAInfos()
      {
        // The return value is a segment count, so zero means the method produced no segment for a
        // null DFA form.
        Assert.AreEqual(0, _parser.CreateEQNValues(null, new XElement("Toto"), "BAL"));
      }


      /// <summary>
      /// Tester CreateEQNValues avec un élément maître null
      /// </summary>
      [TestMethod]
      public void CreateEQNValues_NullMasterElement()
      {
        Assert.AreEqual(0, _parser.CreateEQNValues(new XElement("Toto"), null, "BAL"));
      }

      /// <summary>
      /// Tester CreateEQNValues avec un élément maître incohérent
      /// </summary>
      [TestMethod]
      public void CreateEQNValues_InconsistenMasterElement()
      {
        // A master element with neither the EQN type nor child fields also yields zero segments.
        Assert.AreEqual(0, _parser.CreateEQNValues(new XElement("Toto"), new XElement("Toto"), "BAL"));
      }

      /// <summary>
      /// Tester CreateEQNValues avec un enfant sans attribut NOM
      /// </summary>
      [TestMethod]
      public void CreateEQNValues_ChildWithoutAttributes()
      {
        // The only child field has a type but no NOM.
        var masterElement = new XElement("CHAMP",
          new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_EQN),
          new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "B"),
          new XElement("CHAMP", new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA))
          );

        var dfaInfos = new XElement("formulaire",
          new XAttribute("idFormulaire", "BALANCE"),
          new XElement(CONST_DFA_ZONE,
            new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BAL520T"),
            new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "15000")
            )
          );

        //Appel la méthode
        Assert.AreEqual(0, _parser.CreateEQNValues(dfaInfos, masterElement, "BAL"));
      }

      /// <summary>
      /// Tester CreateEQNValues avec un fonctionnement attendu
      /// </summary>
      [TestMethod]
      public void CreateEQNValues_AsExpected()
      {
        // Two MOA children named 520 and 521. Each one is matched to a zone whose code is the
        // prefix, then the NOM, then "T", for example BAL + 520 + T = BAL520T.
        var masterElement = new XElement("CHAMP",
          new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_EQN),
          new XAttribute(CONST_DICO_CHAMP_GRP_REPET, "B"),
          new XElement("CHAMP", new XAttribute("NOM", "520"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA)),
          new XElement("CHAMP", new XAttribute("NOM", "521"), new XAttribute(CONST_DICO_CHAMP_TYPE, TYPE_MOA))
          );

        var dfaInfos = new XElement("formulaire",
          new XAttribute("idFormulaire", "BALANCE"),
          new XElement(CONST_DFA_ZONE,
            new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BAL520T"),
            new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "15000")
            ),
          new XElement(CONST_DFA_ZONE,
            new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "BAL521T"),
            new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "15000")
            )
          );
        //Appel la méthode
        _parser.miCurrentSequence = 100;
        // Three segments are expected: one EQN followed by one MOA for each child that has a
        // matching zone.
        var iSegmentNumber = _parser.CreateEQNValues(dfaInfos, masterElement, "BAL");
        Assert.AreEqual(3, iSegmentNumber);
        // Each MOA carries the field name, the zone value, EUR and 5. Its last component goes from
        // 29 to 30 between the two segments.
        Assert.AreEqual("EQN+99:11'" + "MOA+520:15000:EUR:5:29'" + "MOA+521:15000:EUR:5:30'",
                        _parser.moEDIFlow.ToString());

        // A zone prefix holding a "T", such as "TVA", is stripped from the start only.
        _parser.moEDIFlow.Clear();
        // This form has only the TVA520T zone, so only child 520 finds a value and child 521 is
        // left out.
        dfaInfos = new XElement("formulaire",
          new XElement(CONST_DFA_ZONE,
            new XAttribute(CONST_DFA_ATTRIBUTE_CODE, "TVA520T"),
            new XAttribute(CONST_DFA_ATTRIBUTE_VALUE, "15000")
            )
          );
        // The count is 2 (EQN plus one MOA). The output repeats EQN+99:11' and the qualifier 29
        // from the first call, even though `miCurrentSequence` is not set again before this call.
        Assert.AreEqual(2, _parser.CreateEQNValues(dfaInfos, masterElement, "TVA"));
        Assert.AreEqual("EQN+99:11'" + "MOA+520:15000:EUR:5:29'", _parser.moEDIFlow.ToString());
      }

      /// <summary>
      /// Tester CreateEQN dans le cas normal
      /// </summary>
      [TestMethod]
      public void CreateEQN_AsExpected()
      {
        // With the sequence at 100, `CreateEQN` returns the same EQN text that `CreateEQNValues`
        // wrote above. It returns the segment instead of appending it to the flow.
        _parser.miCurrentSequence = 100;
        Assert.AreEqual("EQN+99:11'", _parser.CreateEQN());
      }
      #endregion
    }
  }
}
