/*
 * Flags an event whose event number is -1 or 0 with one warning, placed on the line the event's
 * feedback returns for index 0.
 */
using System.Collections.Generic;

namespace LibFeedback
{
    public class Check_Eve_No_Event_Number : Check_Eve
    {
        public Check_Eve_No_Event_Number()
        {
            er_tp = Error.error_type.EVE_NO_EVENT_NUMBER;
            er_lv = Error.error_level.WARNING;
            name = "Check_Eve_No_Event_Number";
        }

        public override List<Error> check(Event eve)
        {
            List<Error> tmp = new List<Error>();
            // Both -1 and 0 count as missing, while every other value, including other negative
            // numbers, passes.
            if ((eve.event_number == -1) || (eve.event_number == 0))
            {
                tmp.Add(new Error(eve.feedback.GetLineN(0), er_tp, er_lv, -1, -1, -1));
            }
            return tmp;
        }

        public override string GetDescription()
        {
            return "Check if event number is wrong or null";
        }
    }
}
