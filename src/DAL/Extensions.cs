/*
 * Formats a Guid as uppercase hex from its big-endian bytes, for TB_ChungTuDao to pass to
 * CHAR_TO_UUID in SQL.
 */
using System;

namespace Daldadex.DAL
{
    public static class Extensions
    {
        public static string ToFireBird(this Guid value)
        {
            byte[] g = value.ToByteArray(true);

            String hex = null; 
            int s = 0; // Start
            for (int i = 0; i <= 15; i++) // byte length
            {
                // Dashes before bytes 4, 6, 8 and 10 give the 8-4-4-4-12 digit layout.
                if ((s == 4) || (s == 6) || (s == 8) || (s == 10)) hex += "-";

                if (g[i] < 16) { hex += "0" + g[i].ToString("X"); } 
                else hex += g[i].ToString("X");
                s += 1;
            }
            return hex.ToUpper();
        }
    }
}
