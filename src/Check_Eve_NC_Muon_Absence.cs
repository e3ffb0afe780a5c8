/*
 * Reports a warning for each muon track found in an event classified as neutral current. The
 * constructor fixes the error type, level and check name. check walks the event's tracks, collects
 * the line of every track whose particle is "MUON", and turns each line into one Error. Events
 * with no tracks, or of another interaction type, yield an empty list.
 */
using System.Collections.Generic;

namespace LibFeedback
{
    /// <summary>
    /// Check the absence of the muon for an NC interaction 
    /// </summary>
    public class Check_Eve_NC_Muon_Absence : Check_Eve
    {
        public Check_Eve_NC_Muon_Absence()
        {
            er_tp = Error.error_type.EVE_NC_MUON_FOUND;
            er_lv = Error.error_level.WARNING;
            name = "Check_Eve_NC_Muon_Absence";
        }

        /// <summary>
        /// Checking function
        /// </summary>
        public override List<Error> check(Event eve)
        {
            List<Error> tmp = new List<Error>();

            if (eve.tracks.Count == 0)
                return tmp;

            // Only NC events can carry this warning, so any other interaction type returns the
            // empty list unchanged.
            if (eve.interaction_type != Event.type.NC)
                return tmp;

            List<Line> mustfind = new List<Line>();

            foreach (Track t in eve.tracks)
            {
                if (t.PARTICLE == "MUON")
                {
                    // Each muon track adds its own line, so an NC event with two muon tracks
                    // produces two warnings.
                    mustfind.Add(t.line);
                }
            }

            if (mustfind.Count != 0)
            {
                foreach (Line l in mustfind)
                {
                    Error e = new Error(l, er_tp, er_lv, -1, -1, -1);
                    tmp.Add(e);
                }
            }
            return tmp;
        }

        public override string GetDescription()
        {
            return "Check the absence of the muon for NC event";
        }
    }
}
