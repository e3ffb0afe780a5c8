using System;
using System.Globalization;
using System.IO;

namespace LibFeedback
{
    /// <summary>
    /// One record parsed from a 9-field segment line, keeping a link to the track it belongs to.
    /// </summary>
    public class Segment
    {
        public int ID_PLATE;    //segment ID
        public int GRAINS;      //grains in the segment
        public string TRACKTYPE ;   //TRACKTYPE: U (for upstream track), D (for downstream track), B(for back track)
        public string TRACKMODE ;   //TRACKMODE: A, S or M
        public double POSX;     //position in x
        public double POSY;     //position in y
        public double POSZ;     //position in z
        public double SLOPEX;   //slope in x
        public double SLOPEY;   //slope in y
        public Line line;       //segment line for error report
        /// <summary>
        /// Back link used by checks to report the owning track ID alongside the segment's plate.
        /// </summary>
        public Track tr;        //track which owns the segment


        /// <summary>
        /// Constructor which sets segment line and track which owns it.
        /// </summary>
        /// <param name="l">Line</param>
        /// <param name="track">The reference of track which owns it</param>
        public Segment(Line l, ref Track track)
        {
            // The line is kept so error reports can cite the original line number and text.
            line = l;
            tr = track;
            // Field order must match a segment line; Line guarantees exactly 9 fields, so indices
            // 0 to 8 exist.
            ID_PLATE = Convert.ToInt32(line.content[0]);
            // Invariant culture keeps the decimal point independent of the system locale.
            POSX = Convert.ToDouble(line.content[1], System.Globalization.CultureInfo.InvariantCulture);
            POSY = Convert.ToDouble(line.content[2], System.Globalization.CultureInfo.InvariantCulture);
            POSZ = Convert.ToDouble(line.content[3], System.Globalization.CultureInfo.InvariantCulture);
            SLOPEX = Convert.ToDouble(line.content[4], System.Globalization.CultureInfo.InvariantCulture);
            SLOPEY = Convert.ToDouble(line.content[5], System.Globalization.CultureInfo.InvariantCulture);
            TRACKTYPE = line.content[6];
            TRACKMODE = line.content[7];
            GRAINS = Convert.ToInt32(line.content[8]);
        }


        /// <summary>
        /// Convert TRACKTYPE in summary.
        /// </summary>
        /// <returns>string. If TRACKTYPE is correctly converted then returns the numeric string.</returns>
        private string ConvertTrackType()
        {
            // Summary code for TRACKTYPE: B is 0, U is 1, D is 2, and any other text -1.
            switch (TRACKTYPE)
            {
                case "B":
                    return "0";
                case "U":
                    return "1";
                case "D":
                    return "2";
                default:
                    return "-1";
            }
        }

        /// <summary>
        /// Convert TRACKMODE in summary.
        /// </summary>
        /// <returns>string. If TRACKMODE is correctly converted then returns the numeric string.</returns>
        private string ConvertTrackMode()
        {
            // Summary code for TRACKMODE: A is 0, S is 1, M is 2, and any other text -1.
            switch(TRACKMODE)
            {
                case "A":
                    return "0";
                case "S":
                    return "1";
                case "M":
                    return "2";
                default:
                    return "-1";
            }
        }


        /// <summary>
        /// Write segment.
        /// </summary>
        /// <param name="sw">Stream writer</param>
        public void Write(ref StreamWriter sw)
        {
            // Writes one line in the same 9-column order the constructor reads, so the output
            // parses back into an equal segment.
            sw.WriteLine(ID_PLATE + " " + POSX.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + 
                         POSY.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + POSZ.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         SLOPEX.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + SLOPEY.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         TRACKTYPE + " " + TRACKMODE + " " + GRAINS);
        }

        /// <summary>
        /// Write segment in summary mode.
        /// </summary>
        /// <param name="sw">Stream writer</param>
        public void WriteSummary(ref StreamWriter sw)
        {
            // Ends with a space and no newline, because in summary rows the segment columns follow
            // the event, vertex and track columns.
            sw.Write(ID_PLATE + " " + POSX.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         POSY.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + POSZ.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         SLOPEX.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + SLOPEY.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         ConvertTrackType() + " " + ConvertTrackMode() + " " + GRAINS + " ");
        }
    }
}
