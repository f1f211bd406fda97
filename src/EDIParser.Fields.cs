using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using System.Reflection;
using BoiteOutils;

namespace ComptaMetier.EDI
{
    /// <summary>
    /// Classe EDI Parser qui est chargée de compléter et d'analyser les documents EDIFACT.
    /// </summary>
    public partial class EDIParser
    {
        #region[Fonctions privates]

        /// <summary>
        /// Methode permettanr d'écrire dans le lot EDIFACT le moment où l'on s'occupe des comptes d'un même schéma.
        /// </summary>
        /// <param name="oDFA2035DataInfos">Les données provenant du fichier DFA.</param>
        /// <param name="oMasterElement">Le contenu du XML dictionnaire que l'on cible.</param>
        /// <param name="sPrefixeZoneDFA">Le préfixe nécessaire pour chercher les attributs DFA dans la zone DFA.</param>
        /// <returns>Le nombre de Zone écrites dans le fichier EDIFACT.</returns>
        private int CreateCPTValues(XElement oDFA2035DataInfos, XElement oMasterElement,  string sPrefixeZoneDFA = "BAL")
        {
            if (oDFA2035DataInfos == null)
            {
                return 0;
            }
            if (oMasterElement == null)
            {
                return 0;
            }
            if (!oMasterElement.HasElements)
            {
                return 0;
            }


            int iProcessedFields = 0;
            List<string> lsDFACPTZoneNames = new List<string>();
            List<string> lsDFACPTMOAZoneNames = new List<string>();

            XElement oParamsConfiguration = null;
            foreach (XElement defnode in oMasterElement.Descendants())
            {
                if (defnode.Attribute(CONST_DICO_CHAMP_TYPE) != null)
                {
                    switch (defnode.Attribute(CONST_DICO_CHAMP_TYPE).Value)
                    {
                        // A CPT definition falls through to the lines below; every other type
                        // skips them with continue. A MOA definition contributes only its NOM.
                        case TYPE_CPT:
                            break;
                        case TYPE_MOA:
                            lsDFACPTMOAZoneNames.Add(defnode.Attribute(CONST_DICO_CHAMP_NOM).Value);
                            continue;
                        default:
                            continue;
                    }
                    oParamsConfiguration = defnode;
                    if (oParamsConfiguration == null) { continue; }
                    // Every attribute of the CPT definition except the type attribute is a DFA
                    // zone name used for matching, not a property mapping.
                    lsDFACPTZoneNames.AddRange(oParamsConfiguration.Attributes().Where(s => s.Name.LocalName != CONST_DICO_CHAMP_TYPE).Select(m => m.Value));
                }
            }

            if ((lsDFACPTZoneNames != null && lsDFACPTZoneNames.Count > 0) ||
                (lsDFACPTMOAZoneNames != null && lsDFACPTMOAZoneNames.Count > 0))
            {

                // Only zones whose code ends with one of the CPT or MOA zone names and that carry
                // a repetition attribute are kept. They are grouped by repetition number so each
                // group becomes one account line. A repetition that is not numeric makes
                // Convert.ToInt32 throw. The query is deferred and is evaluated again by Count()
                // and by the foreach.
                var DFAGroupedInfos = oDFA2035DataInfos.Elements()
                    .Where(e => lsDFACPTZoneNames.Any(s => e.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value.EndsWith(s)) ||
                                lsDFACPTMOAZoneNames.Any(s => e.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value.EndsWith(s)))
                    .Where(e => e.Attribute(CONST_DFA_ATTRIBUTE_REPETITION) != null).GroupBy(e => e.Attribute(CONST_DFA_ATTRIBUTE_REPETITION).Value)
                    .Select(g => new { Occur = Convert.ToInt32(g.Key), Elements = g.ToList() });

                if (DFAGroupedInfos != null && DFAGroupedInfos.Count() > 0)
                {


                    foreach (var groupedInfo in DFAGroupedInfos)
                    {

                        iProcessedFields++;
                        // Each repetition group writes LIN, then its MOA segments, then CPT, in
                        // that order. The LIN and the CPT each count as one field.
                        moEDIFlow.Append(CreateLIN());
                        foreach (var MOANode in groupedInfo.Elements.Where(m => lsDFACPTMOAZoneNames.Any(s => m.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value.EndsWith(s))))
                        {
                            // The leading prefix is stripped so that only the numeric MOA code is
                            // left for ParseMOA_V2.
                            string sCode = MOANode.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value;
                            iProcessedFields += ParseMOA_V2(sCode.StartsWith(sPrefixeZoneDFA, StringComparison.Ordinal) ? sCode.Substring(sPrefixeZoneDFA.Length) : sCode, MOANode.Attribute(CONST_DFA_ATTRIBUTE_VALUE).Value);
                        }

                        EDIParser.CPT oCPT = new CPT();
                        // The mapping comes from the last CPT definition met in document order and
                        // is shared by all groups. If there was none, oParamsConfiguration is
                        // null, FillStructWithData returns at once, and an empty CPT is still
                        // written.
                        FillStructWithData(oParamsConfiguration, oCPT, groupedInfo.Elements, sPrefixeZoneDFA);
                        moEDIFlow.Append(CreateCPT(oCPT));
                        iProcessedFields++;
                    }

                }
            }





            return iProcessedFields;
        }

