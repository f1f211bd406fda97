// Stand-in for the Logger of the maker's toolbox BoiteOutils (served by no registry): only the
// members that ComptaMetier.EDI calls, each appending one dated line to a text file.
using System;
using System.IO;

namespace BoiteOutils
{
    /// <summary>
    /// Journal texte : chaque entrée est une ligne datée ajoutée au fichier FichierRepertoire/FichierNom.
    /// </summary>
    public class Logger
    {
        #region Enumérations

        /// <summary>
        /// Format du journal.
        /// </summary>
        public enum LOG_FORMAT
        {
            /// <summary>
            /// Fichier texte, une ligne par entrée.
            /// </summary>
            TEXT
        }

        /// <summary>
        /// Niveau d'une entrée du journal.
        /// </summary>
        public enum LOG_NIVEAU
        {
            ERROR,
            ERREUR,
            WARNING,
            CRITIQUE,
            SUPP_INFO
        }

        #endregion

        /// <summary>
        /// Le répertoire du fichier journal, tel qu'il a été fourni.
        /// </summary>
        public string FichierRepertoire { get; private set; }

        private readonly string msFichierChemin;

        /// <summary>
        /// Crée le journal.
        /// </summary>
        /// <param name="eFormat">Le format du journal</param>
        /// <param name="sRepertoire">Le répertoire du fichier journal</param>
        /// <param name="sFichierNom">Le nom du fichier journal</param>
        /// <param name="bEcraser">Vrai pour vider un journal existant, faux pour y ajouter</param>
        public Logger(LOG_FORMAT eFormat, string sRepertoire, string sFichierNom, bool bEcraser)
        {
            FichierRepertoire = sRepertoire;
            msFichierChemin = Path.Combine(sRepertoire ?? string.Empty, sFichierNom);
            if (bEcraser && File.Exists(msFichierChemin))
                File.WriteAllText(msFichierChemin, string.Empty);
        }

        /// <summary>
        /// Ajoute une entrée datée au journal.
        /// </summary>
        /// <param name="eNiveau">Le niveau de l'entrée</param>
        /// <param name="sTitre">Le titre</param>
        /// <param name="sDetail">Le détail</param>
        /// <param name="sSource">La source de l'entrée, écrite si renseignée</param>
        /// <param name="oDonnees">Une donnée liée, écrite si renseignée</param>
        public void Ajouter(LOG_NIVEAU eNiveau, string sTitre, string sDetail, string sSource = "", object oDonnees = null)
        {
            string sLigne = string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2} : {3}", DateTime.Now, eNiveau, sTitre, sDetail);
            if (!string.IsNullOrEmpty(sSource))
                sLigne += " | " + sSource;
            if (oDonnees != null)
                sLigne += " | " + oDonnees;
            File.AppendAllText(msFichierChemin, sLigne.ReplaceLineEndings(" ") + Environment.NewLine);
        }

        /// <summary>
        /// Ajoute un avertissement daté au journal.
        /// </summary>
        public void AjouterWarning(string sTitre, string sDetail)
        {
            Ajouter(LOG_NIVEAU.WARNING, sTitre, sDetail);
        }
    }
}
