using System;
using System.Linq;
using System.Text;
using System.Globalization;

using BoiteOutils;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        #region Méthodes de création d'objets EDI

        /// <summary>
        /// La date au fomat demandé dans le fichier EDI
        /// </summary>
        /// <param name="oDateValue">La date à formater</param>
        /// <param name="eDisplayType">Le type d'affichage de la date</param>
        /// <param name="sTypeDTM">Le type de date à créer (cf EDIFACT)</param>
        /// <param name="oPeriodEndDate">La date de fin si le type d'affichage requis est une période</param>
        /// <returns>Une date formatée selon la norme EDIFACT</returns>
        private string CreateDTM(DateTime oDateValue, DTMTypes eDisplayType, String sTypeDTM = CONST_STANDARD_FIELD_TYPE, DateTime? oPeriodEndDate = null)
        {
            String result = DEFINITION_DTM_FIELD.FillStringPlaceHolder("DTM_TYPE", sTypeDTM).FillStringPlaceHolder("DISPLAY_TYPE", ((Int32)eDisplayType).ToString());
            switch (eDisplayType)
            {
                case DTMTypes.CompleteDateTimeNoSeconds :
                    result = result.FillStringPlaceHolder(CONST_VALUE_TAG, oDateValue.ToString("yyyyMMddHHmm"));
                    break;
                case DTMTypes.CompleteDate :
                    result = result.FillStringPlaceHolder(CONST_VALUE_TAG, oDateValue.ToString("yyyyMMdd"));
                    break;
                case DTMTypes.Month :
                    result = result.FillStringPlaceHolder(CONST_VALUE_TAG, oDateValue.ToString("MM"));
                    break;
                case DTMTypes.Year :
                    result = result.FillStringPlaceHolder(CONST_VALUE_TAG, oDateValue.ToString("yyyy"));
                    break;

                // A period is written as start then end, each as yyyyMMdd. For example, 1 Jan 2014
                // to 31 Dec 2014 gives "2014010120141231".
                case DTMTypes.Period :
                    if (!oPeriodEndDate.HasValue)
                    {
                        // With no end date, the problem is logged as critical but no exception is
                        // thrown, and the value placeholder stays unfilled in the returned string.
                        moLogger.Ajouter(Logger.LOG_NIVEAU.CRITIQUE, "Pas de date de fin définie pour la période.", "EDIParser.CreateDTM() : Il manque la date de fin.");
                    }
                    else
                    {
                        result = result.FillStringPlaceHolder(CONST_VALUE_TAG, oDateValue.ToString("yyyyMMdd") + oPeriodEndDate.Value.ToString("yyyyMMdd"));
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// La quantité au fomat demandé dans le fichier EDI
        /// </summary>
        /// <param name="dValue">La quantité à formater</param>
        /// <returns>Une quantité formatée selon la norme EDIFACT</returns>
        private string CreateQTY(Double dValue)
        {
            // Negative quantities are written as their absolute value and logged. For example,
            // -3.5 is written with the standard mask and a comma as decimal separator.
            if (dValue < 0)
            {
                moLogger.Ajouter(Logger.LOG_NIVEAU.SUPP_INFO, "Quantité négative", "Une quantité négative a été convertie en positif. Valeur initiale : " + dValue.ToString());
                // The dot is swapped for a comma so the output uses a comma as decimal separator,
                // whatever the mask produced.
                return DEFINITION_QTY_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, Math.Abs(dValue).ToString(CONST_STANDARD_MASK_DOUBLE).Replace(".", ","));
            }
            else 
            {
                return DEFINITION_QTY_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, dValue.ToString(CONST_STANDARD_MASK_DOUBLE).Replace(".", ","));
            }
        }

        /// <summary>
        /// La devise au fomat demandé dans le fichier EDI
        /// </summary>
        /// <returns>La devise formatée selon la norme EDIFACT</returns>
        private string CreateCUX()
        {
            return DEFINITION_CUX_FIELD;
        }

        /// <summary>
        /// Le pourcentage au fomat demandé dans le fichier EDI
        /// </summary>
        /// <param name="dValue">Le pourcentage à formater</param>
        /// <returns>Un pourcentage formaté selon la norme EDIFACT</returns>
        private string CreatePCD(Double dValue)
        {
            // Percentages are clamped to the range 0 to 100, and each clamp is logged with the
            // original value. For example, -5 gives 0 and 130 gives 100.
            if (dValue < 0)
            {
                moLogger.Ajouter(Logger.LOG_NIVEAU.SUPP_INFO, "Pourcentage négatif", "Un pourcentage négatif a été converti en positif. Valeur initiale : " + dValue.ToString()); 
                return DEFINITION_PCD_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, (0).ToString(CONST_STANDARD_MASK_DOUBLE).Replace(".", ","));
            }
            else if (dValue > 100)
            {
                moLogger.Ajouter(Logger.LOG_NIVEAU.SUPP_INFO, "Pourcentage supérieur à 100", "Un pourcentage supérieur à 100 a été tronqué à 100. Valeur initiale : " + dValue.ToString());
                return DEFINITION_PCD_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, (100).ToString(CONST_STANDARD_MASK_DOUBLE).Replace(".", ","));
            }
            else
            {
                return DEFINITION_PCD_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, dValue.ToString(CONST_STANDARD_MASK_DOUBLE).Replace(".", ","));
            }
        }

        /// <summary>
        /// La fonction qui crée une balise NAD d'identification
        /// </summary>
        /// <param name="cID">Les informations relatives à l'identification de l'adhérent</param>
        /// <param name="cRecipient">Les informations relatives à l'adhérent</param>
        /// <param name="cAddress">Les informations relatives à l'adresse de l'adhérent</param>
        /// <param name="cCom">Le canal de communication pricincipal de l'adhérent</param>
        /// <param name="sTypeNAD">Le type de NAD</param>
        /// <returns>La balise NAD</returns>
        private String CreateNAD(NAD_ID cID, NAD_RECIPIENT cRecipient, NAD_ADDRESS cAddress, NAD_COM cCom = null, String sTypeNAD = CONST_STANDARD_FIELD_TYPE)
        {
            // Each part that is null is filled with an empty string, so no placeholder is left in
            // the segment. Parts are written through their own ToString.
            String sResult = DEFINITION_NAD_FIELD.FillStringPlaceHolder("NAD_TYPE", sTypeNAD);

            if (cID != null)
            {
                sResult = sResult.FillStringPlaceHolder("ID_DEFINITION", cID.ToString());
            }
            else
            {
                sResult = sResult.FillStringPlaceHolder("ID_DEFINITION", String.Empty);
            }
            if (cRecipient != null)
            {
                sResult = sResult.FillStringPlaceHolder("RECIPIENT_DEFINITION", cRecipient.ToString());
            }
            else
            {
                sResult = sResult.FillStringPlaceHolder("RECIPIENT_DEFINITION", String.Empty);
            }
            if (cAddress != null)
            {
                sResult = sResult.FillStringPlaceHolder("ADDRESS_DEFINITION", cAddress.ToString());
            }
            else
            {
                sResult = sResult.FillStringPlaceHolder("ADDRESS_DEFINITION", String.Empty);
            }
            if (cCom != null)
            {
                sResult = sResult.FillStringPlaceHolder(TYPE_COM, cCom.ToString());
            }
            else
            {
                sResult = sResult.FillStringPlaceHolder(TYPE_COM, String.Empty);
            }
            return sResult;
        }

        /// <summary>
        /// Fonction qui permet de créer la caractérisation (CCI & CAV) pour une information précise
        /// </summary>
        /// <param name="sCCIType">Le type d'information que l'on caractérise</param>
        /// <param name="sCAVValue">La valeur de l'information qui est caractérisée</param>
        /// <param name="sCCITag">Le tag de l'information (généralement LIS)</param>
        /// <returns>Renvoie la balise formatée</returns>
        private String CreateCCIAndCAV(String sCCIType, String sCAVValue, String sCCITag = "LIS")
        {
            // Both the type and the value are required, and whitespace-only strings are rejected.
            // The message is passed as the parameter name, not as the exception message.
            if (String.IsNullOrWhiteSpace(sCCIType))
            {
                throw new ArgumentNullException("Le type CCI doit être précisé pour écrire les balises CCI et CAV");
            }
            if (String.IsNullOrWhiteSpace(sCAVValue))
            {
                throw new ArgumentNullException("La valeur CAV doit être précisée pour écrire les balises CCI et CAV");
            }

            // The CCI segment and the CAV segment are concatenated, and the CCI type is repeated
            // inside CAV.
            return DEFINITION_CCI_FIELD.FillStringPlaceHolder("CCI_TAG", sCCITag).FillStringPlaceHolder(CONST_VALUE_TAG, sCCIType) +
                   DEFINITION_CAV_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, sCAVValue).FillStringPlaceHolder("CCI_TYPE", sCCIType);
        }

        /// <summary>
        /// La fonction qui crée la balise de sequence dans le fichier EDI
        /// </summary>
        /// <returns>La balise de sequence</returns>
        private String CreateSEQ(Int32 iSequenceLength = -1)
        {
            // The current value is taken before incrementing, so the first call returns the
            // starting value of the counter, which is 1 after construction.
            String sValue = miCurrentSequence.ToString();
            miCurrentSequence ++;

            // Left-pads with zeros up to iSequenceLength. For example, sequence 7 with length 3
            // gives "007". A number longer than the length makes the repeat count negative, and
            // Enumerable.Repeat then throws ArgumentOutOfRangeException.
            if (iSequenceLength > 1)
            {
                return DEFINITION_SEQ_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, String.Concat(Enumerable.Repeat<String>("0", iSequenceLength - sValue.Length)) + sValue);
            }
            else
            {
                return DEFINITION_SEQ_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, sValue);
            }
        }

        /// <summary>
        /// La fonction qui crée la balise de ligne dans le fichier EDI
        /// </summary>
        /// <returns>La balise de ligne</returns>
        private String CreateLIN()
        {
            // Shares the same counter as CreateSEQ, so LIN and SEQ numbers interleave in a single
            // running sequence.
            String sValue = miCurrentSequence.ToString();
            miCurrentSequence++;

            return DEFINITION_LIN_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, sValue);
        }


        /// <summary>
        /// Crée la balise CPT à partir de l'objet fourni.
        /// </summary>
        /// <param name="oCPTObject">L'objet CPT à persister</param>
        /// <returns>La balise CPT</returns>
        private String CreateCPT(CPT oCPTObject)
        {
            // The segment text comes entirely from the CPT object's ToString.
            if (oCPTObject == null)
            {
                throw new ArgumentNullException("oCPTObject", "La valeur ne peut pas être null.");
            }


            return oCPTObject.ToString();
        }

        /// <summary>
        /// Crée la balise IND identifiant le champ concerné.
        /// </summary>
        /// <param name="sField">Le champ concerné</param>
        /// <param name="sFieldType">Le type de champ</param>
        /// <param name="iIndice">L'indice du champ</param>
        /// <param name="formOccurence">L'occurence du formulaire</param>
        /// <returns>La balise IND</returns>
        private String CreateIND(String sField, String sFieldType, Int32 iIndice = 0, Int32 formOccurence = 0)
        {
            if (String.IsNullOrWhiteSpace(sField))
            {
                throw new ArgumentNullException("IND : Le champ concerné n'a pas été précisé.");
            }

            if (String.IsNullOrWhiteSpace(sFieldType))
            {
                throw new ArgumentNullException("IND : Le type de champ n'a pas été précisé.");
            }

            // The IND value is built as the form name on 10 characters (space padded or
            // truncated), then the last two digits of the year, the form occurrence on 4 digits,
            // the field index on 4 digits, the field, and the field type. For example, form
            // "2033A", year 2014, occurrence 2, index 0 gives "2033A     1400020000" followed by
            // the field and its type.
            StringBuilder sbResult = new StringBuilder();

            if (msCurrentForm.Length < 10)
            {
                sbResult.Append(msCurrentForm + String.Concat(Enumerable.Repeat<String>(" ", 10 - msCurrentForm.Length)));
            }
            else
            {
                sbResult.Append(msCurrentForm.Substring(0, 10));
            }

            // Assumes a four-digit year, so Substring(2, 2) takes its last two digits. A year with
            // fewer than four digits throws.
            sbResult.Append(miYear.ToString().Substring(2, 2));

            // Zero or negative values are written as "0000". Values longer than 4 digits make the
            // padding count negative, and Enumerable.Repeat then throws.
            if (formOccurence > 0)
            {
                String formOccurenceValue = formOccurence.ToString();
                sbResult.Append(String.Concat(Enumerable.Repeat<String>("0", 4 - formOccurenceValue.Length)) + formOccurenceValue);
            }
            else
            {
                sbResult.Append(String.Concat(Enumerable.Repeat<String>("0", 4)));
            }

            if (iIndice > 0)
            {
                String indiceValue = iIndice.ToString();
                sbResult.Append(String.Concat(Enumerable.Repeat<String>("0", 4 - indiceValue.Length)) + indiceValue);
            }
            else
            {
                sbResult.Append(String.Concat(Enumerable.Repeat<String>("0", 4)));
            }

            sbResult.Append(sField);
            sbResult.Append(sFieldType);

            return DEFINITION_IND_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, sbResult.ToString());
        }

        /// <summary>
        /// Fonction de création de la balise MOA
        /// </summary>
        /// <param name="dValue">Valeur de la balise MOA</param>
        /// <param name="iMOAType">Code type de la balise MOA</param>
        /// <returns>La balise MOA</returns>
        public String CreateMOA_V2(Decimal dValue, Int32 iMOAType)
        {
            // The amount is written without its sign, using French formatting with a comma
            // decimal. Its sign is carried only by the credit or debit code filled in below.
            String sResult = DEFINITION_MOA_V2_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, Math.Abs(dValue).ToString(CultureInfo.GetCultureInfo("fr-FR"))).FillStringPlaceHolder("MOA_TYPE", iMOAType);

            // A zero amount always gets the zero-base code, whatever the MOA type.
            if (dValue == 0)
            {
                sResult = sResult.FillStringPlaceHolder("MOA_CODE", (Int32)MOAV2Val.SignificantZero); // 62 : Zéro base
            }
            else
            {
                // Only the four listed total types are marked as credit. Every other type with a
                // non-zero amount is marked as debit. A negative amount takes the opposite code.
                switch (iMOAType)
                {
                    case (Int32)TOTAL_TYPE_MOA.TOTAL_A_PAYER_TVA_COMPRISE : 
                    case (Int32)TOTAL_TYPE_MOA.TOTAL_A_PAYER_HT : 
                    case (Int32)TOTAL_TYPE_MOA.TOTAL_HORS_PCT : 
                    case (Int32)TOTAL_TYPE_MOA.TOTAL_A_PAYER_HORS_PCT : 
                        sResult = sResult.FillStringPlaceHolder("MOA_CODE", ((int)(dValue > 0 ? MOAV2Val.Credit : MOAV2Val.Debit)).ToString()); // 30 : Crédit, 29 si négatif
                        break;
                    default:
                        sResult = sResult.FillStringPlaceHolder("MOA_CODE", ((int)(dValue > 0 ? MOAV2Val.Debit : MOAV2Val.Credit)).ToString()); // 29 : Débit, 30 si négatif
                        break;
                }
            }

            return sResult;
        }

        #endregion

        /// <summary>
        /// These characters are reserved as EDIFACT separators and the release character.
        /// </summary>
        protected static Char[] macForbiddenChars = new Char[] { '\'', '+', ':', ',', '?' };
    }
}
