namespace ComptaMetier.EDI
{
    /// <summary>
    /// Liste de la définition du type de montant pour la donnée MOA de la version 2 du standard EDIFACT
    /// </summary>
    public enum MOAV2Val
    {
        /// <summary>
        /// Pour Débit
        /// </summary>
        Debit = 29,
        /// <summary>
        /// Pour Crédit
        /// </summary>
        Credit = 30,
        /// <summary>
        /// Utilisé lorsque le montant est égal à 0 (évite in plantage de l'intégration)
        /// </summary>
        SignificantZero = 62,

    }

    /// <summary>
    /// Liste de la définition du type de montant pour la donnée MOA du standard EDIFACT
    /// </summary>
    public enum MOAVal
    {

        /// <summary>
        /// Utilisé lorsque le montant est égal à 0 (évite in plantage de l'intégration)
        /// </summary>
        SignificantZero = 62,
        /// <summary>
        /// Définition du montant débiteur (quand montant positif)
        /// </summary>
        Negative = 65

    }

    /// <summary>
    /// Liste des types de montant MOA de la version 2 portés au crédit
    /// </summary>
    public enum TOTAL_TYPE_MOA
    {
        /// <summary>
        /// Total à payer TVA comprise
        /// </summary>
        TOTAL_A_PAYER_TVA_COMPRISE = 517,
        /// <summary>
        /// Total à payer hors taxes
        /// </summary>
        TOTAL_A_PAYER_HT = 519,
        /// <summary>
        /// Total hors pourcentage
        /// </summary>
        TOTAL_HORS_PCT = 521,
        /// <summary>
        /// Total à payer hors pourcentage
        /// </summary>
        TOTAL_A_PAYER_HORS_PCT = 523
    }

}
