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

}
