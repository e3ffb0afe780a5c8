using System.Collections.Generic;

namespace LibFeedback
{
    /// <summary>
    /// Holds every check of the project, by the kind of object it looks at, and runs the active
    /// ones on an event.
    /// </summary>
    public class Checker
    {
        public List<Check_Eve> eve_checks = new List<Check_Eve>();  //checks on events
        public List<Check_Vtx> vtx_checks = new List<Check_Vtx>();  //checks on vertices
        public List<Check_Trk> trk_checks = new List<Check_Trk>();  //checks on tracks
        public List<Check_Seg> seg_checks = new List<Check_Seg>();  //checks on segments


        /// <summary>
        /// Checker constructor: registers all checks.
        /// </summary>
        public Checker()
        {
            eve_checks.Add(new Check_Eve_No_Event_Number());
            eve_checks.Add(new Check_Eve_NC_Muon_Absence());
            seg_checks.Add(new Check_Seg_TRACKTYPE());
        }


        /// <summary>
        /// Runs each active check on the event and on its vertices, tracks and segments, adding
        /// what they find to the event's errors.
        /// </summary>
        /// <param name="ev">Event</param>
        public void check(Event ev)
        {
            foreach (Check_Eve c in eve_checks)
            {
                if (c.IsActive) ev.errors.AddRange(c.check(ev));
            }
            foreach (Vertex v in ev.vertices)
            {
                foreach (Check_Vtx c in vtx_checks)
                {
                    if (c.IsActive) ev.errors.AddRange(c.check(v));
                }
            }
            foreach (Track t in ev.tracks)
            {
                foreach (Check_Trk c in trk_checks)
                {
                    if (c.IsActive) ev.errors.AddRange(c.check(t));
                }
                foreach (Segment s in t.segs)
                {
                    foreach (Check_Seg c in seg_checks)
                    {
                        if (c.IsActive) ev.errors.AddRange(c.check(s));
                    }
                }
            }
        }
    }
}