        /// <summary>
        /// Methode permettant d'insérer un élément DFA simple dans le flux EDIFACT.
        /// </summary>
        /// <param name="oDFA2035DataInfos">Les données provenant du document DFA ou l'on trouve l'élément que l'on cible.</param>
        /// <param name="oChampElement">L'élément du dictionnaire de données correspondant au binding que l'on a fait.</param>
        /// <param name="sPrefixeZoneDFA">Le préfixe nécessaire pour chercher les données du database DFA.</param>
        /// <param name="iIndice">Parmètre permettant de préciser un indice de répétition distincte pour un SEQ/IND. Valeur par défaut : 0.</param>
        /// <param name="occur">Parmètre permettant de préciser un indice de 2eme répétition distincte pour un SEQ/IND pour NAD ET RFF seulement. Valeur par défaut : 0.</param>
        /// <exception cref="System.ArgumentNullException">Retourné si un des paramètres n'a pas été rempli.</exception>
        /// <exception cref="System.FormatException">Retourné si un des attributs dans la balise spécifiée est incorrect.</exception>
        /// <returns>Retourne le nombre de champs écrits dans le flux EDIFACT.</returns>
        private int InsertDFAIntoEDI(XElement oDFA2035DataInfos,
                                     XElement oChampElement,
                                     string sPrefixeZoneDFA,
                                     int iIndice = 0,                                     
                                     int occur = 0)
        {
            //On vérifie les paramètres
            if (oDFA2035DataInfos == null)
            {
                throw new ArgumentNullException("InsertDFAIntoEDI() : Les infos provenant du DFA doivent être fournies.");
            }
            if (oChampElement == null)
            {
                throw new ArgumentNullException("InsertDFAIntoEDI() : Aucune corrélation de dictionnaire n'a été trouvée.");
            }
            //Si un attribut manque
            if (oChampElement.Attribute(CONST_DICO_CHAMP_TYPE) == null || oChampElement.Attribute(CONST_DICO_CHAMP_NOM) == null)
            {
                throw new FormatException(string.Format("InsertDFAIntoEDI() : Il manque un ou plusieurs attribut à la balise dictionnaire. Actuel = {0}",
                                                        oChampElement.ToString()));
            }
            if(string.IsNullOrWhiteSpace(sPrefixeZoneDFA))
            {
                throw new ArgumentNullException("InsertDFAIntoEDI() : Préfixe non précisé, recherche dans le DFA impossible.");
            }

            int fields = 0;

            string sElementType = oChampElement.Attribute(CONST_DICO_CHAMP_TYPE).Value;
            string sFieldName = oChampElement.Attribute(CONST_DICO_CHAMP_NOM).Value;            
            string sSearchZone = string.Empty;

            bool isDynamic = false;
            if (oChampElement.Attribute(CONST_DICO_CHAMP_DYNAMIC_FLAG) != null)
            {
                if (oChampElement.Attribute(CONST_DICO_CHAMP_DYNAMIC_MASK) != null ||
                    oChampElement.Attribute(CONST_DICO_CHAMP_DYNAMIC_VARS) != null)
                {
                    isDynamic = true;
                }
            }

            //On va chercher le nœud correspondant à notre dictionnaire de données
            string sDFANAME = oChampElement.Attribute(CONST_DICO_CHAMP_DFA_NAME)?.Value;

            if (!string.IsNullOrWhiteSpace(sDFANAME))
            {
                sSearchZone = sPrefixeZoneDFA + sDFANAME;
            }
            else
            {
                sSearchZone = sPrefixeZoneDFA + sFieldName;
            }


            //Si c'est un NAD, on traite spécifiquement les cas pour les NAD.
            if (sElementType == TYPE_NAD)
            {
                //On va chercher les données correspondantes pour une zone NAD
                var oNADNodes = oDFA2035DataInfos.Elements().Where(m => !(string.IsNullOrWhiteSpace(m.Attribute(CONST_DFA_ATTRIBUTE_VALUE).Value)) &&
                                                                        m.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value.StartsWith(sSearchZone));
                
                //On vérifie si l'on dispose de données dans ce sous-noeud
                if (oNADNodes != null && oNADNodes.Count() > 0)
                {
                    //Si l'on va bien chercher des données, alors on crée la structure SEQ/IND pour la zone et l'on traite sa balise.
                    fields += CreateSEQAndIND(sFieldName, TYPE_NAD, iIndice, occur);
                    // The prefix is passed on only when it differs from the current form.
                    // Otherwise an empty string is passed, which FillStructWithData turns back
                    // into msCurrentForm.
                    fields += CreateNADField(oNADNodes, oChampElement, sFieldName, sPrefixeZoneDFA != msCurrentForm ? sPrefixeZoneDFA : "");
                }
            }
            else if (sElementType.Equals(TYPE_CUX))
            {
                fields += CreateSEQAndIND(sFieldName, TYPE_CUX, iIndice, occur);
                // The CUX segment counts as one field on top of SEQ/IND. It is written whether or
                // not the DFA holds data.
                fields += 1;
                moEDIFlow.Append(CreateCUX());
            }
            else
            {
                XElement oDFANode;
                //Si l'on est sur une zone du DFA (en dehors des zones contenant les données de l'utilisateur comme
                // le destinataire).
                if (oDFA2035DataInfos.HasElements)
                {
                    // Non-NAD zones need an exact code match on a zone element. A DFA element with
                    // no children is taken to be the zone itself.
                    oDFANode = oDFA2035DataInfos.Elements().Where(s => s.Name.LocalName == CONST_DFA_ZONE).FirstOrDefault(m => m.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value == sSearchZone);
                }
                else
                {
                    oDFANode = oDFA2035DataInfos;
                }

                //On va chercher le nœud du DFA correspondant à cette zone
                if (oDFANode != null | isDynamic)
                {
                    bool bIsExportZero = false;
                    //Si jamais l'élément du dictionnaire précise si la donnée EDIFACT doit être exportée si elle vaut zéro.
                    if (oChampElement.Attribute(CONST_ATTRIBUTE_EXPORT_ZERO) != null)
                    {
                        bIsExportZero = oChampElement.Attribute(CONST_ATTRIBUTE_EXPORT_ZERO).Value == "1";
                    }
                    //Si l'on ne doit pas exporter de donnée vide et que même si la donnée est vide dans le DFA alors on n'enregistre rien
                    if (!bIsExportZero && !isDynamic)
                    {
                        string sValue = oDFANode.Attribute(CONST_DFA_ATTRIBUTE_VALUE).Value;
                        if (sValue == "0" || string.IsNullOrWhiteSpace(sValue))
                        {                            
                            return fields;
                        }
                    }


                    //On crée la structure EDIFACT seq/ind
                    fields += CreateSEQAndIND(sFieldName, sElementType, iIndice, occur);

                    //On crée le Flux EDIFACT correspondant à la zone
                    fields += CreateNonNADField(oChampElement, sElementType, oDFANode, isDynamic);
                }
            }
            return fields;
        }

