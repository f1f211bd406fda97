/*
 * Renders a recipient as colon-separated components in the order name, type, identifier, two empty
 * slots, then code. The string is built right to left by inserting at the front, and each step
 * adds a bare colon when its own value is blank but a later one is set. Positions stay fixed and
 * trailing blanks are dropped.
 */
using System.Linq;
using System.Text;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        /// <summary>
        /// Anxillary class for NAD
        /// </summary>
        private class NAD_RECIPIENT
        {
            /// <summary>
            /// Name
            /// </summary>
            public string RecipientName { get; set; }
            /// <summary>
            /// recipient type
            /// </summary>
            public string RecipientType { get; set; }
            /// <summary>
            /// Identifiant
            /// </summary>
            public string Recipient { get; set; }
            /// <summary>
            /// Code
            /// </summary>
            public string RecipientCode { get; set; }
            /// <summary>
            /// printing
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                var strBuild = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(RecipientCode))
                {
                    // Three colons come before the code: one ends the identifier slot and two
                    // leave empty components, so all fields give "N:T:R:::C".
                    strBuild.Append(string.Concat(Enumerable.Repeat(":", 3)) + RecipientCode);
                }
                if (!string.IsNullOrWhiteSpace(Recipient))
                {
                    strBuild.Insert(0, ":" + Recipient);
                }
                else if (!string.IsNullOrWhiteSpace(RecipientCode))
                {
                    // An empty identifier slot before a code: code C alone is "::::C" at this
                    // point.
                    strBuild.Insert(0, ":");
                }

                if (!string.IsNullOrWhiteSpace(RecipientType))
                {
                    strBuild.Insert(0, ":" + RecipientType);
                }
                else if (!string.IsNullOrWhiteSpace(RecipientCode) || !string.IsNullOrWhiteSpace(Recipient))
                {
                    // With no type but a later value, an empty type slot is kept: code C alone
                    // ends as ":::::C", identifier R alone as "::R".
                    strBuild.Insert(0, ":");
                }

                if (!string.IsNullOrWhiteSpace(RecipientName))
                {
                    // The name never takes a leading colon, so name N alone gives "N" and name
                    // with type T gives "N:T".
                    strBuild.Insert(0, RecipientName);
                }

                return strBuild.ToString();
            }
        }
    }
}
