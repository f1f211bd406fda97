/*
 * Declares private storage for three address lines and a town inside a nested helper class of
 * EDIParser.
 */
namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        /// <summary>
        /// Adresses class
        /// </summary>
        private partial class NAD_ADDRESS
        {
            private string msAddress1;
            private string msAddress2;
            private string msAddress3;
            private string msTown;
        }
    }
}
