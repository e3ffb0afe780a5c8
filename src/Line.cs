using System;

namespace LibFeedback
{
    /// <summary>
    /// One text line of a feedback file, split into fields and classified by its field count.
    /// </summary>
    public class Line
    {
        /// <summary>
        /// Line type
        /// </summary>
        public enum Line_Type { Segment = 1, Track = 2, Vertex = 3, Wrong = 4, End = 5 };
        public int line_number;             //line number
        public string[] content;            //line content
        public Line_Type Type;              //type of line
        /// <summary>
        /// Runs of spaces and tabs count as a single separator because empty entries are removed
        /// when splitting.
        /// </summary>
        static char[] separetor = { ' ', '\t' };    //possible separator characters in the line


        /// <summary>
        /// Constructor of a feedback's line.
        /// </summary>
        /// <param name="n">Line number</param>
        /// <param name="str">Line content</param>
        public Line(int n, string str)
        {
            //setting the line number and makes the content splinting using the carachter inside the separator array
            line_number = n;
            // A blank line splits into zero fields and is therefore typed Wrong.
            content = str.Split(separetor, StringSplitOptions.RemoveEmptyEntries);
            //setting the type of the line. It will be used for checks.
            SetType();
        }

        /// <summary>
        /// Set line type.
        /// </summary>
        private void SetType()
        {
            //if line content is equal to END then the type is the final type.
            if ((content.Length == 1) && (content[0] == "END") && (line_number == -1))
                Type = Line_Type.End;
            //otherwise it could be the line type in all the other cases.
            else
            {
                // The field count alone decides the type: 9 is a segment, 10 a vertex, 27 a track,
                // anything else Wrong.
                switch (content.Length)
                {
                    case 9:
                        Type = Line_Type.Segment;
                        break;
                    case 27:
                        Type = Line_Type.Track;
                        break;
                    case 10:
                        Type = Line_Type.Vertex;
                        break;
                    default:
                        Type = Line_Type.Wrong;
                        break;
                }
            }
        }
    }
}
