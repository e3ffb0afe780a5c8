/*
 * Groups events so they can be selected and counted. Version and Lab each keep their own list of
 * events. Run keeps every event it receives and also files each one under a Lab chosen by its
 * laboratory value, creating that Lab the first time the value appears. Lab's counters skip any
 * event whose IsSelected is false and tally error levels across the rest. Every Version, Lab and
 * Run starts out selected.
 */
using System;
using System.Collections.Generic;

namespace LibFeedback
{
    public class Version
    {
        public long version;
        public string description;
        public bool IsSelected;

        public List<Event> events = new List<Event>();
        

        public Version(long ver, string d)
        {
            version = ver;
            description = d;
            IsSelected = true;
        }

        public void AddRef(ref Event ev)
        {
            this.events.Add(ev);
        }

    }

    public class Lab
    {
        public AllFeedbacks.lab laboratory;
        public bool IsSelected;
        
        public List<Event> events = new List<Event>();
        
        
        public Lab(AllFeedbacks.lab lab)
        {
            laboratory = lab;
            IsSelected = true;
        }
        
        public void AddRef(ref Event ev)
        {
            this.events.Add(ev);
        }

        /// <summary>
        /// Only each event's IsSelected flag is consulted here; the lab's own IsSelected flag plays
        /// no part in the count.
        /// </summary>
        public int GetNSelectedEvents()
        {
            int s = 0;
            foreach (Event ev in events)
            {
                if (ev.IsSelected)
                {
                        s++;
                }
            }
            return s;
        }

        /// <summary>
        /// Uses the same rule as GetNSelectedEvents, so the two methods return the same number.
        /// </summary>
        public int GetNFeedbacks()
        {
            int s = 0;
            foreach (Event ev in events)
            {
                if (ev.IsSelected)
                {
                    s++;
                }
            }
            return s;
        }

        /// <summary>
        /// Counts ERROR-level entries across selected events only, so errors on an unselected event
        /// are left out of the total.
        /// </summary>
        public int GetNError()
        {
            int s = 0;
            foreach (Event ev in events)
            {
                if (ev.IsSelected)
                {
                    foreach (Error e in ev.errors)
                    {
                        if (e.level == Error.error_level.ERROR)
                            s++;            
                    }
                }
            }
            return s;
        }

        public int GetNWarning() 
        {
            int s = 0;
            foreach (Event ev in events)
            {
                if (ev.IsSelected)
                {
                    foreach (Error e in ev.errors)
                    {
                        if (e.level == Error.error_level.WARNING)
                            s++;
                    }
                }
            }
            return s;
        }

        
        /// <summary>
        /// Counts selected events that have at least one ERROR, whatever the number of errors;
        /// warnings play no part. For example, selected events holding 3 errors, only warnings, and
        /// 1 error give 2.
        /// </summary>
        public int GetNWrongFeedbacks()
        {
            int s = 0;
            int n;
            foreach (Event ev in events)
            {
                if (ev.IsSelected)
                {
                    n = 0;
                    foreach (Error e in ev.errors)
                    {
                        if (e.level == Error.error_level.ERROR)
                            n++;
                    }
                    if (n != 0)
                        s++;
                }
            }
            return s;
        }

    }

    public class Run
    {
        public int run;
        public bool IsSelected;
        
        public List<Event> events = new List<Event>();
        
        public List<Lab> labs = new List<Lab>();
        public Run(int r)
        {
            run = r;
            IsSelected = true;
        }

        /// <summary>
        /// Counts the run's own event list and checks only each event's flag, not the IsSelected
        /// flags of the run or its labs.
        /// </summary>
        public int GetNSelectedEvents()
        {
            int s=0;
            foreach(Event ev in events)
            {
                if (ev.IsSelected)
                    s++;
            }
            return s;
        }

        /// <summary>
        /// The event always joins the run's list, then the first Lab whose laboratory matches. The
        /// return ends the search so the event enters one lab only. If no lab matches, a new Lab is
        /// created and appended, so labs holds one entry per distinct laboratory while events
        /// arrive only through this method.
        /// </summary>
        public void AddRef(ref Event ev)
        {
            events.Add(ev);
            foreach (Lab l in labs)
            {
                if (ev.laboratory == l.laboratory)
                {
                    l.AddRef(ref ev);
                    return;
                }
                
            }
            Lab lab = new Lab(ev.laboratory);
            lab.AddRef(ref ev);
            labs.Add(lab);
        }
    }
}