        /// <summary>
        /// Methode permettant de transformer une balise DFA en structure MOA V2 / Pour Comptes.
        /// </summary>
        /// <param name="sFieldName">Le code de la zone MOA, sans préfixe.</param>
        /// <param name="sDFAValue">La valeur de la zone dans notre base DFA.</param>
        /// <returns>Le nombre de champs écrits dans le document EDIFACT.</returns>
        private int ParseMOA_V2(string sFieldName, string sDFAValue)
        {
            //Si les infos nécessaires ne sont pas fournies
            if (string.IsNullOrWhiteSpace(sFieldName))
            {
                return 0;
            }
            if (string.IsNullOrWhiteSpace(sDFAValue))
            {
                return 0;
            }
            int fields = 0;
            int iTypeField;
            //On essaye d'obtenir une valeur qui correspond au type de champ MOA
            if (!int.TryParse(sFieldName, out iTypeField))
            {
                // A code that is not numeric is only logged, and nothing is written for it.
                moLogger.Ajouter(Logger.LOG_NIVEAU.ERREUR, "Une donnée MOA V2 n'est peut-être pas correcte.", string.Format("Impossible de savoir le code MOA pour le champ : {0}.", sFieldName));
            }
            else
            {
                //On va essayer de convertir la valeur du DFA en décimal, avec ',' ou '.' comme séparateur décimal.
                decimal dValue;
                // The comma is read as a period under the invariant culture, so "1500,51" and
                // "1500.51" give the same amount on every machine. NumberStyles.Number accepts a
                // leading sign and a decimal point.
                if (!(decimal.TryParse(sDFAValue.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out dValue)))
                {
                    moLogger.Ajouter(Logger.LOG_NIVEAU.ERREUR, "Une donnée MOA n'a pas pu être transformée en décimal.",
                                     string.Format("Valeur contenue dans le DFA : {0}, pour la zone {1}", sDFAValue, sFieldName));
                }
                else
                {
                    // The amount is written rounded to whole units, half to even: 1500,50 gives 1500.
                    moEDIFlow.Append(CreateMOA_V2(Math.Round(dValue, MidpointRounding.ToEven), iTypeField));
                    fields = 1;
                }
            }
            return fields;
        }

