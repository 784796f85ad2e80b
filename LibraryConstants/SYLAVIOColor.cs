/*
 * Maps a numeric plan code to a fixed fill colour for drawing. Codes 0 through 9 each get their
 * own colour, 100 gets white, and 101 to 103 share one colour.
 */
using System.Drawing;   // For Color class

namespace LibraryConstants
{
    public class SYLAVIOColor
    {
        // Choose to paint a given color for each DP number
        public static Color GetDayplanColor(int dpn)
        {
            // default color to white if unknown DP

            Color retcolor = Color.White;
            // Because the colour already starts as white, codes 0 and 100 give the same result as
            // any unlisted code, such as 10 or -1.
            switch (dpn)
            {
                case 0: retcolor = Color.White; break;
                case 1: retcolor = Color.LightBlue; break;
                case 2: retcolor = Color.Violet; break;
                case 3: retcolor = Color.Yellow; break;
                case 4: retcolor = Color.Orange; break;
                case 5: retcolor = Color.Red; break;
                case 6: retcolor = Color.LimeGreen; break;
                case 7: retcolor = Color.IndianRed; break;
                case 8: retcolor = Color.Green; break;
                case 9: retcolor = Color.PaleGreen; break;
                case 100: retcolor = Color.White; break;
                case 101: retcolor = Color.Bisque; break;
                case 102: retcolor = Color.Bisque; break;
                case 103: retcolor = Color.Bisque; break;
            }
            return retcolor;
        }
    }
}
