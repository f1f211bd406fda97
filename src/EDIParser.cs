/*
 * Converts a DFA return, stored as XML, into a segmented EDI interchange of the UN/EDIFACT kind
 * written as text. The constructor checks the path and the year, then loads the DFA and a yearly
 * correspondence dictionary and copies the DFA header details into fields. CreateEDIFromDFA
 * rebuilds those fields, clears the shared moEDIFlow buffer, appends the general header, the body
 * and the general footer in that order, and only then writes the buffer to disk. The body walks
 * the dictionary's FEUILLE sheets grouped by their GROUP attribute, opening and closing message
 * and form groups and counting segments for their footers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BoiteOutils;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {

        #region Constants

        /// <summary>
        /// Separators used by the segment templates below: '+' sits between data elements, ':'
        /// between components inside one element, and the apostrophe closes each segment.
        /// </summary>
        public const string CONST_STANDARD_GROUP_SEPARATOR = "+";
        public const string CONST_STANDARD_INSIDE_GROUP_SEPARATOR = ":";
        public const string CONST_STANDARD_BLOCK_SEPARATOR = "'";
        public const string CONST_STANDARD_FIELD_TYPE = "ZZZ";
        /// <summary>
        /// The UNA service string is written first in the interchange. Its sixth character, the
        /// segment terminator, is not in this constant: the UNB template in
        /// CreateGeneralHeaderAndAddToFlow starts with the apostrophe that completes it.
        /// </summary>
        public const string CONST_STANDARD_UNA_HEADER = "UNA:+,? ";
        public const string CONST_STANDARD_CURRENCY_EURO = "EUR";
        public const string CONST_STANDARD_COUNTRY = "FR";
        public const string CONST_STANDARD_TELEPHONE_CODE = "TE";
        public const string CONST_STANDARD_EMAIL_CODE = "EM";
        public const string CONST_STANDARD_CAV_CODE = "211";
        public const string CONST_STANDARD_CUX_CODE = "3";
        /// <summary>
        /// Name of the placeholder that receives a field's own value, written [VALUE] in most
        /// DEFINITION_ templates; CUX, CTA, UNE, UNZ and CPT V2 have no such slot.
        /// </summary>
        public const string CONST_VALUE_TAG = "VALUE";
        /// <summary>
        /// Names read from the DFA XML. The liasse child of the DFA root holds elements that carry
        /// an idFormulaire attribute, which the CVA check in CreateBodyAndAddToFlow inspects.
        /// </summary>
        public const string CONST_DFA_FILES_NODE_NAME = "liasse";
        public const string CONST_DFA_ZONE = "zone";
        public const string CONST_DFA_ATTRIBUTE_CODE = "codeZone";
        public const string CONST_DFA_ATTRIBUTE_VALUE = "valeur";
        public const string CONST_DFA_ATTRIBUTE_REPETITION = "indiceRepetition";
        public const string CONST_DFA_ATTRIBUTE_CODE_MATCHING = "NOM";
        public const string CONST_STANDARD_MASK_DOUBLE = "0.00";
        public const string CONST_ATTRIBUTE_EXPORT_ZERO = "EXPORTZERO";
        public const string CONST_STANDARD_CCI_TYPE = "TBX";
        public const string CONST_DICO_CHAMP_TYPE = "TYPE";
        public const string CONST_DICO_CHAMP_NOM = "NOM";
        public const string CONST_DICO_CHAMP_GRP_REPET = "GROUPEREPETITION";
        /// <summary>
        /// FEUILLE attributes read in CreateBodyAndAddToFlow. GROUP decides which sheets share a
        /// form, GROUPNAME orders the groups and marks message boundaries, BGMNAME goes to the form
        /// header, and EDIVERSION equal to "2" selects the V2 path.
        /// </summary>
        public const string CONST_DICO_FEUILLE_GROUP_ATTRIBUTE = "GROUP";
        public const string CONST_DICO_FEUILLE_ATTRIBUTE_NOM_DFA = "NOMDFA";
        public const string CONST_DICO_FEUILLE_GROUP_NAME_ATTRIBUTE = "GROUPNAME";
        public const string CONST_DICO_FEUILLE_EDI_VERSION_ATTRIBUTE = "EDIVERSION";
        public const string CONST_DICO_FEUILLE_DFA_FORM_NAME = "DFAFORMNAME";
        public const string CONST_DICO_CHAMP_DFA_NAME = "DFANAME";
        public const string CONST_DICO_CHAMP_DYNAMIC_FLAG = "DYNAMIC";
        public const string CONST_DICO_CHAMP_DYNAMIC_MASK = "DYNAMIC_MASK";
        public const string CONST_DICO_CHAMP_DYNAMIC_VARS = "DYNAMIC_VARS";
        public const string CONST_DICO_FEUILLE_ATTRIBUTE_BGM = "BGMNAME";
        /// <summary>
        /// Element and attribute names of the DFA header, read by
        /// RetrieveInformationsFromDFAHeader; element names are matched on their local name only.
        /// </summary>
        public const string CONST_DFA_ELEMENT_IDENTIFICATION = "identification";
        public const string CONST_DFA_ELEMENT_APPLICATION = "logiciel";
        public const string CONST_DFA_ATTRIBUTE_SIRET = "siretAdherent";
        public const string CONST_DFA_ATTRIBUTE_NUM_ADHERENT = "numeroAdherent";
        public const string CONST_DFA_ATTRIBUTE_START_PERIOD = "dateDebutExercice";
        public const string CONST_DFA_ATTRIBUTE_END_PERIOD = "dateClotureExercice";
        public const string CONST_DFA_ATTRIBUTE_CLIENT_NAME = "nomprenom";
        public const string CONST_DFA_ATTRIBUTE_CLIENT_ADDRESS = "adresse";
        public const string CONST_DFA_ATTRIBUTE_CLIENT_ADDRESS2 = "adresse2";
        public const string CONST_DFA_ATTRIBUTE_CLIENT_TOWN = "ville";
        public const string CONST_DFA_ATTRIBUTE_CLIENT_POSTAL_CODE = "codepostal";
        public const string CONST_DFA_LOGICIEL_NOM = "nom";
        public const string CONST_DFA_LOGICIEL_VERSION = "version";
        public const string CONST_DFA_TYPE_CLIENT = "type";
        /// <summary>
        /// Values used when the logiciel element, or one of its attributes, is absent from the DFA.
        /// </summary>
        public const string CONST_APPLICATION_DEFAULT_NAME = "VEGA";
        public const string CONST_APPLICATION_DEFAULT_VERSION = "5";
        public const string CONST_CLIENT_DEFAULT_TYPE = "E";
        public const string CONST_ENTREPRISE_NAME = "DORSATIX";
        public const string CONST_ENTREPRISE_EDI_NUMBER = "0000.00.0000";
        /// <summary>
        /// Same bracket placeholder as the one filled with the yyMMdd treatment date in the UNB
        /// header and carried by the UNZ template.
        /// </summary>
        public const string CONST_DYNAMIC_MASK_TODAY_DATE = "[DATE_JOUR]";
        /// <summary>
        /// Three-letter segment tags, also used as the first element of the matching DEFINITION_
        /// templates.
        /// </summary>
        public const string TYPE_SEQ = "SEQ";
        public const string TYPE_IND = "IND";
        public const string TYPE_RFF = "RFF";
        public const string TYPE_MOA = "MOA";
        public const string TYPE_FTX = "FTX";
        public const string TYPE_DTM = "DTM";
        public const string TYPE_QTY = "QTY";
        public const string TYPE_CUX = "CUX";
        public const string TYPE_PCD = "PCD";
        public const string TYPE_CCI = "CCI";
        public const string TYPE_CAV = "CAV";
        public const string TYPE_CTA = "CTA";
        public const string TYPE_COM = "COM";
        public const string TYPE_NAD = "NAD";
        public const string TYPE_UNT = "UNT";
        public const string TYPE_CPT = "CPT";
        public const string TYPE_EQN = "EQN";
        /// <summary>
        /// Segment templates whose bracketed names are placeholders replaced by name before output,
        /// in the same style as the header's FillStringPlaceHolder calls.
        /// </summary>
        public const string DEFINITION_SEQ_FIELD = "SEQ++[VALUE]'";
        public const string DEFINITION_IND_FIELD = "IND++[VALUE]'";
        public const string DEFINITION_RFF_FIELD = "RFF+[RFF_TYPE]:[VALUE]'";
        public const string DEFINITION_MOA_FIELD = "MOA+ZZZ:[VALUE]:EUR:6:[MOA_VAL]'";
        public const string DEFINITION_FTX_FIELD = "FTX+ZZZ+++[VALUE]'";
        public const string DEFINITION_DTM_FIELD = "DTM+[DTM_TYPE]:[VALUE]:[DISPLAY_TYPE]'";
        public const string DEFINITION_QTY_FIELD = "QTY+ZZZ:[VALUE]'";
        public const string DEFINITION_CUX_FIELD = "CUX+3:EUR'";
        public const string DEFINITION_PCD_FIELD = "PCD+ZZZ:[VALUE]'";
        public const string DEFINITION_CCI_FIELD = "CCI+++[VALUE]:[CCI_TAG]:211'";
        public const string DEFINITION_CAV_FIELD = "CAV+[VALUE]:[CCI_TYPE]:211'";
        public const string DEFINITION_CTA_FIELD = "CTA+ZZZ'";
        public const string DEFINITION_COM_TEL_FIELD = "COM+[VALUE]:TE'";
        public const string DEFINITION_COM_MAIL_FIELD = "COM+[VALUE]:EM'";
        /// <summary>
        /// The [COM] slot follows the NAD segment's closing apostrophe, so any communication
        /// segments put there are emitted right after NAD in the same string.
        /// </summary>
        public const string DEFINITION_NAD_FIELD = "NAD+[NAD_TYPE]+[ID_DEFINITION]++[RECIPIENT_DEFINITION]+[ADDRESS_DEFINITION]'[COM]";
        public const string DEFINITION_UNT_FIELD = "UNT+[FORM_COUNT]+[VALUE]'";
        public const string DEFINITION_UNE_FIELD = "UNE+[NB_MESSAGES]+[GROUP_ID_UNG]'";
        public const string DEFINITION_UNZ_FIELD = "UNZ+2+[DATE_JOUR]'";
        public const string DEFINITION_LIN_FIELD = "LIN+[VALUE]'";
        public const string DEFINITION_MOA_V2_FIELD = "MOA+[MOA_TYPE]:[VALUE]:EUR:5:[MOA_CODE]'";
        public const string DEFINITION_CPT_V2_FIELD = "CPT+4+[CPT]:PC:211:[LIBC]:[LIB]'";
        public const string DEFINITION_EQN_V2_FIELD = "EQN+[VALUE]:11'";

        /// <summary>
        /// Subfolder next to the output file that receives the previous EDI file, renamed with a
        /// timestamp, before a new file is written under the same name.
        /// </summary>
        private const string CONST_HISTO_FOLDER_NAME = "EDI_Histo";
        /// <summary>
        /// Section and key names looked up in params_edi.ini. In the code shown, only EDI/REVISION
        /// and AGA/PARTNER_NUMBER are read from that file.
        /// </summary>
        private const string CONST_INI_SECTION_EDI = "EDI";
        private const string CONST_INI_SECTION_EDI_KEY_REVISION = "REVISION";
        private const string CONST_INI_SECTION_AGA = "AGA";
        private const string CONST_INI_SECTION_AGA_KEY_NAME = "NOM";
        private const string CONST_INI_SECTION_AGA_KEY_ADRESS1 = "ADRESSE1";
        private const string CONST_INI_SECTION_AGA_KEY_ADRESS2 = "ADRESSE2";
        private const string CONST_INI_SECTION_AGA_KEY_POSTALCODE = "CODEPOSTAL";
        private const string CONST_INI_SECTION_AGA_KEY_TOWN = "VILLE";
        private const string CONST_INI_SECTION_AGA_KEY_EDI_NAME = "EDI_NAME";
        private const string CONST_INI_SECTION_AGA_KEY_EDI_POSTAL_CODE = "EDI_POSTAL_CODE";
        /// <summary>
        /// Apart from naming an ini key, this constant is used as the [SIRET] placeholder name in
        /// the UNB header, which is filled from the DFA's siretAdherent and not from the ini file.
        /// </summary>
        private const string CONST_INI_SECTION_AGA_KEY_EDI_SIRET = "SIRET";
        private const string CONST_INI_SECTION_AGA_KEY_EDI_PARTNER_NUMBER = "PARTNER_NUMBER";
        private const string CONST_INI_PARAMS_FILE = "params_edi.ini";

        #endregion

        #region Attributes

        /// <summary>
        /// Parsed DFA, set by LoadDFA. It is read by the header extraction and by the CVA check, so
        /// it must be loaded before either runs.
        /// </summary>
        private XDocument moDFADocument;
        /// <summary>
        /// Yearly correspondence dictionary, set by LoadDictionnary; its FEUILLES/FEUILLE elements
        /// drive the body.
        /// </summary>
        private XDocument moCurrentDictionnary;
        private string msDFAPath;
        /// <summary>
        /// Starts at 1 and is reset to 1 before each form group in CreateBodyAndAddToFlow.
        /// </summary>
        private int miCurrentSequence;
        private string msCurrentForm;
        private int miYear;
        /// <summary>
        /// Buffer that every ...AndAddToFlow method appends to; SaveEDIFile writes its text
        /// unchanged.
        /// </summary>
        private StringBuilder moEDIFlow;
        private Logger moLogger;
        /// <summary>
        /// Fixed once in the constructor, so the UNB date and time reflect construction time,
        /// whereas the archive name in SaveEDIFile uses the time of saving.
        /// </summary>
        private DateTime moTreatmentDate;
        /// <summary>
        /// SIRET copied into the UNB header. It becomes nine "0" characters when the attribute is
        /// missing and fourteen "1" characters when the identification element is missing.
        /// </summary>
        private string msClientID;
        private Dictionary<string, int> moFormOccurence;
        private string msApplicationName;
        private string msApplicationVersion;
        private string msClientType;
        private string msNumAdherent;
        /// <summary>
        /// DateTime.MinValue when the DFA gives no period.
        /// </summary>
        private DateTime moPeriodStart;
        private DateTime moPeriodEnd;
        private string msClientName;
        /// <summary>
        /// After RetrieveInformationsFromDFAHeader, this holds between 4 and 35 characters; any
        /// overflow beyond 35 is moved to msClientAddress2.
        /// </summary>
        private string msClientAddress;
        private string msClientAddress2;
        private string msClientTown;
        private string msClientPostalCode;
        #endregion

        /// <summary>
        /// Full path of params_edi.ini, built in the constructor from the DFA's folder.
        /// </summary>
        private string _ediParamsFilePath = null;


        /// <summary>
        /// Year must lie between 0 and the machine's current year: with a current year of 2024, an
        /// iYear of 2023 or 2024 is accepted and 2025 is rejected. The logger is created before the
        /// loads because both loaders write to it on failure.
        /// </summary>
        public EDIParser(string sDFAPath, int iYear)
        {
            if (string.IsNullOrWhiteSpace(sDFAPath))
                throw new System.ArgumentNullException("Pas de chemin vers fichier DFA précisé, impossible de parser en EDI.");

            if (!File.Exists(sDFAPath))
                throw new ArgumentException(string.Format("Le chemin vers le DFA est incorrect, fichier non trouve. {0}", sDFAPath));

            if (iYear < 0)
                throw new System.ArgumentException(string.Format("L'année ne peut pas être négative. Valeur actuelle = {0}", iYear));

            if (iYear > System.DateTime.Now.Year)
                throw new System.ArgumentException(string.Format("Impossible d'éditer un EDI pour une année supérieure à l'année en cours. Valeur actuelle = {0}", iYear));

            miYear = iYear;
            miCurrentSequence = 1;
            moEDIFlow = new StringBuilder();
            msDFAPath = sDFAPath;
            // The log sits beside the DFA, so for a DFA named client.xml it is client-log.txt in
            // the same folder.
            moLogger = new Logger(Logger.LOG_FORMAT.TEXT, Path.GetDirectoryName(sDFAPath), Path.GetFileNameWithoutExtension(msDFAPath) + "-log.txt", false);
            moTreatmentDate = DateTime.Now;
            moFormOccurence = new Dictionary<string, int>();
            // The parameters file is looked up in the DFA folder for the partner number and the
            // revision in the header.
            _ediParamsFilePath = Path.Combine(Path.GetDirectoryName(msDFAPath), CONST_INI_PARAMS_FILE);

            // Must precede RetrieveInformationsFromDFAHeader, which dereferences
            // moDFADocument.Root.
            if (!LoadDFA())
                throw new System.IO.FileLoadException(string.Format("Impossible de charger le fichier DFA suivant : {0}", sDFAPath));

            // The dictionary is found relative to the working directory, not the DFA folder: for
            // year 2024 the file is ./EDI/Dictionnaire/2024EDI.xml.
            if (!LoadDictionnary())
                throw new System.IO.FileLoadException(string.Format("Impossible de charger le dictionnaire de correspondance pour l'année {0}", iYear));

            // Fills the client and software fields right after construction; CreateEDIFromDFA
            // reads them again.
            RetrieveInformationsFromDFAHeader();
        }


        /// <summary>
        /// Construit et sauvegarde le fichier EDI à partir des données du DFA et du dictionnaire de transposition.
        /// </summary>
        /// <param name="sPathToSave">Le chemin de sauvegarde du fichier EDI résultant</param>
        public void CreateEDIFromDFA(string sPathToSave)
        {
            // The fields are rebuilt from the DFA attributes rather than from their previous
            // values, so repeated calls give the same address split.
            RetrieveInformationsFromDFAHeader();
            // A previous call's interchange is dropped, so each file holds a single one.
            moEDIFlow.Clear();
            // If any of these steps throws, SaveEDIFile is not reached and no file is written or
            // archived.
            CreateGeneralHeaderAndAddToFlow();
            CreateBodyAndAddToFlow();
            CreateGeneralFooterAndAddToFlow();
            SaveEDIFile(sPathToSave);
        }

        #region Méthodes privées

        /// <summary>
        /// Loads the dictionary for miYear. On any exception it logs the error and returns false,
        /// so the constructor can raise FileLoadException.
        /// </summary>
        private bool LoadDictionnary()
        {
            try
            {
                moCurrentDictionnary = XDocument.Load(Path.Combine(".", "EDI", "Dictionnaire", miYear.ToString() + "EDI.xml"));
            }
            catch (Exception ex)
            {
                moLogger.Ajouter(Logger.LOG_NIVEAU.ERROR, "Impossible de charger le fichier DFA suivant : " + msDFAPath, "Détails de l'exception : " + ex.ToString(), "", null);
                return false;
            }

            // XDocument.Load either returns a document or throws, so this is true whenever the try
            // block completed.
            return moCurrentDictionnary != null;
        }


        /// <summary>
        /// Récupère les informations de l'entête du DFA source pour retraitement ultérieur.
        /// </summary>
        private void RetrieveInformationsFromDFAHeader()
        {
            // Only the first matching child of the root is used; later identification elements are
            // ignored.
            XElement identification = moDFADocument.Root.Elements().FirstOrDefault(m => m.Name.LocalName == CONST_DFA_ELEMENT_IDENTIFICATION);
            if (identification != null)
            {
                msClientID = (identification.Attribute(CONST_DFA_ATTRIBUTE_SIRET) != null) ? identification.Attribute(CONST_DFA_ATTRIBUTE_SIRET).Value : string.Concat(Enumerable.Repeat("0", 9));
                msNumAdherent = (identification.Attribute(CONST_DFA_ATTRIBUTE_NUM_ADHERENT) != null) ? identification.Attribute(CONST_DFA_ATTRIBUTE_NUM_ADHERENT).Value : string.Empty;
                // The dates go through DateTime.Parse with the current culture; a value it can't
                // read throws, and that exception leaves the constructor or CreateEDIFromDFA.
                moPeriodStart = (identification.Attribute(CONST_DFA_ATTRIBUTE_START_PERIOD) != null) ? DateTime.Parse(identification.Attribute(CONST_DFA_ATTRIBUTE_START_PERIOD).Value) : DateTime.MinValue;
                moPeriodEnd = (identification.Attribute(CONST_DFA_ATTRIBUTE_END_PERIOD) != null) ? DateTime.Parse(identification.Attribute(CONST_DFA_ATTRIBUTE_END_PERIOD).Value) : DateTime.MinValue;
                msClientName = (identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_NAME) != null) ? identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_NAME).Value : string.Empty;
                msClientAddress = (identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_ADDRESS) != null) ? identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_ADDRESS).Value : string.Empty;
                msClientAddress2 = (identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_ADDRESS2) != null) ? identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_ADDRESS2).Value : string.Empty;
                msClientPostalCode = (identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_POSTAL_CODE) != null) ? identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_POSTAL_CODE).Value : string.Empty;
                msClientTown = (identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_TOWN) != null) ? identification.Attribute(CONST_DFA_ATTRIBUTE_CLIENT_TOWN).Value : string.Empty;

                // Normalises the address into a first line of 4 to 35 characters. A 50-character
                // address keeps its first 35 characters, and the last 15 are put before adresse2.
                // A 2-character address such as "12" becomes "1200", and an empty one becomes
                // "0000".
                string sClientAddress2 = msClientAddress2;
                string sClientAddress = msClientAddress;
                if (msClientAddress.Length > 35)
                {
                    sClientAddress = msClientAddress.Substring(0, 35);
                    sClientAddress2 = sClientAddress2.Insert(0, msClientAddress.Substring(35, msClientAddress.Length - 35));
                }
                else if (msClientAddress.Length < 4)
                {
                    sClientAddress = msClientAddress + string.Concat(Enumerable.Repeat("0", 4 - msClientAddress.Length));
                }
                // The fields are assigned only after the split, so msClientAddress2 picks up the
                // overflow exactly once per call.
                msClientAddress = sClientAddress;
                msClientAddress2 = sClientAddress2;
            }
            else
            {
                // Without an identification element, every client field gets a fixed default
                // instead of being left from an earlier call.
                msClientID = string.Concat(Enumerable.Repeat("1", 14));
                msNumAdherent = string.Empty;
                moPeriodStart = DateTime.MinValue;
                moPeriodEnd = DateTime.MinValue;
                msClientName = string.Empty;
                msClientAddress = string.Empty;
                msClientPostalCode = string.Empty;
                msClientTown = string.Empty;
                msClientAddress2 = string.Empty;
            }

            // Each software attribute falls back to its own default independently, so a logiciel
            // element with only a nom still gets the default version and client type.
            XElement application = moDFADocument.Root.Elements().FirstOrDefault(m => m.Name.LocalName == CONST_DFA_ELEMENT_APPLICATION);
            if (application != null)
            {
                msApplicationName = (application.Attribute(CONST_DFA_LOGICIEL_NOM) != null) ? application.Attribute(CONST_DFA_LOGICIEL_NOM).Value : CONST_APPLICATION_DEFAULT_NAME;
                msApplicationVersion = (application.Attribute(CONST_DFA_LOGICIEL_VERSION) != null) ? application.Attribute(CONST_DFA_LOGICIEL_VERSION).Value : CONST_APPLICATION_DEFAULT_VERSION;
                msClientType = (application.Attribute(CONST_DFA_TYPE_CLIENT) != null) ? application.Attribute(CONST_DFA_TYPE_CLIENT).Value : CONST_CLIENT_DEFAULT_TYPE;
            }
            else
            {
                msApplicationName = CONST_APPLICATION_DEFAULT_NAME;
                msApplicationVersion = CONST_APPLICATION_DEFAULT_VERSION;
                msClientType = CONST_CLIENT_DEFAULT_TYPE;
            }
        }


        /// <summary>
        /// Procède à la sauvegarde du fichier résultat.
        /// </summary>
        /// <param name="sPathToSave"></param>
        private void SaveEDIFile(string sPathToSave)
        {
            // Checks the path, archives any file already at that path, and writes the buffer. Any
            // failure in archiving or writing switches to a second file named <name>_1.edi in the
            // same folder.
            if (string.IsNullOrWhiteSpace(sPathToSave))
                throw new ArgumentNullException("Le chemin de sauvegarde du fichier EDI ne peut pas être vide.");

            if (!Directory.Exists(new FileInfo(sPathToSave).Directory.FullName))
                throw new ArgumentException(string.Format("Le répertoire spécifié n'est pas valide et n'existe pas. Chemin = {0}", sPathToSave));

            try
            {
                // With out.edi already present, the old file moves to
                // EDI_Histo/out_yyyyMMddHHmmss.edi; the archive always gets the .edi extension,
                // whatever the original one was.
                if (File.Exists(sPathToSave))
                {
                    string sPathToOldEDI = Path.Combine(Path.GetDirectoryName(sPathToSave), CONST_HISTO_FOLDER_NAME);
                    if (!Directory.Exists(sPathToOldEDI))
                        Directory.CreateDirectory(sPathToOldEDI);

                    File.Move(sPathToSave, Path.Combine(sPathToOldEDI, string.Format("{0}_{1}.edi", Path.GetFileNameWithoutExtension(sPathToSave), DateTime.Now.ToString("yyyyMMddHHmmss"))));
                }

                // File.WriteAllText without an encoding argument writes UTF-8 without a byte order
                // mark, while the DFA is read with the default code page.
                File.WriteAllText(sPathToSave, moEDIFlow.ToString());
            }
            catch
            {
                // gestion des locks file en réseau ...
                try
                {
                    // Reached after a failed move or a failed write. If the move succeeded and
                    // only the write failed, the old file is already in EDI_Histo and the new
                    // content lands in the _1 file.
                    File.WriteAllText(Path.Combine(Path.GetDirectoryName(sPathToSave), Path.GetFileNameWithoutExtension(sPathToSave) + "_1.edi"), moEDIFlow.ToString());
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Attention : l'encodage du fichier DFA doit être en ANSI absolument,
        /// sinon tous les caractères acccentués seront foireux.
        /// </summary>
        /// <returns>Vrai si aucune erreur, faux dans l'autre cas</returns>
        private bool LoadDFA()
        {
            try
            {
                // The text is decoded here with the system default encoding before parsing, so any
                // encoding declared in the XML prolog plays no part in decoding.
                moDFADocument = XDocument.Parse(File.ReadAllText(msDFAPath, Encoding.Default));
            }
            catch (Exception ex)
            {
                moLogger.Ajouter(Logger.LOG_NIVEAU.ERROR, "Impossible de charger le fichier DFA suivant : " + msDFAPath, "Détails de l'exception : " + ex.ToString(), "", null);
                return false;
            }

            // XDocument.Parse either returns a document or throws, so this is true whenever the
            // try block completed.
            return moDFADocument != null;
        }


        /// <summary>
        /// Crée l'entête de l'EDI et l'ajoute à la variable moEDIFlow.
        /// </summary>
        private void CreateGeneralHeaderAndAddToFlow()
        {
            // UNA must come first; it has no terminator of its own and relies on the apostrophe
            // that opens the UNB template.
            moEDIFlow.Append(CONST_STANDARD_UNA_HEADER);
            // The revision is given "01" as a fallback argument; the partner number gets no
            // fallback.
            string sRevision = Ini.Lit(CONST_INI_SECTION_EDI, CONST_INI_SECTION_EDI_KEY_REVISION, _ediParamsFilePath, "01");
            string sPartenaryNumber = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_EDI_PARTNER_NUMBER, _ediParamsFilePath);
            // string.Format inserts the partner number and the revision directly; the bracketed
            // slots are filled next. With revision "01" and year 2023, the template ends in
            // TD2301'.
            string sHeader = string.Format(@"'UNB+UNOL:3+[SIRET]:5:I+{0}:146+[DATE_JOUR]:[HEURE_JOUR]+[DATE_JOUR][HEURE_JOUR]+++++TDT-PED-IN-TD[ANNEE]{1}'", sPartenaryNumber, sRevision);
            // Date and time both come from moTreatmentDate, so the UNB date/time and the 10-digit
            // yyMMddHHmm reference always match. ANNEE keeps the characters after the first two,
            // so 2023 gives "23".
            sHeader = sHeader.FillStringPlaceHolder("DATE_JOUR", moTreatmentDate.ToString("yyMMdd")).FillStringPlaceHolder("HEURE_JOUR", moTreatmentDate.ToString("HHmm")).FillStringPlaceHolder(CONST_INI_SECTION_AGA_KEY_EDI_SIRET, msClientID).FillStringPlaceHolder("ANNEE", miYear.ToString().Substring(2));
            moEDIFlow.Append(sHeader);
        }


        /// <summary>
        /// Construit le corps du fichier EDI à partir des données du DFA.
        /// Effectue un regroupement des formulaires suivant leur attribut XML 'GROUP'.
        /// </summary>
        private void CreateBodyAndAddToFlow()
        {
            // Sheets without a GROUP attribute are left out of the body. Each group takes its
            // GROUPNAME and BGMNAME from its first sheet. The query is deferred, so Count() and
            // the foreach below each run it again.
            var groups = from node in moCurrentDictionnary.Element("FEUILLES").Elements("FEUILLE").Where(e => e.Attribute(CONST_DICO_FEUILLE_GROUP_ATTRIBUTE) != null)
                         group node by node.Attribute(CONST_DICO_FEUILLE_GROUP_ATTRIBUTE).Value into g
                         select new { Key = g.Key, Elements = g.ToList(), GroupeName = g.First().Attribute(CONST_DICO_FEUILLE_GROUP_NAME_ATTRIBUTE).Value, BGMName = g.First().Attribute(CONST_DICO_FEUILLE_ATTRIBUTE_BGM).Value };

            // A query expression never yields null, so only an empty result falls to the warning;
            // the output then holds just the general header and footer.
            if (groups != null && groups.Count() > 0)
            {
                #region Message

                // iMessageOccurence numbers the messages, one for each run of equal GroupeName.
                // oGroupOccurrenceCount counts the form groups written under each name and is
                // passed to the message footer. iFormCount numbers the forms inside the current
                // message.
                int iMessageOccurence = 0;
                Dictionary<string, int> oGroupOccurrenceCount = new Dictionary<string, int>();
                string sCurrentGroup = null;
                int iFormCount = 0;
                bool bFirst = false;

                // OrderBy is stable, so groups with the same GroupeName stay consecutive and keep
                // their dictionary order. Names A, A, B give message 1 with forms 1 and 2, then
                // message 2 with form 1.
                foreach (var group in groups.OrderBy(m => m.GroupeName)) // Regroupement par ordre alphabétique suivant le nom du message
                {
                    bFirst = false;
                    #region CVA Management
                    // A CVA group is skipped entirely, with no counters touched, unless the liasse
                    // holds an element whose idFormulaire is "1330CVAE".
                    if (group.BGMName == "CVA")
                    {
                        if (!moDFADocument.Root.Elements().FirstOrDefault(m => m.Name.LocalName == CONST_DFA_FILES_NODE_NAME).Elements().Where(e => e.Attribute("idFormulaire").Value == "1330CVAE").Any())
                            continue;
                    }
                    #endregion

                    // iFormCount is incremented after the skip check, so a skipped CVA group
                    // leaves no gap in the form numbers of its message.
                    iFormCount += 1;

                    if (group.Elements.Count > 0)
                    {
                        // The first sighting of a name sets bFirst so that the message header is
                        // written once. Later groups of that name only raise the count passed to
                        // the footer.
                        if (oGroupOccurrenceCount.ContainsKey(group.GroupeName))
                            oGroupOccurrenceCount[group.GroupeName] += 1;
                        else
                        {
                            oGroupOccurrenceCount.Add(group.GroupeName, 1);
                            bFirst = true;
                        }

                        // The first group processed opens message 1.
                        if (string.IsNullOrWhiteSpace(sCurrentGroup))
                        {
                            sCurrentGroup = group.GroupeName;
                            iMessageOccurence += 1;
                        }
                        else if (!sCurrentGroup.Equals(group.GroupeName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Set to 1 rather than 0 because the increment for this group has
                            // already happened above.
                            iFormCount = 1;// On repart à zéro pour les formulaires d'un même message

                            // Closes the previous message with its own form-group count and
                            // number, before the counter moves on to the new message.
                            CreateMessageGroupFooterAndAddToFlow(oGroupOccurrenceCount[sCurrentGroup], iMessageOccurence);
                            iMessageOccurence += 1;

                            sCurrentGroup = group.GroupeName;
                        }

                        // Written after any footer of the previous message, so a message's header
                        // never comes before the previous message is closed.
                        if (bFirst)
                            CreateFormGroupHeaderAndAddToFlow(group.GroupeName, iMessageOccurence);

                        // Each form group restarts segment sequencing at 1.
                        miCurrentSequence = 1;

                        // Once a sheet carries EDIVERSION "2", this stays true for the remaining
                        // sheets of the same group, since nothing sets it back to false inside the
                        // loop.
                        bool is2035V2 = false;
                        int iSegmentsCount;
                        // CreateFormHeader returns the header text and gives its segment count
                        // through the out parameter; the sheet counts are added to it below.
                        moEDIFlow.Append(CreateFormHeader(group.GroupeName, group.BGMName, iFormCount, out iSegmentsCount));
                        iSegmentsCount += 1;

                        foreach (XElement form2035 in group.Elements)
                        {
                            if (form2035.Attribute(CONST_DICO_FEUILLE_EDI_VERSION_ATTRIBUTE) != null && form2035.Attribute(CONST_DICO_FEUILLE_EDI_VERSION_ATTRIBUTE).Value == "2")
                                is2035V2 = true;

                            // A sheet that throws is logged as a warning and adds nothing to the
                            // count; the loop continues and the form is still closed below.
                            try
                            {
                                iSegmentsCount += Create2035FormAndAddToFlow(form2035, is2035V2);
                            }
                            catch (Exception ex)
                            {
                                moLogger.Ajouter(Logger.LOG_NIVEAU.WARNING, "Erreur sur un formulaire 2035", string.Format("Un formulaire 2035 est en erreur de parsing. Exception : {0}", ex.ToString()));
                            }
                        }

                        // The form footer gets the total segment count and the form's number
                        // within its message.
                        CreateFormGroupFooterAndAddToFlow(iSegmentsCount, iFormCount);
                    }
                }

                // The loop only closes a message when the name changes, so the last message is
                // closed here using the same counters.
                CreateMessageGroupFooterAndAddToFlow(oGroupOccurrenceCount[sCurrentGroup], iMessageOccurence);
                #endregion
            }
            else
                moLogger.Ajouter(Logger.LOG_NIVEAU.WARNING, "Malformation du dictionnaire de transformation", "Le dictionnaire de transformation présente des erreurs (vérifier les groupes de feuilles");
        }

        #endregion
    }
}