        /// <summary>
        /// Methode permettant de facilement ajouter les données SEQ/IND.
        /// </summary>
        /// <param name="sField">Le tag de la données dans la zone.</param>
        /// <param name="sFieldType">Le type de la donnée dans la zone.</param>
        /// <param name="iRepeteIndice">Valeur par défaut : 0. Le numéro de répétition de la zone.</param>
        /// <param name="formOccurence">Valeur par défaut : 0. Le numéro de répétition de la sous-zone.</param>
        /// <returns>Retourne le nombre de segments mis dans le flux EDIFACT.</returns>
        private int CreateSEQAndIND(string sField, string sFieldType, int iRepeteIndice = 0, int formOccurence = 0)
        {
            if (string.IsNullOrWhiteSpace(sField) || string.IsNullOrWhiteSpace(sFieldType))
            {
                return 0;
            }
            moEDIFlow.Append(CreateSEQ());
            moEDIFlow.Append(CreateIND(sField, sFieldType, iRepeteIndice, formOccurence));
            // SEQ is always written before IND, and the pair counts as two fields. A blank name or
            // type writes neither and returns 0.
            return 2;
        }


        /// <summary>
        /// Methode permettant à partir d'une liste de nœud DFA de remplir la balise NAD avec les données nécessaires.
        /// </summary>
        /// <param name="oDFANodes">Une liste de XElement provenant de notre XML DFA dataFile. Les données type pour les zones NAD sur une même zone repetition On peuvent être exportées via les noeuds DFA NAD.</param>
        /// <param name="oChampElement">Les données du dictionnaire sur le champ que l'on cherche.</param>
        /// <param name="sFieldName">Le nom du champ que l'on a trouvé dans le dictionnaire.</param>
        /// <returns>Retourne le nombre de données écrites dans le flux EDIFACT.</returns>
        private int CreateNADField(IEnumerable<XElement> oDFANodes, XElement oChampElement, string sFieldName, string sPrefixeDFAFields = "")
        {
            if (oDFANodes == null || oDFANodes.Count() == 0)
            {
                return 0;
            }
            if (oChampElement == null)
            {
                throw new ArgumentNullException(string.Format("Le champ EDI {0} n'a pas pu être trouvé dans le dictionnaire.", sFieldName));
            }
            if (string.IsNullOrWhiteSpace(sFieldName) && oChampElement.Attribute(CONST_DICO_CHAMP_NOM) == null)
            {
                throw new ArgumentNullException(string.Format("Un champ EDI ne possède pas d'attribut 'NOM' et na pas pu être traité"));
            }
            if (oChampElement.Attribute(CONST_DICO_CHAMP_NOM) != null)
            {
                sFieldName = oChampElement.Attribute(CONST_DICO_CHAMP_NOM).Value;
            }

            //Variable locale permettant de compter le nombre de données écrites dans le document EDIFACT.
            int iProcessedFields = 0;


            //Les différentes balises qui composent un NAD.
            XElement oNADADRESS = oChampElement.Element("NAD_ADDRESS");
            XElement oNADID = oChampElement.Element("NAD_ID");
            XElement oNADRECIPIENT = oChampElement.Element("NAD_RECIPIENT");
            XElement oNADCOM = oChampElement.Element("NAD_COM");


            //On crée les structures de données correspondantes.
            EDIParser.NAD_ADDRESS oMyNadAdress = new NAD_ADDRESS();
            EDIParser.NAD_ID oMyNADID = new NAD_ID();
            EDIParser.NAD_RECIPIENT oMyNadRecipient = new NAD_RECIPIENT();
            EDIParser.NAD_COM oMyNadCom = new NAD_COM();

            //Si les balises dans notre dictionnaire existent.
            if (oNADADRESS != null && oNADADRESS.HasAttributes)
            {
                FillStructWithData(oNADADRESS, oMyNadAdress, oDFANodes, sPrefixeDFAFields);
                // Address, ID and recipient set the count to 1 rather than adding to it, so
                // together they count as one field.
                iProcessedFields = 1;
            }
            else
            {
                // A part with no tag in the dictionary is passed to CreateNAD as null.
                oMyNadAdress = null;
            }
            if (oNADID != null && oNADID.HasAttributes)
            {
                iProcessedFields = 1;
                FillStructWithData(oNADID, oMyNADID, oDFANodes, sPrefixeDFAFields);
                // Blank ID qualifiers fall back to the standard field type and to code "100".
                if (string.IsNullOrWhiteSpace(oMyNADID.IDType))
                {
                    oMyNADID.IDType = CONST_STANDARD_FIELD_TYPE;
                }
                if (string.IsNullOrWhiteSpace(oMyNADID.IDTypeCode))
                {
                    oMyNADID.IDTypeCode = "100";
                }
            }
            else
            {
                oMyNADID = null;
            }

            if (oNADRECIPIENT != null && oNADRECIPIENT.HasAttributes)
            {
                iProcessedFields = 1;
                FillStructWithData(oNADRECIPIENT, oMyNadRecipient, oDFANodes, sPrefixeDFAFields);
            }
            else
            {
                oMyNadRecipient = null;            
            }
            if (oNADCOM != null && oNADCOM.HasAttributes)
            {
                FillStructWithData(oNADCOM, oMyNadCom, oDFANodes, sPrefixeDFAFields);
                // The COM part counts one field for itself plus one for each contact present. For
                // example, a mail and a telephone together give 3.
                if (!string.IsNullOrEmpty(oMyNadCom.Mail) || !string.IsNullOrEmpty(oMyNadCom.Telephone))
                {
                    iProcessedFields++;
                    if (!string.IsNullOrEmpty(oMyNadCom.Mail))
                    {
                        iProcessedFields++;
                    }
                    if (!string.IsNullOrEmpty(oMyNadCom.Telephone))
                    {
                        iProcessedFields++;
                    }
                }
            }
            else
            {
                oMyNadCom = null;
            }
            
            // The NAD segment is appended even when every part is null.
            moEDIFlow.Append(CreateNAD(oMyNADID, oMyNadRecipient, oMyNadAdress, oMyNadCom, CONST_STANDARD_FIELD_TYPE));
            return iProcessedFields;

        }

