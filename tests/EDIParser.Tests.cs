/*
 * Unit tests for EDIParser, nested inside it so they can read and set its private members and call
 * its private methods directly. One parser is built once for the class from Test.dfa and the year
 * 2014. Before each test the text of moEDIFlow, the DFA document and the dictionary are captured,
 * and after each test they are put back, so tests that overwrite them on the shared parser do not
 * leak into the next one. Tests that need an untouched state build their own parser instead. The
 * groups cover constructor argument checks, DFA and dictionary loading, saving under lock and
 * history-folder conditions, the shape of a full generated file, and the defaults read from the
 * DFA header.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        #region Classe de test

        [ExcludeFromCodeCoverage]
        [TestClass]
        public partial class Tests
        {
            #region Variables privées

            /// <summary>
            /// Shared by every test in the class. A test that changes a member TestTearDown does
            /// not restore must put it back itself, as the LoadDFA and LoadDictionnary tests do.
            /// </summary>
            private static EDIParser _parser;
            /// <summary>
            /// Only references are saved here, so a test that edits this XDocument in place instead
            /// of replacing it would not be undone.
            /// </summary>
            private XDocument _oDFADoc;
            private XDocument _oDictionnaryDoc;
            /// <summary>
            /// Kept as text rather than as the StringBuilder reference, because a test that appends
            /// to moEDIFlow would otherwise change the snapshot as well.
            /// </summary>
            private String _msTempData;

            #endregion

            #region Méthode d'initialisation (privées)

            /// <summary>
            /// Runs once for the class. It requires Test.dfa under ./EDI/TestFiles and a dictionary
            /// for 2014 under ./EDI/Dictionnaire, relative to the test run directory.
            /// </summary>
            [ClassInitialize]
            public static void Setup(TestContext context)
            {
                _parser = new EDIParser("./EDI/TestFiles/Test.dfa", 2014);
            }

            [TestInitialize]
            public void TestSetup()
            {
                _msTempData = _parser.moEDIFlow.ToString();
                _oDFADoc = _parser.moDFADocument;
                _oDictionnaryDoc = _parser.moCurrentDictionnary;
                // Le fichier temporaire de résultat doit obligatoirement être supprimé avant les tests (pose problème seulement s'il n'est pas supprimé lors de la méthode de test...)
                if (File.Exists("./Result_tmp.edi"))
                {
                    File.Delete("./Result_tmp.edi");
                }
            }

            [TestCleanup]
            public void TestTearDown()
            {
                // A new StringBuilder is built from the saved text so the restored flow shares no
                // buffer with anything a test still holds.
                _parser.moEDIFlow = new StringBuilder(_msTempData);
                _parser.moDFADocument = _oDFADoc;
                _parser.moCurrentDictionnary = _oDictionnaryDoc;
                // Removes the plain file that BlockHistoFolder puts where the history folder goes.
                if (File.Exists(CONST_HISTO_FOLDER_NAME))
                    File.Delete(CONST_HISTO_FOLDER_NAME);
            }

            /// <summary>
            /// Puts a plain file named EDI_Histo where SaveEDIFile creates its history folder, so
            /// that moving an existing output file there fails on every system.
            /// </summary>
            private static void BlockHistoFolder()
            {
                // A real directory left by an earlier save must go first, recursively, or creating
                // a file under the same name would fail.
                if (Directory.Exists(CONST_HISTO_FOLDER_NAME))
                    Directory.Delete(CONST_HISTO_FOLDER_NAME, true);
                // Close releases the handle at once, so only the name stays occupied.
                File.Create(CONST_HISTO_FOLDER_NAME).Close();
            }

            [ClassCleanup]
            public static void TearDown()
            {
                // Removes the log files that the parser writes beside the test DFA files.
                String[] lFiles = Directory.GetFiles(Path.Combine(".", "EDI", "TestFiles"), "*-log.txt");

                if (lFiles != null && lFiles.Length > 0)
                {
                    foreach (String sFile in lFiles)
                    {
                        File.Delete(sFile);
                    }
                }
            }

            #endregion

            #region Méthodes de test pour les constructeurs

            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void Constructor_NoDFAPath()
            {
                new EDIParser(String.Empty, 2014);
            }

            [TestMethod]
            [ExpectedException(typeof(ArgumentException))]
            public void Constructor_NotExistDFAPath()
            {
                new EDIParser("./EDI/TestFiles/Test_INEXISTANT.dfa", 2014);
            }

            [TestMethod]
            [ExpectedException(typeof(ArgumentException))]
            public void Constructor_SuperiorYear()
            {
                new EDIParser("./EDI/TestFiles/Test.dfa", 2100);
            }

            [TestMethod]
            [ExpectedException(typeof(ArgumentException))]
            public void Constructor_NegativeYear()
            {
                new EDIParser("./EDI/TestFiles/Test.dfa", -15);
            }

            [TestMethod]
            [ExpectedException(typeof(FileLoadException))]
            public void Constructor_WrongDFA()
            {
                new EDIParser("./EDI/TestFiles/WrongDFA.dfa", 2014);
            }

            [TestMethod]
            [ExpectedException(typeof(FileLoadException))]
            public void Constructor_WrongDictionary()
            {
                new EDIParser("./EDI/TestFiles/Test.dfa", 2012);
            }

            [TestMethod]
            public void Constructor_AsExpected()
            {
                EDIParser parser = new EDIParser("./EDI/TestFiles/Test.dfa", 2014);

                Assert.AreEqual("./EDI/TestFiles/Test.dfa", parser.msDFAPath);
                Assert.AreEqual(2014, parser.miYear);

                Assert.IsNotNull(parser.moCurrentDictionnary);
                // The counter starts at 1. CreateSEQ and CreateLIN each use the current value and
                // then increment it.
                Assert.AreEqual(1, parser.miCurrentSequence);

                Assert.IsNotNull(parser.moEDIFlow);
                Assert.IsTrue(String.IsNullOrWhiteSpace(parser.moEDIFlow.ToString()));

                Assert.IsNotNull(parser.moLogger);
                // Only an upper bound is checked, since the test cannot know the exact moment the
                // parser took.
                Assert.IsTrue(DateTime.Now >= parser.moTreatmentDate);

                Assert.IsNotNull(parser.moFormOccurence);

                // The logger writes beside the DFA file, which is why ClassCleanup looks for log
                // files in ./EDI/TestFiles.
                Assert.AreEqual("./EDI/TestFiles", parser.moLogger.FichierRepertoire);
            }

            #endregion

            #region Méthodes de test pour LoadDFA()

            [TestMethod]
            public void LoadDFA_BadFileData()
            {
                // The path is swapped on the shared parser and restored by hand, because
                // TestTearDown restores only the flow, the DFA document and the dictionary.
                String sTemp = _parser.msDFAPath;
                _parser.msDFAPath = "./EDI/TestFiles/WrongDFA.dfa";
                
                // The constructor test expects FileLoadException for this same file, while LoadDFA
                // itself only reports failure by returning false.
                Assert.IsFalse(_parser.LoadDFA());

                _parser.msDFAPath = sTemp;
            }

            [TestMethod]
            public void LoadDFA_WithSpecChars()
            {
                // Copies the valid DFA under a name with a non-ASCII character, to check that such
                // paths load.
                File.Copy("./EDI/TestFiles/Test.dfa", "./EDI/TestFiles/Testõ.dfa");

                EDIParser parser = new EDIParser("./EDI/TestFiles/Testõ.dfa", 2014);

                Assert.IsTrue(parser.LoadDFA());

                File.Delete("./EDI/TestFiles/Testõ.dfa");
            }

            [TestMethod]
            public void LoadDFA_AsExpected()
            {
                EDIParser parser = new EDIParser("./EDI/TestFiles/Test.dfa", 2014);

                Assert.IsTrue(parser.LoadDFA());
            }

            #endregion

            #region Méthodes de test pour LoadDictionnary()

            [TestMethod]
            public void LoadDictionnary_NoDictionnaryForThisYear()
            {
                Int32 iYear = _parser.miYear;

                _parser.miYear = 2013; // Available year is 2014

                Assert.IsFalse(_parser.LoadDictionnary());

                // Restored by hand for the same reason as msDFAPath in LoadDFA_BadFileData.
                _parser.miYear = iYear;
            }

            [TestMethod]
            public void LoadDictionnary_AsExpected()
            {
                EDIParser parser = new EDIParser("./EDI/TestFiles/Test.dfa", 2014);

                Assert.IsTrue(parser.LoadDictionnary());
            }

            #endregion

            #region Méthodes de test pour SaveEDIFile()

            [TestMethod]
            [ExpectedException(typeof(ArgumentNullException))]
            public void SaveEDIFile_EmptyPath()
            {
                _parser.SaveEDIFile(String.Empty);
            }

            [TestMethod]
            [ExpectedException(typeof(ArgumentException))]
            public void SaveEDIFile_NoValidPath()
            {
                // A path under folders that do not exist is expected to give ArgumentException
                // rather than an IO exception.
                _parser.SaveEDIFile(@"/NOTEXISTINGPATH/NOTANYMORENOW/STOPIT/DUMMY/DEV");
            }

            [TestMethod]
            public void SaveEDIFile_AsExpected()
            {
                // Only the file's presence is checked, so whatever the shared flow holds, even
                // nothing, is enough.
                _parser.SaveEDIFile("./Result_tmp.edi");

                Assert.IsTrue(File.Exists("./Result_tmp.edi"));

                File.Delete("./Result_tmp.edi");
            }

            [TestMethod]
            public void SaveEDIFile_LockedFile()
            {
                // The target file is held open and cannot be moved to the history folder, so the
                // save must fall back to the "_1" suffixed name and leave the locked file empty.
                BlockHistoFolder();
                // File.Create keeps the stream open for the whole using block, so the target stays
                // held while the save runs.
                using (FileStream oStream = System.IO.File.Create("./Result_tmp2.edi"))
                {
                    _parser.SaveEDIFile("./Result_tmp2.edi");

                    Assert.IsTrue(File.Exists("./Result_tmp2.edi"));
                    Assert.IsTrue(File.Exists("./Result_tmp2_1.edi"));
                    // A zero length shows that nothing was written into the held target.
                    Assert.IsTrue(oStream.Length == 0);
                }
                File.Delete("./Result_tmp2.edi");
                File.Delete("./Result_tmp2_1.edi");
            }

            [TestMethod]
            [ExpectedException(typeof(IOException))]
            public void SaveEDIFile_LockedFile_LockedBackupFile()
            {
                try
                {
                    // Both the target and its "_1" fallback are held open, and the target cannot be
                    // moved to the history folder, so the save is expected to fail with an
                    // IOException. Cleanup happens in the catch block, after the streams have been
                    // disposed.
                    BlockHistoFolder();
                    using (FileStream oStream = System.IO.File.Create("./Result_tmp2.edi"))
                    using (FileStream oStreamBackup = System.IO.File.Create("./Result_tmp2_1.edi"))
                    {
                        // ExpectedException makes the test pass only if the IOException escapes
                        // this call, so the asserts below are reached only in the case that fails
                        // the test.
                        _parser.SaveEDIFile("./Result_tmp2.edi");

                        Assert.IsTrue(File.Exists("./Result_tmp2.edi"));
                        Assert.IsTrue(File.Exists("./Result_tmp2_1.edi"));
                        Assert.IsTrue(oStream.Length == 0);
                    }
                }
                catch
                {
                    File.Delete("./Result_tmp2.edi");
                    File.Delete("./Result_tmp2_1.edi");
                    // Rethrowing after cleanup keeps the IOException visible to ExpectedException.
                    throw;
                }
            }

            [TestMethod]
            public void SaveEDIFile_AlreadyExists()
            {
                // Closed at once so the empty file is not held open during the save.
                File.Create("./Result_tmp.edi").Close();

                _parser.SaveEDIFile("./Result_tmp.edi");

                Assert.IsTrue(File.Exists("./Result_tmp.edi"));
                // Exactly one .edi file in the working folder means the earlier file did not stay
                // beside a new "_1" copy. This relies on TestTearDown having removed any EDI_Histo
                // file left by BlockHistoFolder.
                Assert.AreEqual(1, Directory.GetFiles(".", "*.edi").Length);

                // Suppression des fichiers générés
                Directory.GetFiles(".", "*.edi").ToList().ForEach(m => File.Delete(m));
            }

            #endregion

            #region Méthodes de test CreateEDIFromDFA

            [TestMethod]
            public void CreateEDIFromDFA_AsExpected()
            {
                // A fresh parser is used so that the flow and the sequence numbers start from the
                // constructor's state, not from whatever earlier tests left.
                EDIParser parser = new EDIParser("./EDI/TestFiles/Test.dfa", 2014);

                parser.CreateEDIFromDFA("./EDI/TestFiles/Result_tmp.edi");

                Assert.IsTrue(System.IO.File.Exists("./EDI/TestFiles/Result_tmp.edi"));
                Assert.IsFalse(String.IsNullOrWhiteSpace(System.IO.File.ReadAllText("./EDI/TestFiles/Result_tmp.edi")));
                // The saved file must hold exactly the text accumulated in moEDIFlow.
                Assert.AreEqual(System.IO.File.ReadAllText("./EDI/TestFiles/Result_tmp.edi"), parser.moEDIFlow.ToString());

                // The file begins with the UNA/UNB header, holds one UNG…UNE message per message
                // group of the dictionary, with the segments of Test.dfa's forms, and ends with UNZ.
                String sEDI = System.IO.File.ReadAllText("./EDI/TestFiles/Result_tmp.edi");
                StringAssert.StartsWith(sEDI, CONST_STANDARD_UNA_HEADER + "'UNB+UNOL:3+12345678900012:5:I+3150502:146+");
                // Distinct matters: several FEUILLE elements can share a group name yet still give
                // a single UNG block.
                var lsGroupNames = parser.moCurrentDictionnary.Descendants("FEUILLE").Select(m => m.Attribute(CONST_DICO_FEUILLE_GROUP_NAME_ATTRIBUTE).Value).Distinct().ToList();
                // The lazy .*? ends each match at the nearest UNE, so consecutive groups are
                // counted one by one. A greedy pattern would merge them into one match.
                Assert.AreEqual(lsGroupNames.Count, Regex.Matches(sEDI, @"'UNG\+.*?'UNE\+").Count);
                lsGroupNames.ForEach(sGroupName => StringAssert.Contains(sEDI, "'UNG+" + sGroupName + "+"));
                StringAssert.Contains(sEDI, parser.CreateFTX("Medecin generaliste"));
                // CreateIND builds its value from msCurrentForm, so the form that holds the BA
                // field must be set first. With 2035SUITE, year 2014, occurrence 0 and index 2,
                // the value is "2035SUITE " padded to 10, then "14", "0000", "0002", then BA and
                // the FTX type.
                parser.msCurrentForm = "2035SUITE";
                StringAssert.Contains(sEDI, parser.CreateIND("BA", TYPE_FTX, 2, 0) + parser.CreateFTX("Vehicule"));
                // UNZ must close the file, with the count 2 and a ten-digit reference.
                StringAssert.Matches(sEDI, new Regex(@"'UNZ\+2\+\d{10}'$"));

                System.IO.File.Delete("./EDI/TestFiles/Result_tmp.edi");
            }

            #endregion

            #region Méthodes de test RetrieveInformationsFromDFAHeader()

            /// <summary>
            /// An empty root element checks every default at once. TestTearDown restores
            /// moDFADocument, but the header fields set here stay on the shared parser.
            /// </summary>
            [TestMethod]
            public void RetrieveInformationsFromDFAHeader_NoID_AndNoApplication()
            {
                // Arrange
                _parser.moDFADocument = new XDocument(new XElement("racine"));

                // Act
                _parser.RetrieveInformationsFromDFAHeader();

                // Assert
                Assert.AreEqual(String.Concat(Enumerable.Repeat<String>("1", 14)), _parser.msClientID);
                Assert.IsTrue(String.IsNullOrWhiteSpace(_parser.msNumAdherent));
                Assert.AreEqual(CONST_APPLICATION_DEFAULT_NAME, _parser.msApplicationName);
                Assert.AreEqual("5", _parser.msApplicationVersion);
                Assert.AreEqual("E", _parser.msClientType);
            }

            /// <summary>
            /// The identification values are copied as given, while the application fields still
            /// take their defaults.
            /// </summary>
            [TestMethod]
            public void RetrieveInformationsFromDFAHeader_ID_NoApplication()
            {
                //Arrange
                _parser.moDFADocument = new XDocument(
                    new XElement("racine", 
                       new XElement(CONST_DFA_ELEMENT_IDENTIFICATION, 
                           new XAttribute(CONST_DFA_ATTRIBUTE_SIRET, "12345678910123"), 
                           new XAttribute(CONST_DFA_ATTRIBUTE_NUM_ADHERENT, "1234")
                           )
                       )
                    );

                //Act
                _parser.RetrieveInformationsFromDFAHeader();

                //Assert
                Assert.AreEqual("12345678910123", _parser.msClientID);
                Assert.AreEqual("1234", _parser.msNumAdherent);
                Assert.AreEqual(CONST_APPLICATION_DEFAULT_NAME, _parser.msApplicationName);
                Assert.AreEqual("5", _parser.msApplicationVersion);
                Assert.AreEqual("E", _parser.msClientType);
            }

            /// <summary>
            /// The mirror case: the application values come from the element, while the
            /// identification defaults still apply.
            /// </summary>
            [TestMethod]
            public void RetrieveInformationsFromDFAHeader_NoId_Application()
            {
                //Arrange
                _parser.moDFADocument = new XDocument(
                    new XElement("racine",
                       new XElement(CONST_DFA_ELEMENT_APPLICATION,
                           new XAttribute(CONST_DFA_LOGICIEL_NOM, "TOTO"),
                           new XAttribute(CONST_DFA_LOGICIEL_VERSION, "12.23"),
                           new XAttribute(CONST_DFA_TYPE_CLIENT, "A")
                           )
                       )
                    );

                //Act
                _parser.RetrieveInformationsFromDFAHeader();

                //Assert
                Assert.AreEqual(String.Concat(Enumerable.Repeat<String>("1", 14)), _parser.msClientID);
                Assert.IsTrue(String.IsNullOrWhiteSpace(_parser.msNumAdherent));
                Assert.AreEqual("TOTO", _parser.msApplicationName);
                Assert.AreEqual("12.23", _parser.msApplicationVersion);
                Assert.AreEqual("A", _parser.msClientType);
            }

            #endregion
        }

        #endregion
    }
}
