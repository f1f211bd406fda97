/*
 * Renders an identifier as colon-separated components in the order value, type code, type. The
 * string is built from right to left by inserting at the front. An empty component between filled
 * ones keeps its colon so later positions hold, while trailing empty components are dropped.
 */
using System.Text;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        // ReSharper disable once InconsistentNaming
        /// <summary>
        /// Anxillary class for NAD
        /// </summary>
        private class NAD_ID
        {
            /// <summary>
            /// ID
            /// </summary>
            public string IDValue { get; set; }
            /// <summary>
            /// ID Type
            /// </summary>
            public string IDType { get; set; }
            /// <summary>
            /// Type Code
            /// </summary>
            public string IDTypeCode { get; set; }
            /// <summary>
            /// Printing
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                var strBuild = new StringBuilder();

                if (!string.IsNullOrWhiteSpace(IDType))
                {
                    // The type is written first because every later step inserts before it.
                    strBuild.Append(":" + IDType);
                }
                if (!string.IsNullOrWhiteSpace(IDTypeCode))
                {
                    strBuild.Insert(0, ":" + IDTypeCode);
                }
                else if (!string.IsNullOrWhiteSpace(IDType))
                {
                    // With a type but no code, an empty code slot is kept: value A and type T give
                    // "A::T", while value A and code C give "A:C".
                    strBuild.Insert(0, ":");
                }
                if (!string.IsNullOrWhiteSpace(IDValue))
                {
                    // The value never takes a leading colon, so code C and type T without a value
                    // give ":C:T".
                    strBuild.Insert(0, IDValue);
                }

                return strBuild.ToString();
            }
        }
    }
}