        /// <summary>
        /// Methode permettant de remplir les zones EDIFACT ORDERS avec les données DFA fournies.
        /// </summary>
        /// <param name="oChampElement">Le champ composé dans le dictionnaire de l'élément que l'on cherche.</param>
        /// <param name="sDataType">Le data type de champ que l'on cherche à trouver.</param>
        /// <param name="oDFANode">Le nœud XML du DFA provenant de notre DFA dataFile.</param>
        /// <param name="bIsDynamic">Précise si la valeur est calculée à partir du dictionnaire plutôt que du DFA.</param>
        /// <returns>Retourne le nombre de zone qui ont été écrite dans le document EDIFACT.</returns>
        private int CreateNonNADField(XElement oChampElement, string sDataType, XElement oDFANode, bool bIsDynamic = false)
        {
            //On vérifie si les zones ont bien été fournies.
            if (oChampElement == null)
            {
                throw new ArgumentNullException("CreateNonNADField() : Le champ du dictionnaire n'a pas été fourni.");
            }

            if (oDFANode == null && !bIsDynamic)
            {
                throw new ArgumentNullException(string.Format("CreateNonNADField() : Le noeud DFA n'a pas été fourni pour le champ {0}", oChampElement.Attribute(CONST_DICO_CHAMP_NOM).Value));
            }

            // Static fields must carry both a value and a code attribute, because both are read
            // below and the code is used in the log messages.
            if (!bIsDynamic)
            {
                if (!oDFANode.HasAttributes || oDFANode.Attribute(CONST_DFA_ATTRIBUTE_VALUE) == null || oDFANode.Attribute(CONST_DFA_ATTRIBUTE_CODE) == null)
                {
                    throw new FormatException(string.Format("CreateNonNADField() : Le noeud DFA fournit est incorrect, il manque des valeurs. Noeud actuel : {0}", oDFANode.ToString()));
                }
            }

            int iProcessedFields = 0;
            string sDynMask = string.Empty;
            string sValue = string.Empty;
            string sFieldName = string.Empty;
           
            if (bIsDynamic)
            {
                //On va chercher le masque de la zone.
                if (oChampElement.Attribute(CONST_DICO_CHAMP_DYNAMIC_MASK) != null)
                {
                    sDynMask = oChampElement.Attribute(CONST_DICO_CHAMP_DYNAMIC_MASK).Value;
                    if (!string.IsNullOrWhiteSpace(sDynMask) && sDynMask == CONST_DYNAMIC_MASK_TODAY_DATE)
                    {
                        // The today-date mask is written as yyyy-MM-dd from the local clock. Any
                        // variables below are appended after it.
                        sValue = DateTime.Now.ToString("yyyy-MM-dd");
                    }
                }
                //On va chercher chaque variables si elles sont spécifiées.
                if (oChampElement.Attribute(CONST_DICO_CHAMP_DYNAMIC_VARS) != null)
                {
                    string sListValues = oChampElement.Attribute(CONST_DICO_CHAMP_DYNAMIC_VARS).Value;
                    if (!string.IsNullOrWhiteSpace(sListValues))
                    {
                        // Each name in the |-separated list is matched case-insensitively against
                        // the public properties of this parser, and the values are concatenated in
                        // list order. Unknown names are skipped, but a property whose value is
                        // null throws NullReferenceException.
                        var properties = GetType().GetProperties();
                        var sVars = sListValues.Split('|');
                        for (int i = 0; i < sVars.Length; i++)
                        {
                            string sVar = sVars[i];
                            PropertyInfo propertyInfo = properties.FirstOrDefault(m => m.Name.Equals(sVar, StringComparison.OrdinalIgnoreCase));
                            if (propertyInfo != default(PropertyInfo))
                            {
                                sValue += propertyInfo.GetValue(this, null).ToString();
                            }
                        }
                    }
                }
            }
            else
            {
                sValue = oDFANode.Attribute(CONST_DFA_ATTRIBUTE_VALUE).Value;
                sFieldName = oDFANode.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value;
            }           
            bool exportzero = false;
            if (oChampElement.Attribute(CONST_ATTRIBUTE_EXPORT_ZERO) != null)
            {
                exportzero = oChampElement.Attribute(CONST_ATTRIBUTE_EXPORT_ZERO).Value == "1";
            }

            if (!string.IsNullOrWhiteSpace(sDataType) && !string.IsNullOrWhiteSpace(sValue))
            {
                // Only the exact text "0" is suppressed, so "0.00" or "00" is still exported.
                if (!exportzero && sValue == "0")
                {
                    return 0;
                }
                switch (sDataType)
                {
                    case TYPE_FTX:
                        moEDIFlow.Append(CreateFTX(sValue));
                        iProcessedFields = 1;
                        break;
                    case TYPE_PCD:
                        double dPCDData;
                        // double.TryParse uses the current culture, so decimal separators follow
                        // the machine settings.
                        if (!(double.TryParse(sValue, out dPCDData)))
                        {
                            moLogger.Ajouter(Logger.LOG_NIVEAU.ERREUR, "Une donnée PCD n'a pas pu être transformée en double.",
                                             string.Format("Valeur contenue dans le DFA : {0}, pour la zone {1}", sValue, sFieldName));
                            break;
                        }
                        else
                        {
                            iProcessedFields = 1;
                            moEDIFlow.Append(CreatePCD(dPCDData));
                        }
                        break;
                    case TYPE_MOA:
                        int iMOAData;
                        // Integer parsing is tried first so whole amounts skip the double round
                        // trip. Only text that is not an integer falls back to double parsing and
                        // rounding.
                        if (!(int.TryParse(sValue, out iMOAData)))
                        {
                            double dMOAData;
                            if (!(double.TryParse(sValue, out dMOAData)))
                            {
                                moLogger.Ajouter(Logger.LOG_NIVEAU.ERREUR, "Une donnée MOA n'a pas pu être transformée en entier.",
                                                 string.Format("Valeur contenue dans le DFA : {0}, pour la zone {1}", sValue, sFieldName));
                                break;
                            }
                            else
                            {
                                // Convert.ToInt32 on a double rounds to the nearest even integer,
                                // so 12.5 becomes 12 and 13.5 becomes 14. Any fractional part is
                                // lost from the MOA, and a value outside the int range throws
                                // OverflowException here instead of being logged.
                                iMOAData = Convert.ToInt32(dMOAData);
                                moEDIFlow.Append(CreateMOA(iMOAData));
                                iProcessedFields = 1;
                            }
                        }
                        else
                        {
                            iProcessedFields = 1;
                            moEDIFlow.Append(CreateMOA(iMOAData));
                        }
                        break;
                    case TYPE_DTM:
                        string sDTMFormatTypeString;
                        if (oChampElement.Attribute("FORMAT_TYPE") == null)
                        {
                            sDTMFormatTypeString = DTMTypes.CompleteDate.ToString();
                        }
                        else
                        {
                            sDTMFormatTypeString = oChampElement.Attribute("FORMAT_TYPE").Value;
                        }

                        DTMTypes eDTMFormatType;
                        // An unknown FORMAT_TYPE silently falls back to a complete date instead of
                        // failing.
                        if (!Enum.TryParse(sDTMFormatTypeString, out eDTMFormatType))
                        {
                            eDTMFormatType = DTMTypes.CompleteDate;
                        }

                        DateTime? oData = null;
                        DateTime? oDataEnd = null;
                        switch (eDTMFormatType)
                        {
                            case DTMTypes.Year:
                                // The value must be a bare year. Convert.ToInt32 throws
                                // FormatException on text that is not numeric, so this path is not
                                // logged like the others.
                                oData = new DateTime(Convert.ToInt32(sValue), 1, 1);
                                break;
                            case DTMTypes.Month:
                                // Only the month comes from the DFA and the year is always the
                                // current one. A month outside 1 to 12 throws
                                // ArgumentOutOfRangeException.
                                oData = new DateTime(DateTime.Now.Year, Convert.ToInt32(sValue), 1);
                                break;
                            case DTMTypes.Period:
                                DateTime oDateStart = DateTime.MinValue;
                                DateTime oDateEnd = DateTime.MinValue;
                                // A period value must hold two 10-character dates back to back, so
                                // a string shorter than 20 characters only logs the warning. Only
                                // when both halves parse is a DTM written with an end date.
                                if (sValue.Length < 20 || !(DateTime.TryParse(sValue.Substring(0, 10), out oDateStart) && DateTime.TryParse(sValue.Substring(10, 10), out oDateEnd)))
                                {
                                    moLogger.AjouterWarning("Impossible de récupérer les dates de la période.", "EDIParser.CreateNonNADField() : Impossible d'extraire les deux dates de " + sValue);
                                }
                                else
                                {
                                    oData = oDateStart;
                                    oDataEnd = oDateEnd;
                                }
                                break;
                            default:
                                DateTime oDataTry;
                                if (!(DateTime.TryParse(sValue, out oDataTry)))
                                {
                                    moLogger.Ajouter(Logger.LOG_NIVEAU.ERREUR, "Une donnée DTM n'a pas pu être transformée en date.",
                                                     string.Format("Valeur contenue dans le DFA : {0}, pour la zone {1}", sValue, sFieldName));
                                }
                                else
                                {
                                    oData = oDataTry;
                                }
                                break;
                        }
                        // An unparsable date writes nothing and counts nothing.
                        if (!oData.HasValue)
                        {
                            break;
                        }
                        iProcessedFields = 1;
                        moEDIFlow.Append(CreateDTM(oData.Value, eDTMFormatType, CONST_STANDARD_FIELD_TYPE, oDataEnd));
                        break;
                    case TYPE_CCI:
                        string sCCIType;
                        if (oChampElement.Attribute("CCI_TYPE") == null)
                        {
                            sCCIType = CONST_STANDARD_CCI_TYPE;
                        }
                        else
                        {
                            sCCIType = oChampElement.Attribute("CCI_TYPE").Value;
                        }
                        moEDIFlow.Append(CreateCCIAndCAV(sCCIType, sValue, "LIS"));
                        // CCI and CAV are written together and count as two fields.
                        iProcessedFields = 2;
                        break;
                    case TYPE_QTY:
                        double dQtyField;
                        if (!(double.TryParse(sValue, out dQtyField)))
                        {
                            moLogger.Ajouter(Logger.LOG_NIVEAU.ERREUR, "Une donnée QTY n'a pas pu être transformée en double.",
                                             string.Format("Valeur contenue dans le DFA : {0}, pour la zone {1}", sValue, sFieldName));
                            break;
                        }
                        else
                        {
                            iProcessedFields = 1;
                            moEDIFlow.Append(CreateQTY(dQtyField));
                        }
                        break;

                    case TYPE_RFF:
                        // RFF is always written and counted, falling back to the standard field
                        // type when RFF_TYPE is blank.
                        iProcessedFields = 1;
                        string sRFFType = oChampElement.Attribute("RFF_TYPE")?.Value;
                        moEDIFlow.Append(CreateRFF(sValue, string.IsNullOrWhiteSpace(sRFFType) ? CONST_STANDARD_FIELD_TYPE : sRFFType));
                        break;

                    default:
                        break;
                }
            }

            return iProcessedFields;
        }


