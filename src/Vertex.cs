using System;
using System.Globalization;
using System.IO;

namespace LibFeedback
{
    /// <summary>
    /// One record parsed from a 10-field vertex line.
    /// </summary>
    public class Vertex
    {
        public int ID_VERTEX;       //vertex ID
        public double X;            //vertex position in x
        public double Y;            //vertex position in y
        public double Z;            //vertex position in z
        public string ISPRIMARY;    //Y if the vertex is the primary one, N otherwise
        public string ISCHARM;      //Y if it is a charm decay vertex, N otherwise
        public string ISTAU;        //Y if it is a tau decay vertex, N otherwise
        public int NUP;             //number of upstream tracks
        public int NDOWN;           //number of downstream tracks
        public string OUTOFBRICK;   //Y if the vertex is out of the brick, N otherwise
        public Line line;           //vertex line for error report


        /// <summary>
        /// Vertex constructor.
        /// </summary>
        /// <param name="l">Vertex line</param>
        public Vertex(Line l)
        {
            line = l;
            // Line classifies a line as a vertex only when it has exactly 10 fields, so indices
            // 0 to 9 always exist.
            ID_VERTEX = Convert.ToInt32(line.content[0]);
            X = Convert.ToDouble(line.content[1], System.Globalization.CultureInfo.InvariantCulture);
            Y = Convert.ToDouble(line.content[2], System.Globalization.CultureInfo.InvariantCulture);
            Z = Convert.ToDouble(line.content[3], System.Globalization.CultureInfo.InvariantCulture);
            ISPRIMARY = line.content[4];
            ISCHARM = line.content[5];
            ISTAU = line.content[6];
            NUP = Convert.ToInt32(line.content[7]);
            NDOWN = Convert.ToInt32(line.content[8]);
            OUTOFBRICK = line.content[9];
        }


        /// <summary>
        /// Convert a Y/N value in summary.
        /// </summary>
        /// <param name="str">Y or N value</param>
        /// <returns>string. If the value is correctly converted then returns the numeric string.</returns>
        private string ConvertYesOrNoValue(string str)
        {
            switch (str)
            {
                case "Y":
                    return "1";
                case "N":
                    return "0";
                default:
                    return "-1";
            }
        }


        /// <summary>
        /// Write vertex in summary mode.
        /// </summary>
        /// <param name="sw">Stream writer</param>
        public void WriteSummary(ref StreamWriter sw)
        {
            // Ends with a space and no newline, because the track and segment columns may follow.
            sw.Write(ID_VERTEX + " " + X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                     Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + Z.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                     ConvertYesOrNoValue(ISPRIMARY) + " " + ConvertYesOrNoValue(ISCHARM) + " " + ConvertYesOrNoValue(ISTAU) + " " +
                     NUP + " " + NDOWN + " " + ConvertYesOrNoValue(OUTOFBRICK) + " ");
        }
    }
}
