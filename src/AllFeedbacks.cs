using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LibFeedback
{
    /// <summary>
    /// Loads every .feedback file in a folder, groups the resulting events by laboratory, run and
    /// version, and produces error reports and summary tables.
    /// </summary>
    public class AllFeedbacks
    {
        public DirectoryInfo feedback_dir;      //feedback directory
        public FileInfo[] files;                //file inside the feedback directory
        public DateTime date;                   //the feedback data
        public ProgressBar pb;                  //progress bar
        //useful for checks, summary, and so on
        public List<Lab> laboratories = new List<Lab>();
        public List<Run> runs = new List<Run>();
        public List<Event> events = new List<Event>();
        public List<Version> versions = new List<Version>();
        //list of obkect types
        public enum object_type { Event, Vertex, Track, Segment };
        //list of checkable laboratories
        public enum lab { PADOVA, LEBEDEV, ROMA, LNGS_DEVELOPMENT, LNGS, LYON, BMM, CENTRAL_DB_ITALY, NAGOYA, SALERNO, NAPOLI, BARI, BERN, BOLOGNA, FRANCE, BAM, LNF, DUBNA, NO_LAB };
        /// <summary>
        /// Stays UNKNOWN when info.txt is absent; otherwise it is taken from the third line of that
        /// file.
        /// </summary>
        public string source = "UNKNOWN";       //CS, deDB or other
        public Checker checker = new Checker(); //the checker class used to perform tests


        /// <summary>
        /// AllFeedbacks constructor
        /// </summary>
        /// <param name="directory_path">String used for identyfing the feedback directory</param>
        public AllFeedbacks(string directory_path, ref ProgressBar p)
        {
            //progress bar
            pb = p;
            //set the feedback directory
            feedback_dir = new DirectoryInfo(directory_path);
            // When the directory is missing, files stays null and nothing is loaded.
            if (feedback_dir.Exists)
            {
                //if there is the info.txt file then read the date
                if (new FileInfo(directory_path + "/info.txt").Exists)
                {
                    // info.txt is expected to hold a date line, then a time line, then an origin
                    // line; the fields are taken by position.
                    // The reader is closed even when a malformed line throws.
                    using (StreamReader sr = new StreamReader(directory_path + "/info.txt"))
                    {
                        string date = sr.ReadLine();
                        string[] data1 = date.Split(' ');
                        string time = sr.ReadLine();
                        string[] data2 = time.Split(' ');
                        string origin = sr.ReadLine();
                        // The date line is read as day, month, year in words 1 to 3, and the time line
                        // as hour, minute, second in words 1 to 3.
                        this.date = new DateTime(Convert.ToInt32(data1[3]), Convert.ToInt32(data1[2]), Convert.ToInt32(data1[1]), Convert.ToInt32(data2[1]), Convert.ToInt32(data2[2]), Convert.ToInt32(data2[3]));
                        // Text from character 7 of the origin line onward becomes the source name.
                        source = origin.Substring(7);
                        sr.Close();
                    }
                }
                //sets the feedback files list
                files = feedback_dir.GetFiles("*.feedback");
                // Parsing runs inside the constructor, so the progress bar must already be shown
                // for it to update.
                Fill();
            }
        }


        /// <summary>
        /// Returns the number of parsed feedbacks
        /// </summary>
        /// <returns></returns>
        public int GetNFeedbacks()
        {
            // Counts only selected events, not every loaded event.
            int v = 0;
            foreach (Event ev in events)
            {
                if (ev.IsSelected) v++;
            }
            return v;
        }


        /// <summary>
        /// Returns the number of selected feedbacks with critical errors
        /// </summary>
        /// <returns></returns>
        public int GetNWrongFeedbacks()
        {
            // An event counts once no matter how many ERROR-level entries it holds; warnings alone
            // do not make it count.
            int v = 0;
            int n;
            foreach (Event ev in events)
            {
                if (ev.IsSelected)
                {
                    n = 0;
                    foreach (Error er in ev.errors)
                    {
                        if (er.level == Error.error_level.ERROR)
                            n++;
                    }
                    if (n != 0) v++;
                }
            }
            return v;
        }


        /// <summary>
        /// Returns the number of error with error level
        /// </summary>
        /// <returns></returns>
        public int GetNErrors()
        {
            int v = 0;
            foreach (Event ev in events)
            {
                if (ev.IsSelected)
                {
                    foreach (Error er in ev.errors)
                    {
                        if (er.level == Error.error_level.ERROR)
                            v++;
                    }
                }
            }
            return v;
        }

        /// <summary>
        /// Returns the number of errors with warning level
        /// </summary>
        /// <returns></returns>
        public int GetNWarnings()
        {
            int v = 0;
            foreach (Event ev in events)
            {
                if (ev.IsSelected)
                {
                    foreach (Error er in ev.errors)
                    {
                        if (er.level == Error.error_level.WARNING)
                            v++;
                    }
                }
            }
            return v;
        }


        /// <summary>
        /// Fill the containers with Event, Vertex, Track and Segment objects.
        /// </summary>
        public void Fill()
        {
            // One progress step per file, so Maximum is the number of files.
            pb.Minimum = 0;
            pb.Maximum = files.Length;
            pb.Value = 0;
            pb.Step = 1;
            foreach (FileInfo f in files)
            {
                // Lets the form repaint and stay responsive during a long load on the UI thread.
                Application.DoEvents();
                Console.WriteLine("processing " + f.Name);
                AddEvent(new Event(f.FullName));
                pb.PerformStep();
            }
        }


        /// <summary>
        /// Check (again) all elements.
        /// </summary>
        public void Check()
        {
            foreach (Event ev in events)
            {
                // Earlier results are cleared first so running the checks again does not pile up
                // duplicate errors.
                ev.errors = new List<Error>();
                checker.check(ev);
            }
        }


        /// <summary>
        /// Add an event class to all the other containers
        /// </summary>
        public void AddEvent(Event ev)
        {
            //adding the event to the containers
            AddToEvent(ref ev);
            // The event is added to all four containers, so each of them holds the same instance.
            AddToLabs(ref ev);
            AddToRuns(ref ev);
            AddToVersions(ref ev);
        }


        /// <summary>
        /// Add and event class to the container
        /// </summary>
        /// <param name="ev">Event</param>
        public void AddToEvent(ref Event ev)
        {
            events.Add(ev);
        }


        /// <summary>
        /// Returns the version description if present or "UNKNOWN" if not.
        /// </summary>
        /// <param name="ver"></param>
        /// <returns></returns>
        public string GetVersionDescription(long ver)
        {
            // A version of -1 is described as UNKNOWN, and any other number as its digits, unless
            // versions.txt has a line for it.
            string des = "UNKNOWN";
            if (ver != -1)
            {
                des = ver.ToString();
            }
            if (new FileInfo(feedback_dir + "/versions.txt").Exists)
            {
                StreamReader sr = new StreamReader(feedback_dir + "/versions.txt");
                while (!sr.EndOfStream)
                {
                    string v = sr.ReadLine();
                    string[] vers = v.Split(' ');
                    // Every line is checked, so when a number appears more than once the last
                    // matching line wins; the text after the number, including its leading space,
                    // becomes the description. A line that doesn't start with a number is passed over.
                    long n;
                    if (long.TryParse(vers[0], out n) && (ver == n))
                    {
                        des = v.Substring(vers[0].Length);
                    }
                }
                sr.Close();
            }
            return des;
        }


        /// <summary>
        /// Add an event to the Version group.
        /// </summary>
        /// <param name="ev">Event</param>
        public void AddToVersions(ref Event ev)
        {
            // Linear search keeps a single Version group per version number, in the order first
            // seen.
            foreach (Version vr in versions)
            {
                if (ev.version == vr.version)
                {
                    vr.AddRef(ref ev);
                    return;
                }
            }
            Version newv = new Version(ev.version, GetVersionDescription(ev.version));
            newv.AddRef(ref ev);
            versions.Add(newv);
        }


        /// <summary>
        /// Add an event to the Lab group.
        /// </summary>
        /// <param name="ev">Event</param>
        public void AddToLabs(ref Event ev)
        {
            // Events with the same laboratory value share one Lab group.
            foreach (Lab lb in laboratories)
            {
                if (ev.laboratory == lb.laboratory)
                {
                    lb.AddRef(ref ev);
                    return;
                }
            }
            Lab newl = new Lab(ev.laboratory);
            newl.AddRef(ref ev);
            laboratories.Add(newl);
        }


        /// <summary>
        /// Add an event to the Run group.
        /// </summary>
        /// <param name="ev">Event</param>
        public void AddToRuns(ref Event ev)
        {
            // Events with the same run number share one Run group.
            foreach (Run ru in runs)
            {
                if (ev.run == ru.run)
                {
                    ru.AddRef(ref ev);
                    return;
                }
            }
            Run newr = new Run(ev.run);
            newr.AddRef(ref ev);
            runs.Add(newr);
        }


        /// <summary>
        /// Write feedback in summary mode.
        /// </summary>
        public void WriteSummary()
        {
            //writing elements inside ./summary directory
            DirectoryInfo dir = new DirectoryInfo("./summary/");
            //if ./summary exists then delete all files else create ./summary
            if (!dir.Exists)
            {
                // Existing files in ./summary are deleted so stale tables never mix with new ones;
                // subfolders are kept.
                dir.Create();
            }
            else
            {
                FileInfo[] f_dir = dir.GetFiles();
                foreach (FileInfo fdel in f_dir)
                {
                    fdel.Delete();
                }
            }
            //opening 4 stream writers
            StreamWriter sw_ev = new StreamWriter(dir.FullName + "/events.txt");
            StreamWriter sw_vtx = new StreamWriter(dir.FullName + "/vertices.txt");
            StreamWriter sw_trk = new StreamWriter(dir.FullName + "/tracks.txt");
            StreamWriter sw_seg = new StreamWriter(dir.FullName + "/segments.txt");
            //write element in summary mode
            // True when at least one vertex matches the track's upstream vertex ID.
            bool IsUpVtxFound;
            foreach (Event ev in events)
            {
                ev.WriteSummary(ref sw_ev);
                sw_ev.WriteLine();
                foreach (Vertex v in ev.vertices)
                {
                    // Every row repeats the event columns first, so each row in a table stands on
                    // its own.
                    ev.WriteSummary(ref sw_vtx);
                    v.WriteSummary(ref sw_vtx);
                    sw_vtx.WriteLine();
                }
                foreach (Track t in ev.tracks)
                {
                    IsUpVtxFound = false;
                    foreach (Vertex v in ev.vertices)
                    {
                        // When more vertices carry the same ID, the track and its segments are
                        // written once for each match.
                        if (t.ID_UPVTX == v.ID_VERTEX)
                        {
                            ev.WriteSummary(ref sw_trk);
                            v.WriteSummary(ref sw_trk);
                            t.WriteSummary(ref sw_trk);
                            sw_trk.WriteLine();
                            foreach (Segment s in t.segs)
                            {
                                ev.WriteSummary(ref sw_seg);
                                v.WriteSummary(ref sw_seg);
                                t.WriteSummary(ref sw_seg);
                                s.WriteSummary(ref sw_seg);
                                sw_seg.WriteLine();
                            }
                            IsUpVtxFound = true;
                        }
                    }
                    if (!IsUpVtxFound)
                    {
                        ev.WriteSummary(ref sw_trk);
                        // Ten -1 columns stand in for the vertex columns when no upstream vertex
                        // matches, keeping every row the same width as a vertex-joined row.
                        sw_trk.Write("-1 -1 -1 -1 -1 -1 -1 -1 -1 -1 ");
                        t.WriteSummary(ref sw_trk);
                        sw_trk.WriteLine();
                        foreach (Segment s in t.segs)
                        {
                            ev.WriteSummary(ref sw_seg);
                            sw_seg.Write("-1 -1 -1 -1 -1 -1 -1 -1 -1 -1 ");
                            t.WriteSummary(ref sw_seg);
                            s.WriteSummary(ref sw_seg);
                            sw_seg.WriteLine();
                        }
                    }
                }
            }
            //close stream writers
            sw_ev.Close();
            sw_vtx.Close();
            sw_trk.Close();
            sw_seg.Close();
        }


        /// <summary>
        /// Write detected contents to a string
        /// </summary>
        public string WriteCheck()
        {
            // Only active checks are listed, so a report shows the checks that actually produced
            // its errors.
            string conta = "--------------------------------PERFORMED CHECK LIST---------------------------------------------------";
      
            conta += "\r\n\r\nChecks on events:";
            foreach (Check_Eve c in checker.eve_checks)
            {
                if (c.IsActive)
                    conta += "\r\n\tName: " + c.GetName() + "    Error: " + c.er_tp + "    Error Level: " + c.er_lv + "    Description: " + c.GetDescription();
            }
            conta += "\r\n\r\nChecks on vertices:";
            foreach (Check_Vtx c in checker.vtx_checks)
            {
                if (c.IsActive)
                    conta += "\r\n\tName: " + c.GetName() + "    Error: " + c.er_tp + "    Error Level: " + c.er_lv + "    Description: " + c.GetDescription();
            }
            conta += "\r\n\r\nChecks on tracks:";
            foreach (Check_Trk c in checker.trk_checks)
            {
                if (c.IsActive)
                    conta += "\r\n\tName: " + c.GetName() + "    Error: " + c.er_tp + "    Error Level: " + c.er_lv + "    Description: " + c.GetDescription();
            }
            conta += "\r\n\r\nChecks on segments:";
            foreach (Check_Seg c in checker.seg_checks)
            {
                if (c.IsActive)
                    conta += "\r\n\tName: " + c.GetName() + "    Error: " + c.er_tp + "    Error Level: " + c.er_lv + "    Description: " + c.GetDescription();
            }
            return conta;
        }


        /// <summary>
        /// Write a error report file inside the specified folder.
        /// </summary>
        /// <param name="dir">Directory info</param>
        public void Report(DirectoryInfo dir)
        {
            //writing a file per laboratory inside the report directory
            if (!dir.Exists)
            {
                // Existing report files are deleted so a laboratory that is now deselected leaves
                // no old report behind.
                dir.Create();
            }
            else
            {
                FileInfo[] f_dir = dir.GetFiles();
                foreach (FileInfo fdel in f_dir)
                {
                    fdel.Delete();
                }
            }

            //for each selected laboratory
            Type t = typeof(AllFeedbacks.lab);
            // Walks laboratories in the order of the lab enum, so the report files come out in a
            // fixed order whatever order the events were loaded in.
            foreach (string g in Enum.GetNames(t))
            {
                foreach (Lab lab in laboratories)
                {
                    if (lab.laboratory.ToString() == g)
                    {
                        if (lab.IsSelected)
                        {
                            //opening a file for the report
                            StreamWriter sw = new StreamWriter(dir.FullName + "/" + g + ".txt");
                            // DateTime.MinValue means info.txt was not read.
                            if (date != DateTime.MinValue)
                                sw.WriteLine("Feedbacks data taken from " + source + " on the " + date.ToString("dd-MMM-yyyy HH:mm:ss") + ".\r\n");
                            else
                                sw.WriteLine("Feedbacks data taken from " + source + " on UNKNOWN date.\r\n");

                            //for each run in the Run container
                            foreach (Run r in runs)
                            {
                                if (r.IsSelected)
                                {
                                    sw.Write("*********************************************************************************************\r\n");
                                    // Runs numbered -1 or 0 get a NO EVENT NUMBER header instead
                                    // of a run number.
                                    if ((r.run == -1) || (r.run == 0))
                                        sw.Write("***************************************NO EVENT NUMBER***************************************\r\n");
                                    else
                                        sw.Write("*******************************************RUN " + r.run + "******************************************\r\n");
                                    // A run can contain events from several labs, so only the
                                    // current lab's events go into this file.
                                    foreach (Lab l in r.labs)
                                    {
                                        if ((l.laboratory.ToString() == g) && (l.IsSelected))
                                        {
                                            foreach (Event e in l.events)
                                            {
                                                if (e.IsSelected)
                                                {
                                                    sw.Write(e.WriteReport());
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The list of active checks is appended to the end of every laboratory
                            // file.
                            sw.Write(WriteCheck());
                            //close the file
                            sw.Close();
                        }
                    }
                }
            } //for each laboratory
        }
    }
}
