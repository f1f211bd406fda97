/*
 * Holds the name-and-address (NAD) parts and the account (CPT) lines used by EDIParser, and
 * renders each as an EDI segment string through ToString. Each text setter swaps any character
 * from macForbiddenChars for a space and stores null or blank input unchanged.
 * NAD_ADDRESS.ToString builds its string from the country backwards, inserting each earlier
 * element at the front. CPT.ToString fills the placeholders of DEFINITION_CPT_V2_FIELD.
 */
using System;
using System.Linq;
using System.Text;
using BoiteOutils;

namespace ComptaMetier.EDI
{
    /// <summary>
    /// Outil de parsing générique pour la passation des écritures comables EDI
    /// </summary>
    public partial class EDIParser
    {
        private partial class NAD_ADDRESS
        {
            public string Address1
            {
                // Blank gives an empty string, and a value longer than 4 characters is returned as
                // is. A shorter value is right-padded with "0" to 4 characters, e.g. "12" gives
                // "1200". A value of exactly 4 gets no zeros.
                get { return string.IsNullOrWhiteSpace(msAddress1) ? string.Empty : msAddress1?.Length > 4 ? msAddress1 : msAddress1 + string.Concat(Enumerable.Repeat("0", 4 - msAddress1.Length)); }
                set { if (!string.IsNullOrWhiteSpace(value)) { if (value.IndexOfAny(macForbiddenChars) != -1) msAddress1 = value.ReplaceStringForbiddenChars(macForbiddenChars, " "); else msAddress1 = value; } else msAddress1 = value; }
            }
            public string Address2
            {
                get => msAddress2; set
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        // When Address1 is still empty, the value goes into Address1 instead, and
                        // msAddress2 keeps its previous value.
                        if (string.IsNullOrEmpty(Address1))
                        { Address1 = value; }
                        else
                        {
                            if (value.IndexOfAny(macForbiddenChars) != -1) msAddress2 = value.ReplaceStringForbiddenChars(macForbiddenChars, " "); else msAddress2 = value;
                        }
                    }
                    else msAddress2 = value;
                }
            }

            public string Address3
            {
                get => msAddress3; set
                {
                    if (!string.IsNullOrWhiteSpace(value)) { if (value.IndexOfAny(macForbiddenChars) != -1) msAddress3 = value.ReplaceStringForbiddenChars(macForbiddenChars, " "); else msAddress3 = value; } else msAddress3 = value;
                }
            }

            public string Country { get; set; }


            public string Town
            {
                get => msTown; set
                {
                    if (!string.IsNullOrWhiteSpace(value)) { if (value.IndexOfAny(macForbiddenChars) != -1) msTown = value.ReplaceStringForbiddenChars(macForbiddenChars, " "); else msTown = value; } else msTown = value;
                }
            }
            public string PostalCode { get; set; }

            public override string ToString()
            {
                // Trace with Town "Lyon", PostalCode "69000", no Country and Address1 "1 rue". The
                // postal code gives "+69000", then "++69000", then "+Lyon++69000", and finally "1
                // rue+Lyon++69000".
                StringBuilder loReturn = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(Country)) loReturn.Append("+" + Country);

                if (!string.IsNullOrWhiteSpace(PostalCode)) { loReturn.Insert(0, "+" + PostalCode); }
                else if (!string.IsNullOrWhiteSpace(Country)) loReturn.Insert(0, "+");

                // An extra "+" separator is added only when a postal code exists or the country
                // differs from CONST_STANDARD_COUNTRY.
                if ((!string.IsNullOrWhiteSpace(PostalCode) || (!string.IsNullOrWhiteSpace(Country) && Country != CONST_STANDARD_COUNTRY))) loReturn.Insert(0, "+");

                if (!string.IsNullOrWhiteSpace(Town)) { loReturn.Insert(0, "+" + Town); }
                else if ((!string.IsNullOrWhiteSpace(PostalCode) || (!string.IsNullOrWhiteSpace(Country) && Country != CONST_STANDARD_COUNTRY))) loReturn.Insert(0, "+");

                // Address3 is inserted before Address2, so the final order is
                // Address1:Address2:Address3.
                if (!string.IsNullOrWhiteSpace(Address3)) { loReturn.Insert(0, ":" + msAddress3); }
                if (!string.IsNullOrWhiteSpace(Address2)) { loReturn.Insert(0, ":" + msAddress2); }
                if (!string.IsNullOrWhiteSpace(Address1)) { loReturn.Insert(0, Address1); }

                return loReturn.ToString();
            }

        }
        private class CPT
        {
            private string msLabel;
            public string Label
            {
                get => msLabel; set
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (value.IndexOfAny(macForbiddenChars) != -1) { msLabel = value.ReplaceStringForbiddenChars(macForbiddenChars, " "); } else msLabel = value;
                    }
                    else msLabel = value;
                }
            }
            public string PosteLabel { get; set; }
            public string CPT_Value { get; set; }
            public override string ToString()
            {
                // A CPT_Value of "000000" is replaced by "108005" before filling. The fields are
                // filled in order: TYPE_CPT, then "LIBC" with PosteLabel, then "LIB" with Label.
                return DEFINITION_CPT_V2_FIELD.FillStringPlaceHolder(TYPE_CPT, CPT_Value == "000000" ? "108005" : CPT_Value).FillStringPlaceHolder("LIBC", PosteLabel).FillStringPlaceHolder("LIB", Label);
            }
        }
    }
}
