namespace ComptaMetier.EDI
{
    /// <summary>
    /// Liste des qualifiants de la donnée DTM du format UN/EDIFACT
    /// </summary>
    public enum DTMTypes
    {
        /// <summary>
        /// Date complète (année mois et jour)
        /// </summary>
        CompleteDate = 102,
        /// <summary>
        /// Date et heure complète, sans les secondes
        /// </summary>
        CompleteDateTimeNoSeconds = 203,
        /// <summary>
        /// Année (à 4 chiffres)
        /// </summary>
        Year = 602,
        /// <summary>
        /// Mois
        /// </summary>
        Month = 802,
        /// <summary>
        /// Année mois et jour sans avoir de date unitaire
        /// </summary>
        Period = 718
    }
}
