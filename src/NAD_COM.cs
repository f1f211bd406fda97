/*
 * Holds a contact's telephone and mail address and renders them as one contact segment followed by
 * one communication segment for each value present. Spaces are stripped from the telephone as it
 * is assigned, so ToString sees only the cleaned form. When both values are blank, nothing is
 * rendered, not even the contact segment.
 */
using BoiteOutils;
using System.Text;

namespace ComptaMetier.EDI
{
    public partial class EDIParser
    {
        /// <summary>
        /// Anxillary CTA/COM classfor the NAD
        /// </summary>
        private class NAD_COM
        {
            private string msTelephone;

            /// <summary>
            /// Telephone
            /// </summary>
            public string Telephone
            {
                get { return msTelephone; }
                set
                {
                    //clean phone number
                    msTelephone = value.Replace(" ", string.Empty);
                }
            }
            /// <summary>
            /// Mail
            /// </summary>
            public string Mail { get; set; }
            /// <summary>
            /// Printing
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                if (string.IsNullOrWhiteSpace(Telephone) && string.IsNullOrWhiteSpace(Mail))
                {
                    return string.Empty;
                }

                var strBuild = new StringBuilder();

                // The contact segment comes first and is followed by telephone and then mail, each
                // written only when non-blank.
                strBuild.Append(DEFINITION_CTA_FIELD);
                if (!string.IsNullOrWhiteSpace(Telephone))
                {
                    strBuild.Append(DEFINITION_COM_TEL_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, Telephone));
                }
                if (!string.IsNullOrWhiteSpace(Mail))
                {
                    strBuild.Append(DEFINITION_COM_MAIL_FIELD.FillStringPlaceHolder(CONST_VALUE_TAG, Mail));
                }

                return strBuild.ToString();
            }
        }
    }
}
