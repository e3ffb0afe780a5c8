using System;
using System.Collections.Generic;
using System.IO;

namespace LibFeedback
{
    /// <summary>
    /// One feedback file: the event number, run, version, interaction type and laboratory from its
    /// name, and the vertices, tracks and segments from its lines.
    /// </summary>
    public class Event
    {
        /// <summary>
        /// Interaction type
        /// </summary>
        public enum type { CC, NC, UNKNOWN = -1 };
        public Feedback feedback;                   //feedback file content
        public long event_number = -1;              //event number
        public int run = -1;                        //run number
        public long version = -1;                   //feedback version
        public type interaction_type = type.UNKNOWN;    //CC, NC or UNKNOWN
        public AllFeedbacks.lab laboratory = AllFeedbacks.lab.NO_LAB;   //laboratory
        public List<Vertex> vertices = new List<Vertex>();  //list of event's vertices
        public List<Track> tracks = new List<Track>();      //list of event's tracks
        public List<Error> errors = new List<Error>();      //errors found by the checker
        public bool IsSelected = true;


        /// <summary>
        /// Event constructor.
        /// </summary>
        /// <param name="file_path">Feedback file path, named EVENT_RUN_VERSION_TYPE_LAB.feedback</param>
        public Event(string file_path)
        {
            feedback = new Feedback(file_path);
            // A lab's name may hold underscores, so the name splits into at most five pieces; a
            // piece that is missing or can't be read leaves its default.
            string[] name = Path.GetFileNameWithoutExtension(file_path).Split(new char[] { '_' }, 5);
            long l;
            int i;
            if ((name.Length > 0) && long.TryParse(name[0], out l)) event_number = l;
            if ((name.Length > 1) && int.TryParse(name[1], out i)) run = i;
            if ((name.Length > 2) && long.TryParse(name[2], out l)) version = l;
            if ((name.Length > 3) && Enum.IsDefined(typeof(type), name[3]))
                interaction_type = (type)Enum.Parse(typeof(type), name[3]);
            if ((name.Length > 4) && Enum.IsDefined(typeof(AllFeedbacks.lab), name[4]))
                laboratory = (AllFeedbacks.lab)Enum.Parse(typeof(AllFeedbacks.lab), name[4]);

            //reading lines: segment lines following a track line belong to that track
            Line line = feedback.GetNextLine();
            while (line.Type != Line.Line_Type.End)
            {
                if (line.Type == Line.Line_Type.Vertex)
                {
                    vertices.Add(new Vertex(line));
                }
                else if (line.Type == Line.Line_Type.Track)
                {
                    Track t = new Track(line);
                    while (feedback.CheckNextLine() == Line.Line_Type.Segment)
                    {
                        t.Add_Segment(new Segment(feedback.GetNextLine(), ref t));
                    }
                    tracks.Add(t);
                }
                line = feedback.GetNextLine();
            }

            //linking tracks to their vertices
            foreach (Track t in tracks)
            {
                foreach (Vertex v in vertices)
                {
                    if (v.ID_VERTEX == t.ID_UPVTX) t.UpVtx = v;
                    if (v.ID_VERTEX == t.ID_DOWNVTX) t.DownVtx = v;
                }
            }
        }


        /// <summary>
        /// Write the event and its errors for the error report.
        /// </summary>
        /// <returns>Report text</returns>
        public string WriteReport()
        {
            string conta = "EVENT " + event_number + "    File: " + feedback.feedback.Name + "    Type: " + interaction_type + "    Version: " + version + "\r\n";
            foreach (Error er in errors)
            {
                conta += "\t" + er.level + "    " + er.type + "    Line: " + er.line.line_number;
                if (er.id_vertex != -1) conta += "    Vertex: " + er.id_vertex;
                if (er.id_track != -1) conta += "    Track: " + er.id_track;
                if (er.id_plate != -1) conta += "    Plate: " + er.id_plate;
                conta += "    " + string.Join(" ", er.line.content) + "\r\n";
            }
            return conta;
        }


        /// <summary>
        /// Write event in summary mode.
        /// </summary>
        /// <param name="sw">Stream writer</param>
        public void WriteSummary(ref StreamWriter sw)
        {
            // Ends with a space and no newline, because the other columns of a row may follow.
            sw.Write(event_number + " " + run + " " + (int)laboratory + " " + version + " " + (int)interaction_type + " ");
        }
    }
}
