/*
 * Loads the sample feedback folder through AllFeedbacks and tests parsing, checking, the error
 * report, the summary tables and track writing against the parsed fields, counts and output text.
 * xUnit builds a new instance of the class for each test, so every test gets its own temporary
 * work folder from the constructor and loses it in Dispose. Load builds a fresh AllFeedbacks on
 * each call, so selections and check switches made in one test do not carry over to another. Tests
 * that write files write them under work.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LibFeedback;
using Xunit;

namespace LibFeedback.Tests
{
    /// <summary>
    /// The library's jobs on the sample folder tests/data, as a Windows Forms program calls them.
    /// </summary>
    public class AllFeedbacksTests : IDisposable
    {
        /// <summary>
        /// Resolved next to the test binaries rather than from the current directory, so it stays
        /// valid after the summary test changes the current directory.
        /// </summary>
        static readonly string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        /// <summary>
        /// A new GUID name keeps each test's output apart from every other test's output.
        /// </summary>
        readonly string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Saved at construction so that Dispose can restore the current directory that the summary
        /// test moves into work.
        /// </summary>
        readonly string cwd = Directory.GetCurrentDirectory();

        public AllFeedbacksTests()
        {
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            // Restoring first means work is no longer the current directory when it is deleted.
            Directory.SetCurrentDirectory(cwd);
            // Recursive delete removes the report and summary folders written inside work.
            Directory.Delete(work, true);
        }

        static AllFeedbacks Load()
        {
            ProgressBar pb = new ProgressBar();
            return new AllFeedbacks(data, ref pb);
        }

        static Event Find(AllFeedbacks all, string file_start)
        {
            // Single throws when no file name or more than one file name starts with the prefix,
            // so each prefix used must pick out exactly one sample file.
            return all.events.Single(e => e.feedback.feedback.Name.StartsWith(file_start));
        }

        static int[] Counts(AllFeedbacks all)
        {
            // The order is feedbacks, wrong feedbacks, errors, warnings, which is the order of the
            // int arrays that the check test compares.
            return new[] { all.GetNFeedbacks(), all.GetNWrongFeedbacks(), all.GetNErrors(), all.GetNWarnings() };
        }

        [Fact]
        public void LoadParsesEachFileAndGroupsByLabRunAndVersion()
        {
            ProgressBar pb = new ProgressBar();
            AllFeedbacks all = new AllFeedbacks(data, ref pb);
            Assert.Equal(3, pb.Value);
            Assert.Equal(new DateTime(2026, 12, 13, 21, 7, 9), all.date);
            Assert.Equal("CS", all.source);

            // The prefix x_ picks a file whose name fields cannot be parsed, so every field of c
            // is expected to keep its default.
            Event a = Find(all, "111"), b = Find(all, "0_"), c = Find(all, "x_");
            Assert.Equal(new object[] { 11143018505L, 43545, 2L, Event.type.NC, AllFeedbacks.lab.NAPOLI },
                         new object[] { a.event_number, a.run, a.version, a.interaction_type, a.laboratory });
            Assert.Equal(new object[] { 0L, Event.type.CC, AllFeedbacks.lab.LNGS_DEVELOPMENT },
                         new object[] { b.event_number, b.interaction_type, b.laboratory });
            Assert.Equal(new object[] { -1L, -1, -1L, Event.type.UNKNOWN, AllFeedbacks.lab.NO_LAB },
                         new object[] { c.event_number, c.run, c.version, c.interaction_type, c.laboratory });

            Vertex v = a.vertices[1];
            Assert.Equal(new object[] { 2, 12.0, 21.0, -1500.0, "N", "Y", "N", 1, 1, "N" },
                         new object[] { v.ID_VERTEX, v.X, v.Y, v.Z, v.ISPRIMARY, v.ISCHARM, v.ISTAU, v.NUP, v.NDOWN, v.OUTOFBRICK });
            // Segment lines belong to the track line above them: the first track has two segments
            // and the second has one.
            Assert.Equal(new[] { 2, 1 }, a.tracks.Select(t => t.segs.Count));
            Assert.Equal("X", a.tracks[0].segs[1].TRACKTYPE);
            Assert.Same(a.tracks[0], a.tracks[0].segs[1].tr);
            Assert.Same(a.vertices[0], a.tracks[0].UpVtx);
            Assert.Same(a.vertices[1], a.tracks[0].DownVtx);
            // A track whose upstream ID matches no vertex keeps UpVtx null.
            Assert.Null(b.tracks[0].UpVtx);
            // a segment line before any track is passed over
            Assert.Empty(c.tracks);
            Assert.Single(c.vertices);

            Assert.Equal(3, all.laboratories.Count);
            // Ordering by descending run makes the comparison independent of list order; the
            // events with run -1 form a group of their own.
            Assert.Equal(new[] { "43545:2", "-1:1" }, all.runs.OrderByDescending(r => r.run).Select(r => r.run + ":" + r.events.Count));
            Assert.Equal(new[] { "2: second pass:2", "-1:UNKNOWN:1" },
                         all.versions.OrderByDescending(r => r.version).Select(r => r.version + ":" + r.description + ":" + r.events.Count));

            ProgressBar pb2 = new ProgressBar();
            // A folder that does not exist is expected to give an empty event list, not an
            // exception.
            Assert.Empty(new AllFeedbacks(Path.Combine(data, "missing"), ref pb2).events);
        }

        [Fact]
        public void CheckCountsErrorsAndWarningsOfSelectedEventsAndActiveChecks()
        {
            AllFeedbacks all = Load();
            all.Check();
            // The counts after two calls are expected to match those after one call, so each call
            // replaces the earlier errors instead of adding to them.
            all.Check();
            Assert.Equal(new[] { 3, 1, 1, 3 }, Counts(all));
            Lab napoli = all.laboratories.Single(l => l.laboratory == AllFeedbacks.lab.NAPOLI);
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { napoli.GetNFeedbacks(), napoli.GetNWrongFeedbacks(), napoli.GetNError(), napoli.GetNWarning() });
            Error er = Find(all, "111").errors.Single(e => e.level == Error.error_level.ERROR);
            Assert.Equal(new object[] { Error.error_type.SEG_TRACKTYPE_WRONG, 5, -1, 1, 11 },
                         new object[] { er.type, er.line.line_number, er.id_vertex, er.id_track, er.id_plate });

            // Checker registers only one segment check, the TRACKTYPE check. Turning it off and
            // checking again drops the one error, giving 3, 0, 0, 3, and WriteCheck no longer
            // lists that check.
            all.checker.seg_checks[0].IsActive = false;
            all.Check();
            Assert.Equal(new[] { 3, 0, 0, 3 }, Counts(all));
            Assert.DoesNotContain("Check_Seg_TRACKTYPE", all.WriteCheck());
            Assert.Contains("Check_Eve_NC_Muon_Absence", all.WriteCheck());

            // Deselecting an event removes its one feedback and its one warning from the counts
            // without calling Check again.
            Find(all, "x_").IsSelected = false;
            Assert.Equal(new[] { 2, 0, 0, 2 }, Counts(all));
        }

        [Fact]
        public void ReportWritesAFilePerSelectedLab()
        {
            AllFeedbacks all = Load();
            all.Check();
            // With the NO_LAB group deselected, Report writes a file only for each of the two
            // remaining labs.
            all.laboratories.Single(l => l.laboratory == AllFeedbacks.lab.NO_LAB).IsSelected = false;
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(work, "report"));
            all.Report(dir);

            Assert.Equal(new[] { "LNGS_DEVELOPMENT.txt", "NAPOLI.txt" }, dir.GetFiles().Select(f => f.Name).OrderBy(n => n));
            string napoli = File.ReadAllText(Path.Combine(dir.FullName, "NAPOLI.txt"));
            // The date is matched in two parts, which skips the text between them.
            Assert.StartsWith("Feedbacks data taken from CS on the 13-", napoli);
            Assert.Contains("2026 21:07:09.", napoli);
            Assert.Contains("RUN 43545", napoli);
            Assert.Contains("NO EVENT NUMBER", napoli);
            Assert.Contains("EVENT 11143018505    File: 11143018505_43545_2_NC_NAPOLI.feedback    Type: NC    Version: 2\r\n", napoli);
            // This matches the layout of Event.WriteReport: level, type and line number, then only
            // the IDs that are not -1, then the line's fields joined by spaces.
            Assert.Contains("\tERROR    SEG_TRACKTYPE_WRONG    Line: 5    Track: 1    Plate: 11    11 11.8 19.6 -1600 0.1 -0.05 X S 30\r\n", napoli);
            Assert.Contains("\tWARNING    EVE_NC_MUON_FOUND    Line: 3    1 1 2 ", napoli);
            // Event 0 belongs to the other lab, so its text must not appear in this lab's file.
            Assert.DoesNotContain("EVENT 0 ", napoli);
            Assert.EndsWith(all.WriteCheck(), napoli);
        }

        [Fact]
        public void WriteSummaryWritesFourTablesOfEqualWidthRows()
        {
            AllFeedbacks all = Load();
            // WriteSummary writes its summary folder under the current directory, so the test
            // moves into work first.
            Directory.SetCurrentDirectory(work);
            all.WriteSummary();

            string[][] tables = new[] { "events", "vertices", "tracks", "segments" }
                .Select(n => File.ReadAllLines(Path.Combine(work, "summary", n + ".txt"))).ToArray();
            Assert.Equal(new[] { 3, 4, 3, 4 }, tables.Select(t => t.Length));
            // Each table has one column count. The events table has 5, the five values from
            // Event.WriteSummary. The vertices table has 15: those 5 plus the 10 from
            // Vertex.WriteSummary.
            Assert.Equal(new[] { "5", "15", "42", "51" },
                         tables.Select(t => string.Join(",", t.Select(r => r.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length).Distinct())));
            Assert.Contains("-1 -1 18 -1 -1 ", tables[0]);
            // In a vertex row, the event's columns come first, then vertex 2 with its Y/N fields
            // converted to 1 and 0.
            Assert.Contains("11143018505 43545 10 2 1 2 12 21 -1500 0 1 0 1 1 0 ", tables[1]);
            // Ten -1 values follow the event's columns, in the place of the vertex columns of a
            // track that has no upstream vertex.
            Assert.Contains(tables[2], r => r.StartsWith("0 43545 3 2 0 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 7 5 -1 "));
        }

        [Fact]
        public void TrackWriteGivesItsLineAndSegmentLinesBack()
        {
            Track t = Find(Load(), "111").tracks[0];
            // The file name follows the feedback pattern, so Event can parse the written file
            // again.
            string path = Path.Combine(work, "1_1_1_CC_BARI.feedback");
            StreamWriter sw = new StreamWriter(path);
            t.Write(ref sw);
            sw.Close();

            string[] source = File.ReadAllLines(Path.Combine(data, "11143018505_43545_2_NC_NAPOLI.feedback"));
            // The written file must equal the source file's track line and two segment lines,
            // which are the three lines after the first three.
            Assert.Equal(source.Skip(3).Take(3), File.ReadAllLines(path));
            // Comparing the fields of the reparsed track shows that writing and parsing again
            // keeps the values.
            Track back = new Event(path).tracks.Single();
            Assert.Equal(new object[] { t.ID, t.P, t.PARTICLE, t.DECAYSEARCH, 2, t.segs[1].POSZ },
                         new object[] { back.ID, back.P, back.PARTICLE, back.DECAYSEARCH, back.segs.Count, back.segs[1].POSZ });
        }
    }
}