        /// <summary>
        /// Methode permettant de compléter une structure de donnée à partir des données du fichier DFA.
        /// </summary>
        /// <param name="oElement">Le contenu du XML dictionnaire que l'on cible.</param>
        /// <param name="stDataStruct">La structure à compléter avec les données EDIFACT.</param>
        /// <param name="oDFANodes">Les données provenant du document XML dataFile.</param>
        private void FillStructWithData(XElement oElement, Object stDataStruct, IEnumerable<XElement> oDFANodes, string sPrefixeDFAFields = "")
        {
            if (oDFANodes == null || oDFANodes.Count() == 0)
            {
                return;
            }
            if (stDataStruct == null)
            {
                return;
            }
            if (oElement == null || !oElement.HasAttributes)
            {
                return;
            }
            // A blank prefix means the codes are looked up under the current form.
            if (string.IsNullOrWhiteSpace(sPrefixeDFAFields))
            {
                sPrefixeDFAFields = msCurrentForm;
            }
            var properties = stDataStruct.GetType().GetProperties();
            foreach (var oAttribute in oElement.Attributes())
            {
                // Dictionary attribute names match structure properties case-insensitively. An
                // attribute with no matching property is logged and skipped.
                PropertyInfo propertyInfo = properties.FirstOrDefault(m => m.Name.ToUpper() == oAttribute.Name.LocalName.ToUpper());
                if (propertyInfo != default(PropertyInfo))
                {
                    // The DFA code must equal prefix plus attribute value exactly, and the first
                    // match wins. Blank values leave the property untouched, so earlier defaults
                    // survive.
                    var foundField = oDFANodes.FirstOrDefault(m => m.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value == (sPrefixeDFAFields + oAttribute.Value));

                    if (foundField != null && foundField.Attribute(CONST_DFA_ATTRIBUTE_VALUE) != null && !(string.IsNullOrWhiteSpace(foundField.Attribute(CONST_DFA_ATTRIBUTE_VALUE).Value)))
                    {
                        // The trimmed string is set directly, so the target property must be of
                        // type string.
                        propertyInfo.SetValue(stDataStruct, foundField.Attribute(CONST_DFA_ATTRIBUTE_VALUE).Value.Trim(), null);
                    }
                }
                else
                {
                    moLogger.Ajouter(Logger.LOG_NIVEAU.ERREUR, "Une balise du dictionnaire n'a pas été retrouvé dans la structure de données.",
                                     string.Format("Nom de la balise : {0}, valeur de la balise : {1}", oAttribute.Name.LocalName, oAttribute.Value));
                }
            }
        }

