/*
 * Defines the checks run on parsed feedback objects. The base class holds the error type, level,
 * name and active flag that go into reports. One subclass per object kind (segment, track, vertex,
 * event) adds a check method whose base version finds nothing. Check_Seg_TRACKTYPE overrides it to
 * report a bad segment TRACKTYPE.
 */
using System.Collections.Generic;

namespace LibFeedback
{
    public class Check
    {
        public Error.error_type er_tp;
        public Error.error_level er_lv;
        public string name;
        /// <summary>
        /// Inactive checks are left out of the list that WriteCheck prints.
        /// </summary>
        public bool IsActive = true;

        public virtual string GetDescription()
        {
            return "";
        }
        public string GetName()
        {
            return name;
        }
    }

    public class Check_Seg : Check
    {
        public virtual List<Error> check(Segment seg)
        {
            return new List<Error>();
        }
    }
    
    public class Check_Trk : Check
    {
        public virtual List<Error> check(Track trk)
        {
            return new List<Error>();
        }
    }

    public class Check_Vtx : Check
    {
        public virtual List<Error> check(Vertex vtx)
        {
            return new List<Error>();
        }
    }

    public class Check_Eve : Check
    {
        public virtual List<Error> check(Event eve)
        {
            return new List<Error>();
        }
    }
    
    #region Segment_Checks
    public class Check_Seg_TRACKTYPE : Check_Seg
    {
        public Check_Seg_TRACKTYPE()
        {
            er_tp = Error.error_type.SEG_TRACKTYPE_WRONG;
            er_lv = Error.error_level.ERROR;
            name = "Check_Seg_TRACKTYPE";
        }

        /// <summary>
        /// Returns an empty list, not null, when the value is allowed, and a single Error
        /// otherwise.
        /// </summary>
        public override List<Error> check(Segment seg)
        {            
            List<Error> er = new List<Error>();
            // The comparison is exact and case-sensitive, so "u" or a null TRACKTYPE raises an
            // error.
            if ((seg.TRACKTYPE != "U") && (seg.TRACKTYPE != "D") && (seg.TRACKTYPE != "B"))
            {
                Error er_new = new Error(seg.line, er_tp, er_lv, -1, seg.tr.ID, seg.ID_PLATE);
                er.Add(er_new);
            }
            return er;
        }

        public override string GetDescription()
        {
            return "Check if segment TRACKTYPE value is allowed";
        }
    }
    #endregion
}
