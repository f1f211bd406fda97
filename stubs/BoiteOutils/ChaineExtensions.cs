// Stand-in for the string extensions of the maker's toolbox BoiteOutils (served by no
// registry): only the members that ComptaMetier.EDI calls.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BoiteOutils
{
    /// <summary>
    /// Méthodes d'extension sur les chaînes.
    /// </summary>
    public static class ChaineExtensions
    {
        /// <summary>
        /// Remplace la balise "[sTag]" par la valeur (chaîne ou entier).
        /// </summary>
        public static string FillStringPlaceHolder(this string sSource, string sTag, object oValeur)
        {
            return sSource.Replace("[" + sTag + "]", Convert.ToString(oValeur));
        }

        /// <summary>
        /// Ajoute à la chaîne le modèle dont la balise "[sTag]" est remplacée par la valeur.
        /// </summary>
        public static string FillStringPlaceHolder(this string sSource, string sModele, string sTag, string sValeur)
        {
            return sSource + sModele.FillStringPlaceHolder(sTag, sValeur);
        }

        /// <summary>
        /// Remplace chacun des caractères interdits par la chaîne de remplacement.
        /// </summary>
        public static string ReplaceStringForbiddenChars(this string sSource, char[] acInterdits, string sRemplacement)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in sSource)
                sb.Append(acInterdits.Contains(c) ? sRemplacement : c.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Retire les accents de la chaîne.
        /// </summary>
        public static string RemoveDiacritics(this string sSource)
        {
            string sDecompose = sSource.Normalize(NormalizationForm.FormD);
            return new string(sDecompose.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray()).Normalize(NormalizationForm.FormC);
        }
    }
}
