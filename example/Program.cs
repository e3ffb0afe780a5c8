using System;
using System.IO;
using System.Windows.Forms;
using LibFeedback;

namespace Example
{
    /// <summary>
    /// Loads a feedback folder, checks it, prints the counts, and writes the error report and the
    /// summary tables. Usage: Example FEEDBACK_FOLDER REPORT_FOLDER
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            ProgressBar pb = new ProgressBar();
            AllFeedbacks all = new AllFeedbacks(args[0], ref pb);
            all.Check();
            Console.WriteLine("feedbacks: " + all.GetNFeedbacks() + "  wrong: " + all.GetNWrongFeedbacks() +
                              "  errors: " + all.GetNErrors() + "  warnings: " + all.GetNWarnings());
            foreach (Lab l in all.laboratories)
                Console.WriteLine("lab " + l.laboratory + ": feedbacks " + l.GetNFeedbacks() + ", wrong " + l.GetNWrongFeedbacks() +
                                  ", errors " + l.GetNError() + ", warnings " + l.GetNWarning());
            foreach (LibFeedback.Version v in all.versions)
                Console.WriteLine("version " + v.version + ":" + v.description);
            all.Report(new DirectoryInfo(args[1]));
            all.WriteSummary();
        }
    }
}
