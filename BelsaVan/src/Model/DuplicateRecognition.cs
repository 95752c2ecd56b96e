using System;

namespace BelsaVan.Model
{
    //! Performs duplicate recognition of text snippets
    /*!
     * When using two cameras at once it is important to know whether the
     * images of the two cameras show the same content or not.
     * The DuplicateRecognition class contains static methods to
     * compare text snippets.
     */

    class DuplicateRecognition
    {
        //! Returns true if the two strings are similar enough to be duplicates
        public static bool IsDuplicateBasedOnLevenshtein(string s1, string s2)
        {
            int size1 = s1.Length;
            int size2 = s2.Length;
            int levenshteinDistance;
            double similarity;
            bool isDuplicate;

            levenshteinDistance = LevenshteinDistance(s1, s2);
            double maxLength = Convert.ToDouble(Math.Max(size1, size2));
            similarity = (maxLength - levenshteinDistance) / maxLength;

            if (similarity > 0.75)
            {
                isDuplicate = true;
            }
            else
            {
                isDuplicate = false;
            }

            return isDuplicate;
        }

        //! Computes the Levenshtein distance between two strings (edit distance)
        /*!
        * computes levenshtein distance between two strings
        * returns levenshteindistance 
        */
        private static int LevenshteinDistance(string s1, string s2)
        {
            int size1 = s1.Length;
            int size2 = s2.Length;

            int[,] d = new int[size1 + 1, size2 + 1];

            // Step 2
            for (int i = 1; i <= size1; i++)
                d[i, 0] = i;
            for (int j = 1; j <= size2; j++)
                d[0, j] = j;

            // Step 4
            for (int i = 1; i <= size2; i++)
            {
                // Step 5
                for (int j = 1; j <= size1; j++)
                {
                    // Step 6
                    if (s1[j - 1] == s2[i - 1])
                    {
                        d[j, i] = d[j - 1, i - 1]; // no operation
                    }
                    else
                    {
                        d[j, i] = Math.Min(Math.Min(d[j - 1, i] + 1, d[j, i - 1] + 1), d[j - 1, i - 1] + 1);
                    }
                }
            }
            // Step 7
            return d[size1, size2];
        }
    }
}
