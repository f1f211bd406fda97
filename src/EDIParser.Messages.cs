/*
 * Builds the text of an EDIFACT tax-form interchange. Most methods append directly to the shared
 * moEDIFlow builder, while CreateFormHeader returns its text and reports how many segments it
 * holds. Create2035FormAndAddToFlow pairs a dictionary form definition with matching zones of the
 * DFA document (moDFADocument) and hands each field or repetition to InsertDFAIntoEDI,
 * CreateCPTValues or CreateEQNValues, adding up the segment counts they return. The group and
 * message footers take counts and identifiers from the caller. Shared state includes
 * moTreatmentDate and miYear for dates, msCurrentForm, and the per-group counter moFormOccurence.
 */
using BoiteOutils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        /// <summary>
        /// Crée un header EDI
        /// </summary>
        /// <param name="sGroupName"></param>
        /// <param name="sBGMType"></param>
        /// <param name="iOccur"></param>
        /// <param name="iHeaderSegments"></param>
        /// <returns></returns>
        string CreateFormHeader(string sGroupName, string sBGMType, int iOccur, out int iHeaderSegments)
        {
            // Builds the UNH/BGM/DTM/RFF/NAD block of one form message and counts its segments
            // through the out parameter. Several templates begin with the apostrophe that ends the
            // previous segment rather than ending with their own, so the append order matters:
            // moving or dropping one can merge two segments or change iHeaderSegments.
            StringBuilder sb = new StringBuilder();

            // UNH
            string paddedOccur = string.Concat(Enumerable.Repeat("0", 5 - iOccur.ToString().Length)) + iOccur;
            // The occurrence is left-padded with zeros to five characters, so 7 becomes "00007"; a
            // value with more than five digits makes Enumerable.Repeat throw. The year field keeps
            // the year string from its third character on, so a four-digit year gives its last two
            // digits.
            sb.Append("UNH+[OCCUR]+[GROUP_NAME]:D:00B:UN:FD[ANNEE]01".FillStringPlaceHolder("OCCUR", paddedOccur).FillStringPlaceHolder("GROUP_NAME", sGroupName).FillStringPlaceHolder("ANNEE", miYear.ToString().Substring(2)));

            // BGM
            string uniqueID = "[GROUP_NAME]_[SIRET]_[DATE_JOUR]".FillStringPlaceHolder(CONST_INI_SECTION_AGA_KEY_EDI_SIRET, msClientID).FillStringPlaceHolder("DATE_JOUR", moTreatmentDate.ToString("yyyyMMdd")).FillStringPlaceHolder("GROUP_NAME", sGroupName);
            // The unique ID joins group name, client ID and treatment date as yyyyMMdd. It is
            // reused later as the BALANC RFF ACD value. Only the BALANC group gets the "++AB"
            // suffix on BGM.
            sb.Append("'BGM+[BGM_TYPE]:71:211+[UNIQUE_ID][BALANC_DATA]'".FillStringPlaceHolder("UNIQUE_ID", uniqueID).FillStringPlaceHolder("BGM_TYPE", sBGMType).FillStringPlaceHolder("BALANC_DATA", sGroupName == "BALANC" ? "++AB" : string.Empty));

            //DTM
            if (sGroupName == "BALANC" && moPeriodStart > DateTime.MinValue && moPeriodEnd > DateTime.MinValue)
            {
                // A period DTM is written only when both period bounds are later than
                // DateTime.MinValue, which here means they have been set; the treatment date is
                // then written with a time part.
                sb.Append(CreateDTM(moTreatmentDate, DTMTypes.CompleteDateTimeNoSeconds, "242"));
                // Qualifier 452 carries the start and end of the period in a single DTM.
                sb.Append(CreateDTM(moPeriodStart, DTMTypes.Period, "452", moPeriodEnd));
            }
            else
            {
                // Used for every non-BALANC group and for BALANC when either period bound is
                // unset; it writes the treatment date with no time part.
                sb.Append(CreateDTM(moTreatmentDate, DTMTypes.CompleteDate, "242"));
            }

            // RFF 
            sb.Append(CreateRFF(CONST_ENTREPRISE_NAME, "AUM") + CreateRFF(msApplicationName + "::" + msApplicationVersion + ":" + msClientType, "AUN") + CreateRFF(CONST_ENTREPRISE_EDI_NUMBER, "AUO"));

            // Only BALANC messages carry the currency segment.
            if (sGroupName == "BALANC")
            {
                // Unlike the surrounding templates, this literal ends with its own terminator.
                sb.Append("CUX+7:EUR:5+7:EUR:7'");
            }

            // NAD DT 
            sb.Append("NAD+DT+[SIRET]:100:107++[CLIENT_NAME]+[CLIENT_ADDRESS]:[CLIENT_ADDRESS2]+[CLIENT_TOWN]++[CLIENT_POSTCODE]".FillStringPlaceHolder(CONST_INI_SECTION_AGA_KEY_EDI_SIRET, msClientID.Substring(0, 9)).FillStringPlaceHolder("CLIENT_NAME", msClientName).FillStringPlaceHolder("CLIENT_ADDRESS", msClientAddress).FillStringPlaceHolder("CLIENT_TOWN", msClientTown).FillStringPlaceHolder("CLIENT_POSTCODE", msClientPostalCode).FillStringPlaceHolder("CLIENT_ADDRESS2", msClientAddress2));

            // RFF AWR

            sb.Append("'RFF+AWR:[GROUP_NAME]_[SIRET]_[DATE_JOUR]'".FillStringPlaceHolder(CONST_INI_SECTION_AGA_KEY_EDI_SIRET, msClientID).FillStringPlaceHolder("DATE_JOUR", moTreatmentDate.ToString("yyyyMMdd")).FillStringPlaceHolder("GROUP_NAME", sGroupName));

            // RFF BNC
            sb.Append(CreateRFF("BNC1", "ACD"));

            // The association's name and address are read from the EDI parameters file on every
            // call, then reused in the NAD FR, MS, MR and HP segments.
            string sOGACabinetName = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_NAME, _ediParamsFilePath);
            string sOGACabinetAddress1 = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_ADRESS1, _ediParamsFilePath);
            string sOGACabinetAddress2 = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_ADRESS2, _ediParamsFilePath);
            string sOGACabinetPostalCode = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_POSTALCODE, _ediParamsFilePath);
            string sOGACabinetTown = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_TOWN, _ediParamsFilePath);

            // Identity of the EDI partner, used in NAD MR and in the OGA NAD HP segment.
            string sBIGName = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_EDI_NAME, _ediParamsFilePath);
            string sBIGPostalCode = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_EDI_POSTAL_CODE, _ediParamsFilePath);
            string sBIGSiret = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_EDI_SIRET, _ediParamsFilePath);
            string sBIGId = Ini.Lit(CONST_INI_SECTION_AGA, CONST_INI_SECTION_AGA_KEY_EDI_PARTNER_NUMBER, _ediParamsFilePath);

            // NAD FR 
            sb.Append(string.Format("NAD+FR+[SIRET]:100:107++ATD_EDI_TDFC:Association:{0}:::3+{1}:{2}+{3}++{4}'", sOGACabinetName, sOGACabinetAddress1, sOGACabinetAddress2, sOGACabinetTown, sOGACabinetPostalCode).FillStringPlaceHolder(CONST_INI_SECTION_AGA_KEY_EDI_SIRET, msClientID));

            // NAD MS 
            sb.Append(string.Format("NAD+MS+[SIRET]:100:107++Association:{0}+{1}:{2}+{3}++{4}", sOGACabinetName, sOGACabinetAddress1, sOGACabinetAddress2, sOGACabinetTown, sOGACabinetPostalCode).FillStringPlaceHolder(CONST_INI_SECTION_AGA_KEY_EDI_SIRET, msClientID));

            // NAD MR
            sb.Append(string.Format("'NAD+MR+{0}:100:268++{1}+{2}+{3}++{4}", sBIGId, sBIGName, sOGACabinetAddress1, sOGACabinetTown, sBIGPostalCode));

            // NAD HP
            if (sBGMType == "CVA")
            {
                // For CVA forms, an extra NAD HP segment is written before the OGA one. It has no
                // trailing apostrophe; the next literal begins with one and closes it.
                sb.Append("'NAD+HP+++DGI_EDI_TDFC:::::3+++");
            }
            // NAD HP
            sb.Append(string.Format("'NAD+HP+{0}:100:107++OGA_EDI_TDFC:{1}::::3+{2}:{3}+{4}++{5}'", sBIGSiret, sOGACabinetName, sOGACabinetAddress1, sOGACabinetAddress2, sOGACabinetTown, sOGACabinetPostalCode));

            // Group BALANC 
            if (sGroupName == "BALANC")
            {
                // The balance group repeats the BGM unique ID as an RFF ACD and then appends three
                // fixed CCI/CAV pairs.
                sb.Append(CreateRFF(uniqueID, "ACD"));
                sb.Append(CreateCCIAndCAV("SDB", "BRE", "AFC"));
                sb.Append(CreateCCIAndCAV("MIG", "N2", "AFC"));
                sb.Append(CreateCCIAndCAV("TMP", "5", "AFC"));
            }

            // Each apostrophe in the built text is counted as one segment, so an apostrophe inside
            // client or association data would also be counted.
            iHeaderSegments = sb.ToString().Count(m => m == '\'');

            // Returned instead of appended, so the caller decides where the header goes in the
            // flow.
            return sb.ToString();
        }
        /// <summary>
        /// Crée le footer d'un groupe EDI
        /// </summary>
        /// <param name="iNbSegments"></param>
        /// <param name="iRefNumber"></param>
        void CreateFormGroupFooterAndAddToFlow(int iNbSegments, int iRefNumber)
        {
            // Appends the UNT trailer of one form message. The reference is checked before the
            // segment count, so when both are invalid the reference error is the one raised.
            if (iRefNumber <= 0)
            {
                throw new ArgumentException("Le nombre de blocs ne peut être négatif ou nul.");
            }

            if (iNbSegments <= 0)
            {
                // Zero segments is rejected as well as negative counts.
                throw new ArgumentException("Le nombre d'occurences du formulaire ne peut être négatif ou nul.");
            }

            // UNT
            moEDIFlow.Append(DEFINITION_UNT_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, string.Concat(Enumerable.Repeat("0", 5 - iRefNumber.ToString().Length)) + iRefNumber).FillStringPlaceHolder("FORM_COUNT", iNbSegments));
        }
        /// <summary>
        /// Crée le footer d'un message, regroupant plusieurs groupes EDI
        /// </summary>
        /// <param name="iNbMessages"></param>
        /// <param name="iGroupID"></param>
        void CreateMessageGroupFooterAndAddToFlow(int iNbMessages, int iGroupID)
        {
            // Appends the UNE group trailer without checking its arguments, so zero or negative
            // values are written unchanged.
            moEDIFlow.Append(DEFINITION_UNE_FIELD.FillStringPlaceHolder("NB_MESSAGES", iNbMessages).FillStringPlaceHolder("GROUP_ID_UNG", iGroupID));
        }
        /// <summary>
        /// Crée le header d'un message, regroupant plusieurs groupes EDI, via l'application et le dictionnaire fournis
        /// </summary>
        /// <param name="sGroupeName"></param>
        /// <param name="iUNGGroupID"></param>
        void CreateFormGroupHeaderAndAddToFlow(string sGroupeName, int iUNGGroupID)
        {

            // Appends the UNG group header and records how many times each group name has been
            // opened in moFormOccurence.
            if (string.IsNullOrWhiteSpace(sGroupeName))
            {
                throw new ArgumentNullException("Le nom du groupe de message EDI doit être renseigné.");
            }

            if (moFormOccurence.ContainsKey(sGroupeName))
            {
                // A name seen before has its count raised; the first time, it starts at 1.
                moFormOccurence[sGroupeName]++;
            }
            else
            {
                moFormOccurence.Add(sGroupeName, 1);
            }

            // The UNG date uses the two-digit-year yyMMdd format and the time uses HHmm, both
            // taken from the same treatment date.
            moEDIFlow.Append("UNG+[GROUP]+NON_SECURISE_NON_SIGNE+MULTI_DISTRIBUTION+[DATE_JOUR]:[HEURE_JOUR]+[UNG_GROUP_ID]+UN+D:00B:FD[ANNEE]01'".FillStringPlaceHolder("DATE_JOUR", moTreatmentDate.ToString("yyMMdd")).FillStringPlaceHolder("HEURE_JOUR", moTreatmentDate.ToString("HHmm")).FillStringPlaceHolder(CONST_DICO_FEUILLE_GROUP_ATTRIBUTE, sGroupeName).FillStringPlaceHolder("UNG_GROUP_ID", iUNGGroupID).FillStringPlaceHolder("ANNEE", miYear.ToString().Substring(2)));
        }
        /// <summary>
        /// Crée un footer de message EDIFACT
        /// </summary>
        void CreateGeneralFooterAndAddToFlow()
        {
            // Appends the UNZ interchange trailer stamped with the treatment date and time as
            // yyMMddHHmm.
            moEDIFlow.Append(DEFINITION_UNZ_FIELD.FillStringPlaceHolder("DATE_JOUR", moTreatmentDate.ToString("yyMMddHHmm")));
        }
        /// <summary>
        /// Créé un formulaire 2035 en EDI à partir des données du DFA
        /// </summary>
        /// <param name="o2035FormDefinition"></param>
        /// <returns></returns>
        int Create2035FormAndAddToFlow(XElement o2035FormDefinition, bool bIsEDIv2 = false)
        {
            // Converts one dictionary form definition into EDI segments appended to the flow and
            // returns how many were created. The three checks below run before any state changes,
            // so a rejected definition leaves msCurrentForm untouched.
            if (o2035FormDefinition == null)
            {
                throw new ArgumentNullException("Le dictionnaire de données est manquant.");
            }

            if (o2035FormDefinition.Attribute("NOM") == null)
            {
                throw new ArgumentException("Nom manquant sur une des feuilles dans le dictionnaire.");
            }

            if (o2035FormDefinition.Attribute(CONST_DICO_FEUILLE_ATTRIBUTE_NOM_DFA) == null)
            {
                throw new ArgumentException($"Aucune corrélation entre le dictionnaire EDI et le DFA pour la feuille {o2035FormDefinition.Attribute("NOM").Value}");
            }

            int iNbElementsCreated = 0;

            // msCurrentForm is shared state; it is set here before any field is processed and is
            // also used in the warning message below.
            msCurrentForm = o2035FormDefinition.Attribute("NOM").Value;

            string sDFAFormName;

            // The DFA form name defaults to the dictionary NOM when no separate DFA form name
            // attribute is given.
            if (o2035FormDefinition.Attribute(CONST_DICO_FEUILLE_DFA_FORM_NAME) != null)
            {
                sDFAFormName = o2035FormDefinition.Attribute(CONST_DICO_FEUILLE_DFA_FORM_NAME).Value;
            }
            else
            {
                sDFAFormName = msCurrentForm;
            }

            // Zone prefix passed to every insert helper, for example to strip it from DFA codes in
            // CreateEQNValues.
            string sZonePrefix = o2035FormDefinition.Attribute(CONST_DICO_FEUILLE_ATTRIBUTE_NOM_DFA).Value;

            // If the DFA has no files node, FirstOrDefault returns null and this line throws. Any
            // element that has attributes must carry idFormulaire, or the filter throws. A form
            // missing from the DFA gives one null entry, so the warning below is logged.
            foreach (XElement o2035FormSubPartInfos in moDFADocument.Root.Elements().FirstOrDefault(m => m.Name.LocalName == CONST_DFA_FILES_NODE_NAME).Elements().Where(m => m.HasAttributes && m.Attribute("idFormulaire").Value == sDFAFormName).DefaultIfEmpty())
            {
                // The null entry exists only when no DFA element matched, so the whole form is
                // skipped with a warning and 0 is returned.
                if (o2035FormSubPartInfos == null)
                {
                    moLogger.Ajouter(Logger.LOG_NIVEAU.WARNING, "Formulaire 2035 non trouvé dans le DFA", string.Format("Le formulaire 2035 {0} n'a pas été trouvé dans le fichier DFA. Formulaire ignoré.", msCurrentForm));
                    return iNbElementsCreated;
                }

                // DFA Occurences
                int iGroupOccurs = int.Parse(o2035FormSubPartInfos.Attribute("occurence")?.Value ?? "0");

                // Champs simples hors groupes
                if (!bIsEDIv2)
                {
                    // Version 1 first inserts every field that has no repetition-group attribute,
                    // using repetition index 0. Version 2 skips these fields.
                    foreach (XElement oDicFieldElement in o2035FormDefinition.Descendants("CHAMP").Where(m => m.Attribute(CONST_DICO_CHAMP_GRP_REPET) == null))
                    {

                        // Each field has its own try/catch, so one failing field is logged and the
                        // remaining fields are still written.
                        try
                        {
                            iNbElementsCreated += InsertDFAIntoEDI(o2035FormSubPartInfos, oDicFieldElement, sZonePrefix, 0, iGroupOccurs);
                        }
                        catch (Exception excep)
                        {
                            moLogger.Ajouter(Logger.LOG_NIVEAU.ERROR, "Erreur lors du traitement d'un champ EDI.", "Un champ EDI n'a pas pu être traité : " + excep.ToString());
                        }

                    }
                }

                // Champs groupés
                var oDictGroupedFields = from e in o2035FormDefinition.Descendants("CHAMP")
                                         where e.Attribute(CONST_DICO_CHAMP_GRP_REPET) != null
                                         group e by e.Attribute(CONST_DICO_CHAMP_GRP_REPET).Value into g
                                         select new { Key = g.Key, Elements = g.ToList() };

                // Grouped fields are bucketed by their repetition-group value, and each bucket is
                // handled on its own.
                if (oDictGroupedFields != null && oDictGroupedFields.Count() > 0)
                {
                    foreach (var required2035GroupedValues in oDictGroupedFields)
                    {
                        if (!bIsEDIv2)
                        {
                            // These dictionary names become regex fragments: a DFA zone matches
                            // when its code ends with the name followed only by digits. For
                            // example, name "AB" matches code "XAB12" but not "XABC".
                            List<string> lsDFAZoneNames = required2035GroupedValues.Elements.Select(m => m.Attribute(CONST_DICO_CHAMP_NOM).Value).ToList();

                            // A group that holds only one field, of NAD type, is treated as a
                            // repeated address. All DFA zones of one repetition are wrapped in a
                            // single DFANADS element, so each repetition yields one NAD insert.
                            if (required2035GroupedValues.Elements.Count == 1 && required2035GroupedValues.Elements.First().Attribute(CONST_DICO_CHAMP_TYPE).Value == TYPE_NAD)
                            {
                                // Only zones that carry a repetition attribute take part. The
                                // repetition value becomes the index through Convert.ToInt32, so a
                                // non-numeric value throws here, outside the per-repetition try
                                // block.
                                var NADGroups = from e in o2035FormSubPartInfos.Elements().Where(e => lsDFAZoneNames.Any(s => Regex.IsMatch(e.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value, "^.*" + s + "[0-9]*$")) && e.Attribute(CONST_DFA_ATTRIBUTE_REPETITION) != null)
                                                group e by e.Attribute(CONST_DFA_ATTRIBUTE_REPETITION).Value into g
                                                select new { Indice = Convert.ToInt32(g.Key), NadCode = g.FirstOrDefault().Attribute(CONST_DFA_ATTRIBUTE_CODE).Value, Elements = g.ToList() };

                                if (NADGroups != null && NADGroups.Count() > 0)
                                {
                                    foreach (var required2035NAD in NADGroups)
                                    {
                                        try
                                        {
                                            // Picks the dictionary field whose matching code
                                            // appears in the code of the first zone in the
                                            // repetition.
                                            iNbElementsCreated += InsertDFAIntoEDI(new XElement("DFANADS", required2035NAD.Elements), required2035GroupedValues.Elements.FirstOrDefault(m => required2035NAD.NadCode.Contains(m.Attribute(CONST_DFA_ATTRIBUTE_CODE_MATCHING).Value)), sZonePrefix, required2035NAD.Indice, iGroupOccurs);
                                        }
                                        catch (Exception excep)
                                        {
                                            // A failing repetition is logged, and the next
                                            // repetition is still processed.
                                            moLogger.Ajouter(Logger.LOG_NIVEAU.ERROR, "Erreur lors du traitement d'un champ EDI.", "Un champ EDI n'a pas pu être traité : " + excep.ToString());
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Mixed groups are handled zone by zone within each repetition.
                                // lsCurrentNADs stops the same NAD field from being written twice
                                // in one repetition, because its first zone already gathers all of
                                // its zones.
                                List<string> lsCurrentNADs = new List<string>();
                                var GroupElements = from e in o2035FormSubPartInfos.Elements().Where(e => lsDFAZoneNames.Any(s => Regex.IsMatch(e.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value, "^.*" + s + "[0-9]*$")) && e.Attribute(CONST_DFA_ATTRIBUTE_REPETITION) != null)
                                                    group e by e.Attribute(CONST_DFA_ATTRIBUTE_REPETITION).Value into g
                                                    select new { Indice = Convert.ToInt32(g.Key), Elements = g.ToList() };

                                if (GroupElements != null && GroupElements.Count() > 0)
                                {
                                    foreach (var required2035GenericGroup in GroupElements)
                                    {
                                        // The NAD list is cleared for each repetition, so every
                                        // repetition can write its own NADs.
                                        lsCurrentNADs.Clear();

                                        foreach (XElement oDFAElement in required2035GenericGroup.Elements)
                                        {
                                            try
                                            {
                                                // The dictionary field is the first one whose
                                                // matching code appears in the zone's code. If none
                                                // matches, oDicElement is null, and the exception
                                                // raised on the next line is caught and logged for
                                                // that zone alone.
                                                var oDicElement = required2035GroupedValues.Elements.FirstOrDefault(e => oDFAElement.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value.Contains(e.Attribute(CONST_DFA_ATTRIBUTE_CODE_MATCHING).Value));
                                                if (oDicElement.Attribute(CONST_DICO_CHAMP_TYPE).Value != TYPE_NAD)
                                                {
                                                    // Non-NAD fields are inserted one zone at a time
                                                    // with the repetition index.
                                                    iNbElementsCreated += InsertDFAIntoEDI(oDFAElement, oDicElement, sZonePrefix, required2035GenericGroup.Indice, iGroupOccurs);
                                                }
                                                else
                                                {
                                                    if (lsCurrentNADs.Contains(oDicElement.Attribute(CONST_DICO_CHAMP_NOM).Value))
                                                    {
                                                        // A NAD already written for this repetition is
                                                        // skipped, because all of its zones were sent with
                                                        // its first occurrence.
                                                        continue;
                                                    }

                                                    lsCurrentNADs.Add(oDicElement.Attribute(CONST_DICO_CHAMP_NOM).Value);

                                                    // Every zone in the repetition whose code contains
                                                    // the NAD's matching code goes into one DFANADS
                                                    // wrapper.
                                                    iNbElementsCreated += InsertDFAIntoEDI(new XElement("DFANADS", required2035GenericGroup.Elements.Where(m => m.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value.Contains(oDicElement.Attribute(CONST_DFA_ATTRIBUTE_CODE_MATCHING).Value)).ToList()), oDicElement, sZonePrefix, required2035GenericGroup.Indice, iGroupOccurs);
                                                }
                                            }
                                            catch (Exception excep)
                                            {
                                                moLogger.Ajouter(Logger.LOG_NIVEAU.ERROR, "Erreur lors du traitement d'un champ EDI.", "Un champ EDI n'a pas pu être traité : " + excep.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else // EDI v2
                        {
                            // In version 2, the first field of the group is the master, and its
                            // type alone selects the builder.
                            var oMasterElement = required2035GroupedValues.Elements.FirstOrDefault();

                            if (oMasterElement == null)
                            {
                                // An empty group is skipped without adding segments.
                                continue;
                            }

                            // Only CPT and EQN masters produce output; any other type adds nothing
                            // for this group.
                            switch (oMasterElement.Attribute(CONST_DICO_CHAMP_TYPE).Value)
                            {
                                case TYPE_CPT:
                                    iNbElementsCreated += CreateCPTValues(o2035FormSubPartInfos, oMasterElement, sZonePrefix);
                                    break;

                                case TYPE_EQN:
                                    iNbElementsCreated += CreateEQNValues(o2035FormSubPartInfos, oMasterElement, sZonePrefix);
                                    break;

                                default:
                                    break;
                            }

                        }
                    }
                }
            }

            // Totals from every matched DFA entry and group are summed here.
            return iNbElementsCreated;
        }

        /// <summary>
        /// Returns 0 with nothing appended when either element is missing or the master has no
        /// children.
        /// </summary>
        int CreateEQNValues(XElement oDFA2035DataInfos, XElement oMasterElement, string sPrefixeZoneDFA = "BAL")
        {
            if (oDFA2035DataInfos == null || oMasterElement == null || !oMasterElement.HasElements)
            {
                return 0;
            }

            int iNbEDISegmentsAdded = 0;

            // Get list of attributes of type MOA (Montant)
            List<string> lsDFACPTMOAZoneNames = new List<string>();

            // List each DFA code
            foreach (XElement oDicChampInfo in oMasterElement.Descendants())
            {
                // Every descendant of the master that has a name contributes that name, at any
                // depth.
                if (oDicChampInfo.Attribute(CONST_DICO_CHAMP_NOM) != null)
                {
                    lsDFACPTMOAZoneNames.Add(oDicChampInfo.Attribute(CONST_DICO_CHAMP_NOM).Value);
                }
            }

            // A DFA zone is kept when its code ends with one of those names followed by "T". The
            // query is lazy and runs both for Count() and for the loop below.
            IEnumerable<XElement> oDFArefsMOAToParse = oDFA2035DataInfos.Elements().Where(e => lsDFACPTMOAZoneNames.Any(s => e.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value.EndsWith(s + "T")));

            if (oDFArefsMOAToParse != null && oDFArefsMOAToParse.Count() > 0)
            {
                // The EQN segment is written once, ahead of all amount segments, and counts as one
                // segment.
                iNbEDISegmentsAdded++;

                moEDIFlow.Append(CreateEQN());

                foreach (XElement oDFA in oDFArefsMOAToParse)
                {
                    // The "T" suffix and the leading zone prefix are stripped to get the code
                    // passed to ParseMOA_V2. For example, "BAL520T" with prefix "BAL" gives "520".
                    string sCode = oDFA.Attribute(CONST_DFA_ATTRIBUTE_CODE).Value;
                    sCode = sCode.Substring(0, sCode.Length - 1);
                    // Each amount is passed with its stripped code and value, and ParseMOA_V2
                    // returns the number of segments it adds. A code that does not start with the
                    // prefix is passed without the prefix being removed.
                    iNbEDISegmentsAdded += ParseMOA_V2(sCode.StartsWith(sPrefixeZoneDFA, StringComparison.Ordinal) ? sCode.Substring(sPrefixeZoneDFA.Length) : sCode, oDFA.Attribute(CONST_DFA_ATTRIBUTE_VALUE).Value);

                }
            }

            // The total is 0 when no zone ends with a listed name plus "T"; otherwise it is 1 for
            // the EQN plus the amount segments.
            return iNbEDISegmentsAdded;
        }

        /// <summary>
        /// Crée un segment EQN comptable
        /// </summary>
        /// <returns></returns>
        string CreateEQN()
        {
            // The EQN value is one less than miCurrentSequence when this is called, so the result
            // depends on where that counter stands at the time of the call.
            return DEFINITION_EQN_V2_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, miCurrentSequence - 1);
        }
    }
}
