// Stand-in for the Ini reader of the maker's toolbox BoiteOutils (served by no registry): hands
// on to Microsoft.Extensions.Configuration.Ini.
using System.IO;
using Microsoft.Extensions.Configuration;

namespace BoiteOutils
{
    /// <summary>
    /// Lecture des fichiers INI.
    /// </summary>
    public static class Ini
    {
        /// <summary>
        /// Lit la valeur d'une clé dans une section d'un fichier INI.
        /// </summary>
        /// <param name="sSection">La section</param>
        /// <param name="sCle">La clé</param>
        /// <param name="sFichier">Le chemin du fichier INI</param>
        /// <param name="sDefaut">La valeur rendue si le fichier, la section ou la clé manque</param>
        /// <returns>La valeur de la clé, ou la valeur par défaut</returns>
        public static string Lit(string sSection, string sCle, string sFichier, string sDefaut = "")
        {
            if (!File.Exists(sFichier))
                return sDefaut;
            IConfiguration oConfiguration = new ConfigurationBuilder().AddIniFile(Path.GetFullPath(sFichier)).Build();
            return oConfiguration[sSection + ":" + sCle] ?? sDefaut;
        }
    }
}
