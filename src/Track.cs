using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace LibFeedback
{
    /// <summary>
    /// One record parsed from a 27-field track line, together with the segments and vertices linked
    /// to it after parsing.
    /// </summary>
    public class Track
    {
        public int ID;          //track ID
        public int ID_UPVTX;    //vertex ID at the start
        public int ID_DOWNVTX;  //vertex ID at the end
        public int LASTPLATE;   //the last plate traversed by the particle
        public int SEGMENTS;    //segments in the track
        public int KINKPLATEUP; //the plate where the kink upstream occurred
        public int KINKPLATEDOWN;   //the plate where the kink downtream occurred
        public string MANUAL;       //Y if the track is manually measured, N otherwise
        public string PARTICLE;     //the particle type
        public string SCANBACK ;    //Y if there are any backtracking segments, N otherwise
        public string DARKNESS  ;   //MIP, BLACK or GREY
        public string OUTOFBRICK;   //PASSING_THROUGH, EDGE_OUT or N
        public string DECAYSEARCH;  //only for Run 48044, 50183 (OPERA flag)
        public double X;            //vertex position in x
        public double Y;            //vertex position in y
        public double Z;            //vertex position in z
        public double SX;           //track slope in x
        public double SY;           //track slope in y
        public double UPIP;         //up impact parameter
        public double DOWNIP;       //down impact parameter
        public double P;            //best momentum
        public double PMIN;         //minimum momentum
        public double PMAX;         //maximum momentum
        //following fields are only for Runs 43545 and on.
        public double RSLOPET;      //fitted tan in transverse plane
        public double RSLOPEL;      //fitted tan in longitudinal plane
        public double RMSSLOPET;    //rms fitted tan in transverse plane
        public double RMSSLOPEL;    //rms fitted tan in longitudinal plane
        //additional fields
        public Line line;                       //track line for error report
        public List<Segment> segs = new List<Segment>();      //list of track's segments
        public Vertex UpVtx;        //track's upstream vertex for summary
        public Vertex DownVtx;      //track's dowstream vertex for summary


        /// <summary>
        /// Track constructor.
        /// </summary>
        /// <param name="l">Track line</param>
        public Track(Line l)
        {
            //initializing track line and reading all other fields
            line = l;
            // Field order here must match the column order of a track line; Line classifies a line
            // as a track only when it has exactly 27 fields, so indices 0 to 26 always exist.
            ID = Convert.ToInt32(line.content[0]);
            ID_UPVTX = Convert.ToInt32(line.content[1]);
            ID_DOWNVTX = Convert.ToInt32(line.content[2]);
            // Doubles are parsed with the invariant culture so a decimal point reads the same on
            // any system locale; Convert throws FormatException on a non-numeric field.
            X = Convert.ToDouble(line.content[3], System.Globalization.CultureInfo.InvariantCulture);
            Y = Convert.ToDouble(line.content[4], System.Globalization.CultureInfo.InvariantCulture);
            Z = Convert.ToDouble(line.content[5], System.Globalization.CultureInfo.InvariantCulture);
            SX = Convert.ToDouble(line.content[6], System.Globalization.CultureInfo.InvariantCulture);
            SY = Convert.ToDouble(line.content[7], System.Globalization.CultureInfo.InvariantCulture);
            UPIP = Convert.ToDouble(line.content[8], System.Globalization.CultureInfo.InvariantCulture);
            DOWNIP = Convert.ToDouble(line.content[9], System.Globalization.CultureInfo.InvariantCulture);
            P = Convert.ToDouble(line.content[10], System.Globalization.CultureInfo.InvariantCulture);
            PMIN = Convert.ToDouble(line.content[11], System.Globalization.CultureInfo.InvariantCulture);
            PMAX = Convert.ToDouble(line.content[12], System.Globalization.CultureInfo.InvariantCulture);
            // The flag fields are stored as raw text, so unknown values survive parsing and only
            // become -1 when written in summary mode.
            MANUAL = line.content[13];
            PARTICLE = line.content[14];
            SCANBACK = line.content[15];
            DARKNESS = line.content[16];
            OUTOFBRICK = line.content[17];
            LASTPLATE = Convert.ToInt32(line.content[18]);
            SEGMENTS = Convert.ToInt32(line.content[19]);
            RSLOPET = Convert.ToDouble(line.content[20], System.Globalization.CultureInfo.InvariantCulture);
            RSLOPEL = Convert.ToDouble(line.content[21], System.Globalization.CultureInfo.InvariantCulture);
            RMSSLOPET = Convert.ToDouble(line.content[22], System.Globalization.CultureInfo.InvariantCulture);
            RMSSLOPEL = Convert.ToDouble(line.content[23], System.Globalization.CultureInfo.InvariantCulture);
            KINKPLATEUP = Convert.ToInt32(line.content[24]);
            KINKPLATEDOWN = Convert.ToInt32(line.content[25]);
            // DECAYSEARCH is always read from column 26, since every track line has 27 fields even
            // for runs where the flag has no meaning.
            DECAYSEARCH = line.content[26];
        }


        /// <summary>
        /// Convert a Y/N value in summary.
        /// </summary>
        /// <param name="str">Y or N value</param>
        /// <returns>string. If the value is correctly converted then returns the numeric string.</returns>
        private string ConvertYesOrNoValue(string str)
        {
            // Maps Y to 1 and N to 0; anything else, including lower case, becomes -1 so the
            // summary column stays numeric.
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
        /// Convert PARTICLE in summary.
        /// </summary>
        /// <returns>string. If PARTICLE is correctly converted then returns the numeric string.</returns>
        private string ConvertParticle()
        {
            // Summary code for PARTICLE, for example MUON gives 1 and TAU gives 5; matching is
            // case-sensitive and any other value gives -1.
            switch (PARTICLE)
            {
                case "MUON":
                    return "1";
                case "CHARM":
                    return "2";
                case "ELECTRON":
                    return "3";
                case "E-PAIR":
                    return "4";
                case "TAU":
                    return "5";
                default:
                    return "-1";
            }
        }

        /// <summary>
        /// Convert DARKNESS in summary.
        /// </summary>
        /// <returns>string. If DARKNESS is correctly converted then returns the numeric string.</returns>
        private string ConvertDarkness()
        {
            // MIP is coded 0 rather than 1, so the darkness codes are 0, 1 and 2 with -1 for an
            // unknown value.
            switch (DARKNESS)
            {
                case "MIP":
                    return "0";
                case "BLACK":
                    return "1";
                case "GREY":
                    return "2";
                default:
                    return "-1";
            }
        }

        /// <summary>
        /// Convert OUTOFBRICK in summary.
        /// </summary>
        /// <returns>string. If OUTOFBRICK is correctly converted then returns the numeric string.</returns>
        private string ConvertOutOfBrick()
        {
            // N is coded 0 and the two out-of-brick kinds 1 and 2, so a non-zero code means the
            // track left the brick.
            switch (OUTOFBRICK)
            {
                case "PASSING_THROUGH":
                    return "1";
                case "EDGE_OUT":
                    return "2";
                case "N":
                    return "0";
                default:
                    return "-1";
            }
        }

        /// <summary>
        /// Convert DECAYSEARCH in summary.
        /// </summary>
        /// <returns>string. If DECAYSEARCH is correctly converted then returns the numeric string.</returns>
        private string ConvertDecaySearch()
        {
            // Decay-search labels map to 1 through 5; an empty or unlisted label gives -1.
            switch (DECAYSEARCH)
            {
                case "PRIMARY":
                    return "1";
                case "E+E-":
                    return "2";
                case "LOWP":
                    return "3";
                case "SF_TODO":
                    return "4";
                case "SF_DONE":
                    return "5";
                default:
                    return "-1";
            }
        }


        /// <summary>
        /// Add a track segment.
        /// </summary>
        /// <param name="s">Segment</param>
        public void Add_Segment(Segment s)
        {
            // Segments are kept in the order they are added, and Write emits them in that same
            // order.
            segs.Add(s);
        }


        /// <summary>
        /// Write track and its segments.
        /// </summary>
        /// <param name="sw">Stream writer</param>
        public void Write(ref StreamWriter sw)
        {
            //writing track line
            sw.WriteLine(ID + " " + ID_UPVTX + " " + ID_DOWNVTX + " " + X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + Z.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         SX.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + SY.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         UPIP.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + DOWNIP.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + P.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         PMIN.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + PMAX.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + MANUAL + " " + PARTICLE + " " +
                         SCANBACK + " " + DARKNESS + " " + OUTOFBRICK + " " + LASTPLATE + " " + SEGMENTS + " " + RSLOPET.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         RSLOPEL.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + RMSSLOPET.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         RMSSLOPEL.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + KINKPLATEUP + " " + KINKPLATEDOWN + " " + DECAYSEARCH);
            
            //writing track's segments
            foreach (Segment s in segs)
            {
                // Segments follow their track line directly, which keeps the written file in the
                // same track-then-segments layout the parser reads.
                s.Write(ref sw);
            }
        }


        /// <summary>
        /// Write track in summary mode.
        /// </summary>
        /// <param name="sw">Stream writer</param>
        public void WriteSummary(ref StreamWriter sw)
        {
            // Uses Write rather than WriteLine and ends with a space, so the caller can append
            // segment columns and closes the row itself.
            sw.Write(ID + " " + ID_UPVTX + " " + ID_DOWNVTX + " " + X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + Z.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         SX.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + SY.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         UPIP.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + DOWNIP.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + P.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         PMIN.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + PMAX.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + ConvertYesOrNoValue(MANUAL) + " " + ConvertParticle() + " " +
                         ConvertYesOrNoValue(SCANBACK) + " " + ConvertDarkness() + " " + ConvertOutOfBrick() + " " + LASTPLATE + " " + SEGMENTS + " " + RSLOPET.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         RSLOPEL.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + RMSSLOPET.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " +
                         RMSSLOPEL.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + KINKPLATEUP + " " + KINKPLATEDOWN + " " + ConvertDecaySearch() + " ");
        }
    }
}