        /// <summary>
        /// Methode privée permettant de remplir une zone RFF dans le flux EDIFACT.
        /// </summary>
        /// <param name="sValue">La valeur à mettre dans le flux.</param>
        /// <param name="sTypeRFF">Le type de la valeur RFF</param>
        /// <returns>Chaîne avec le format correct pour la zone EETEM.</returns>
        private string CreateRFF(string sValue, string sTypeRFF = CONST_STANDARD_FIELD_TYPE)
        {
            return DEFINITION_RFF_FIELD.FillStringPlaceHolder("RFF_TYPE", sTypeRFF)
                                       .FillStringPlaceHolder(CONST_VALUE_TAG, sValue);
        }

        /// <summary>
        /// Methode privée permettant de remplir une zone MOA dans le flux EDIFACT.
        /// </summary>
        /// <param name="iValue">La valeur à mettre dans le flux.</param>
        /// <returns>Chaîne avec le format correct pour la zone EETEM.</returns>
        private string CreateMOA(int iValue)
        {
            // The amount is always written unsigned and the sign travels in the MOA_VAL
            // placeholder instead: a negative value gets qualifier 65, zero gets 62, and a
            // positive value leaves it empty. For example, -150 is written as "150" with 65, and
            // 150 is written as "150" with an empty qualifier.
            string sMOA = DEFINITION_MOA_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, Math.Abs(iValue).ToString());
            if (iValue < 0)
            {
                //On rajoute le signe en tant que valeur MOA.
                sMOA = sMOA.FillStringPlaceHolder("MOA_VAL", ((int)MOAVal.Negative).ToString());
            }
            else
            {
                if (iValue == 0)
                {
                    sMOA = sMOA.FillStringPlaceHolder("MOA_VAL", ((int)MOAVal.SignificantZero).ToString());
                }
                else
                {
                    sMOA = sMOA.FillStringPlaceHolder("MOA_VAL", string.Empty);
                }
            }
            return sMOA;
        }

        /// <summary>
        /// Methode privée permettant de remplir une zone FTX dans le flux EDIFACT.
        /// </summary>
        /// <param name="sText">La valeur à mettre dans le flux.</param>
        /// <returns>Chaîne avec le format correct pour la zone EETEM.</returns>
        private string CreateFTX(string sText)
        {
            //On met en majuscule et on enlève les accents et les caractères interdits.
            string sParsedText = sText.ReplaceStringForbiddenChars(macForbiddenChars, " ").RemoveDiacritics().ToUpper();

            return DEFINITION_FTX_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, sParsedText);
        }
        #endregion
    }
}
