using System;
using System.IO;

namespace LibFeedback
{
    /// <summary>
    /// Whole feedback file held in memory, with a cursor for reading its lines one by one.
    /// </summary>
    public class Feedback
    {
        public FileInfo feedback; //feedback file
        public string[] line_content; //a string array which keeps one feedback content line per array element
        /// <summary>
        /// Index of the next line GetNextLine will return; it runs from 0 to the number of lines.
        /// </summary>
        public int index = 0; //used for reading feedback lines sequentially


        /// <summary>
        /// Constructor of the Feedback class.
        /// </summary>
        /// <param name="file_path">Feedback file path</param>
        public Feedback(string file_path)
        {
            //feedback file
            feedback = new FileInfo(file_path);
            //initialize the content array
            line_content = File.ReadAllLines(feedback.FullName);
        }


        /// <summary>
        /// Returns a new line and increments an index.
        /// </summary>
        /// <returns>Next line</returns>
        public Line GetNextLine()
        {
            // Once every line has been read, a synthetic END line numbered -1 is returned instead,
            // which is the only way Line produces the End type.
            Line l;
            //if index is not equal to the number of lines in the feedback file, then
            //return the next index-th line
            if (index != line_content.Length)
            {
                l = new Line(index, line_content[index]);
                index++;
                return l;
            }
            //otherwise returns the END line
            else
            {
                // Reading past the end does not move the index, so every later call keeps
                // returning END.
                l = new Line(-1, "END");
                return l;
            }
        }


        /// <summary>
        /// Returns a new line.
        /// </summary>
        /// <param name="N">Index</param>
        /// <returns>N-th line</returns>
        public Line GetLineN(int N)
        {
            // Random access that leaves the sequential index unchanged; an out-of-range N gives
            // END.
            if (N < line_content.Length)
                return new Line(N, line_content[N]);
            else
                return new Line(-1,"END");
        }


        /// <summary>
        /// Returns the type of following line.
        /// </summary>
        /// <returns>Line type</returns>
        public Line.Line_Type CheckNextLine()
        {
            // Peeks at the type of the next line without consuming it; the index is not advanced.
            if (index != line_content.Length)
            {
                Line l = new Line(index, line_content[index]);
                return l.Type;
            }
            else
                return Line.Line_Type.End;
        }
    }
}
